using AncestryExporter.Model;

namespace AncestryExporter.Configration
{
    /// <summary>
    /// The order of a book: what is exported, and what has been paid for (page and person counts
    /// as the payment server returns them).
    /// </summary>
    public class OrderInfo : JiaPuOrderModel
    {
        public string payedPageNum { get; set; }

        public string payedPersonNum { get; set; }
    }
}
