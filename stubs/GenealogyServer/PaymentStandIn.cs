// Stand-in for the genealogy server's payment endpoint, and a billing stand-in: it always answers
// unpaid (payedPageNum "0", payedPersonNum "0") for any genealogy in the data folder. The client
// reads it as obj["Data"]["payedPageNum"] / obj["Data"]["payedPersonNum"].
using System.Collections.Generic;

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
    }
}
