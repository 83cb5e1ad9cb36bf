// Stand-in for the genealogy server's payment endpoints, and a billing stand-in: it always answers
// unpaid (payedPageNum "0", payedPersonNum "0") for any genealogy in the data folder. The client
// reads it as obj["Data"]["payedPageNum"] / obj["Data"]["payedPersonNum"]. Orders get a number and
// a QR-code text, but nothing can pay them: their state is never the paid value "0".
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GenealogyStandIn
{
    public partial class GenealogyServer
    {
        Reply GetGenealogyPayedInfo(Dictionary<string, string> q)
        {
            var id = Arg(q, "genealogyId");
            if (Data.FindGenealogy(id) == null) return Fail("家谱不存在: " + id);
            return Ok(new { genealogyId = id, payedPageNum = "0", payedPersonNum = "0" }, "未付费");
        }

        // The order is kept as posted, with its number and the text of its QR code.
        Reply JiaPuOrder(JObject b)
        {
            if (b == null) return Fail("缺少订单内容");
            var order = (JObject)b.DeepClone();
            var orderno = "SO" + DateTime.Now.ToString("yyyyMMddHHmmss") + (Data.Orders.Count + 1).ToString("D4");
            order["orderno"] = orderno;
            order["codeurl"] = "standin-pay://order/" + orderno + "?fen=" + Field(b, "MoneySum");
            Data.Orders.Add(order);
            return Ok(new { orderno, codeurl = order["codeurl"] }, "下单成功");
        }

        // Result 1 for every order: "0" would mean paid.
        Reply GetSaoMaOrderState(Dictionary<string, string> q)
        {
            var orderno = Arg(q, "orderno");
            return Fail(Data.Orders.Any(o => (string)o["orderno"] == orderno) ? "未支付" : "订单不存在: " + orderno);
        }
    }
}
