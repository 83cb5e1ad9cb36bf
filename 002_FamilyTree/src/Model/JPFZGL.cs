namespace FamilyTree.Model
{
    //族谱分组管理
    class JPFZGL
    {
        /// <summary>
        /// 自增主键
        /// </summary>
        public int Gid { get; set; }
        /// <summary>
        /// 组名称
        /// </summary>
        public string GroupName { get; set; }
        /// <summary>
        /// 组简述
        /// </summary>
        public string GroupSummary { get; set; }
        /// <summary>
        /// 创建日期
        /// </summary>
        public string GroupCreatDate { get; set; }
        /// <summary>
        /// 创建人UID
        /// </summary>
        public int CreatUid { get; set; }
        /// <summary>
        /// 创建人姓名
        /// </summary>
        public string CreatUName { get; set; }
        /// <summary>
        /// 组封面照片
        /// </summary>
        public string GroupPic { get; set; }

        /// <summary>
        /// Sign has no summary and is a string here, while the picture records use an int? Sign
        /// that starts at 1. Values need conversion between the two. The class has no access
        /// modifier, so it is internal to its assembly.
        /// </summary>
        public string Sign { get; set; }
        /// <summary>
        /// 备用字段1，为index_file 预留
        /// </summary>
        public string Note1 { get; set; }
        /// <summary>
        /// 备用字段2，为dot1_file 预留
        /// </summary>
        public string Note2 { get; set; }
        /// <summary>
        /// 备用字段3，为dot2_file 预留
        /// </summary>
        public string Note3 { get; set; }
        /// <summary>
        /// 备用字段4，为heading_xx预留
        /// </summary>
        public string Note4 { get; set; }
    }
}
