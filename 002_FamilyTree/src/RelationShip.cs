using System;

namespace FamilyTree
{
    /// <summary>
    /// Each instance pairs one father with one child. _Generation and _Sort are strings, so
    /// ordering on them compares text, and "10" sorts before "9".
    /// </summary>
    public class RelationShip
    {
        // 编号
        public int _Uid { get; set; }
        //  父亲身份ID
        public String _FatherSID { get; set; }
        //  父亲姓名
        public String _FatherName { get; set; }
        //  父亲图片
        public string _FatherImg { get; set; }
        //  父亲生死
        public string _FatherAlive { get; set; }
        //  子女身份ID
        public string _SubSID { get; set; }
        //  子女姓名
        public string _SubName { get; set; }
        //  子女图片
        public string _SubImg { get; set; }
        //  子女生死
        public string _SubAlive { get; set; }
        //  子女性别
        public string _SubSex { get; set; }
        //  子女世代
        public string _Generation { get; set; }
        // 子女排序
        public string _Sort { get; set; }
        // 是否为挂名出嗣过房 _cjcj == 1 过房 0 常规
        public string _cjcj { get; set; }
        //  关系类型，常规或者过继
        public string _RelaType { get; set; }
        // 工作类型
        public string _Workstype { get; set; }
        //  保留字段1
        public string _Note1 { get; set; }
        //  保留字段2
        public string _Note2 { get; set; }
        //  保留字段3 姓名与家谱配置，用于标志子女上下位置
        public string _Note3 { get; set; }
        //  保留字段4  姓名与家谱配置，用于标志子女左右位置
        public string _Note4 { get; set; }

    }
}
