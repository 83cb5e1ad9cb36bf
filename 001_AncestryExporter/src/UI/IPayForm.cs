/*
 * Contract of the payment window: ShowPay receives an order and returns a bool.
 */
using AncestryExporter.Model;

namespace AncestryExporter.UI
{
    public interface IPayForm
    {
        /// <summary>
        /// 显示支付窗口
        /// </summary>
        bool ShowPay(JiaPuOrderModel order);
    }
}
