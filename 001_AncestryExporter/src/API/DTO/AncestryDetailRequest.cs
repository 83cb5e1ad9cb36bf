/*
 * Holds the parameters of a genealogy detail request; ComputeSign hashes Uid, rootnum and the
 * timestamp with MD5 into Sign.
 */
namespace AncestryExporter.API.DTO
{
    class AncestryDetailRequest : ApiRequest
    {
        public string Uid { get; set; }
        public int Rootnum { get; set; }
        public int ChildrenGenerationNum { get; set; }

        public override void ComputeSign()
        {
            var str = "Uid={0}&rootnum={1}&Ts={2}";
            var signStr = string.Format(str, Uid, Rootnum, ts);
            this.Sign = Util.MD5Helper.GetMD5(signStr);
        }
    }
}
