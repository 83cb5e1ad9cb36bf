/*
 * Order data for one genealogy export: the genealogy, its first person, counts of people and
 * pages, payment category, user id and client IP.
 */
namespace AncestryExporter.Model
{
    public class JiaPuOrderModel
    {
        //族谱id
        public string GenealogyID { get; set; }
        public int PayCategory { get; set; }
        //当前族谱的第一个人
        public string FirstPersonSID { get; set; }
        public int rootnum { get; set; }
        public int childrennum { get; set; }
        public int PersonNum { get; set; }
        public double PageNum { get; set; }

        public int Uid { get; set; }

        public string ClientIp { get; set; }
    }
}
