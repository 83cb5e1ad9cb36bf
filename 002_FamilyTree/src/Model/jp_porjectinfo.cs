using System;
using System.Windows;

namespace FamilyTree.Model
{
    /// <summary>
    /// A processing-record model with private backing fields and pass-through properties. Each
    /// setter stores its value unchanged and each getter returns it. Most numeric and date fields
    /// are nullable, so unset values stay null. Only Pid defaults to 0. Sign and the process id are
    /// strings, so no numeric check applies to them.
    /// </summary>
    class jp_porjectinfo
    {
        #region Model
        /// <summary>
        /// Every property below reads and writes exactly one of these fields, so renaming a field
        /// means changing its property too.
        /// </summary>
        private int _pid;
        /// <summary>
        /// Nullable, so a record not tied to any genealogy keeps null here rather than 0.
        /// </summary>
        private int? _gid;
        private string _groupname;
        /// <summary>
        /// Text, so non-numeric process ids are accepted.
        /// </summary>
        private string _processid;
        private string _processname;
        private string _recordname;
        private string _recordsummary;
        /// <summary>
        /// This record id and the later _uid field are separate nullable ints; setting one does not
        /// touch the other.
        /// </summary>
        private int? _recorduid;
        private string _recorduname;
        /// <summary>
        /// Nullable, so "unknown" (null) differs from a page count of 0.
        /// </summary>
        private int? _psumpages;
        /// <summary>
        /// A nullable DateTime, unlike the string dates in the other models, so callers must handle
        /// null before formatting it.
        /// </summary>
        private DateTime? _recorddate;
        /// <summary>
        /// A nullable decimal whose unit is not fixed by this code; it is neither computed nor
        /// checked here.
        /// </summary>
        private decimal? _recordusetime;
        /// <summary>
        /// The page and row fields are both nullable ints and are not checked against _psumpages.
        /// </summary>
        private int? _recordpage;
        private int? _recordrows;
        private int? _uid;
        private string _username;
        /// <summary>
        /// A string here, while jp_genealogy_output and jp_registform use numeric Sign values.
        /// </summary>
        private string _sign;
        private string _note1;
        private string _note2;
        private string _note3;
        private string _note4;
        /// <summary>
        /// The only non-nullable number, so an unset Pid reads as 0.
        /// </summary>
        public int Pid
        {
            set { _pid = value; }
            get { return _pid; }
        }
        /// <summary>
        /// 族谱Id
        /// </summary>
        public int? Gid
        {
            set { _gid = value; }
            get { return _gid; }
        }
        /// <summary>
        /// 族谱名称
        /// </summary>
        public string GroupName
        {
            set { _groupname = value; }
            get { return _groupname; }
        }
        /// <summary>
        /// 系统进程Id
        /// </summary>
        public string ProcessId
        {
            set { _processid = value; }
            get { return _processid; }
        }
        /// <summary>
        /// 系统进程名称
        /// </summary>
        public string ProcessName
        {
            set { _processname = value; }
            get { return _processname; }
        }
        /// <summary>
        /// Stored as given; null and empty strings are both accepted.
        /// </summary>
        public string RecordName
        {
            set { _recordname = value; }
            get { return _recordname; }
        }
        public string RecordSummary
        {
            set { _recordsummary = value; }
            get { return _recordsummary; }
        }
        /// <summary>
        /// The getter returns null until a value is assigned.
        /// </summary>
        public int? RecordUid
        {
            set { _recorduid = value; }
            get { return _recorduid; }
        }
        public string RecordUName
        {
            set { _recorduname = value; }
            get { return _recorduname; }
        }
        /// <summary>
        /// 处理页码
        /// </summary>
        public int? PSumPages
        {
            set { _psumpages = value; }
            get { return _psumpages; }
        }
        /// <summary>
        /// 记录日期
        /// </summary>
        public DateTime? RecordDate
        {
            set { _recorddate = value; }
            get { return _recorddate; }
        }
        /// <summary>
        /// No rounding or sign check is applied on assignment.
        /// </summary>
        public decimal? RecordUseTime
        {
            set { _recordusetime = value; }
            get { return _recordusetime; }
        }
        public int? RecordPage
        {
            set { _recordpage = value; }
            get { return _recordpage; }
        }
        public int? RecordRows
        {
            set { _recordrows = value; }
            get { return _recordrows; }
        }
        /// <summary>
        /// Independent of RecordUid, so the two may hold different ids.
        /// </summary>
        public int? Uid
        {
            set { _uid = value; }
            get { return _uid; }
        }
        public string UserName
        {
            set { _username = value; }
            get { return _username; }
        }
        /// <summary>
        /// Returns the string exactly as stored, so callers compare text, not numbers.
        /// </summary>
        public string Sign
        {
            set { _sign = value; }
            get { return _sign; }
        }
        public string Note1
        {
            set { _note1 = value; }
            get { return _note1; }
        }
        public string Note2
        {
            set { _note2 = value; }
            get { return _note2; }
        }
        public string Note3
        {
            set { _note3 = value; }
            get { return _note3; }
        }
        public string Note4
        {
            set { _note4 = value; }
            get { return _note4; }
        }
        #endregion Model
    }
}
