namespace FamilyTree.Model
{
    /// <summary>
    /// The body of /api/Payment/JiaPuOrder (WPFPay). WPFPay copies it from the library's
    /// JiaPuOrderModel, whose PersonNum and PageNum go out as IncreasedPersonNum and
    /// IncreasedPageNum; MoneySum is in fen, PayMethod 1 is a scan-to-pay order.
    /// </summary>
    public class JiaPuOrderModelIn
    {
        public string GenealogyID { get; set; }
        public int PayCategory { get; set; }
        public string FirstPersonSID { get; set; }
        public int rootnum { get; set; }
        public int childrennum { get; set; }
        public int IncreasedPersonNum { get; set; }
        public int IncreasedPageNum { get; set; }
        public int MoneySum { get; set; }
        public int PayMethod { get; set; }
        public int Uid { get; set; }
        public string ClientIp { get; set; }
    }
}
