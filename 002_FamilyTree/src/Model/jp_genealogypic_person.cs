namespace FamilyTree.Model
{
	/// <summary>
	/// jp_genealogypic_person:实体类
	/// </summary>
	public class jp_genealogypic_person
	{
		public jp_genealogypic_person()
		{}
		#region Model
		private int _id;
		private int? _uid;
		private string _sid;
		private string _juannum;
		/// <summary>
		/// JuanNum and PageNum are strings, so text ordering puts "10" before "9". Parse them
		/// before sorting or comparing page numbers.
		/// </summary>
		private string _pagenum;
		/// <summary>
		/// This is nullable: null leaves the person with no image link. When set, it holds a
		/// genealogy picture Id.
		/// </summary>
		private int? _genealogypicid;
		/// <summary>
		/// Sign starts at 1 for each new instance, the same as jp_genealogypic.Sign.
		/// </summary>
		private int? _sign=1;
		private string _note1;
		private string _note2;
		private string _note3;
		private string _note4;
		/// <summary>
		/// 自增ID
		/// </summary>
		public int Id
		{
			set{ _id=value;}
			get{return _id;}
		}
		/// <summary>
		/// 人员ID
		/// </summary>
        public int? Uid
		{
			set{ _uid=value;}
			get{return _uid;}
		}
		/// <summary>
		/// 门派
		/// </summary>
		public string SID
		{
			set{ _sid=value;}
			get{return _sid;}
		}
		/// <summary>
		/// 卷数
		/// </summary>
		public string JuanNum
		{
			set{ _juannum=value;}
			get{return _juannum;}
		}
		/// <summary>
		/// 页码
		/// </summary>
		public string PageNum
		{
			set{ _pagenum=value;}
			get{return _pagenum;}
		}
		/// <summary>
		/// 族谱图片ID
		/// </summary>
		public int? GenealogyPicId
		{
			set{ _genealogypicid=value;}
			get{return _genealogypicid;}
		}
		public int? Sign
		{
			set{ _sign=value;}
			get{return _sign;}
		}
		/// <summary>
		/// 备用字段1
		/// </summary>
		public string Note1
		{
			set{ _note1=value;}
			get{return _note1;}
		}
		/// <summary>
		/// 备用字段2
		/// </summary>
		public string Note2
		{
			set{ _note2=value;}
			get{return _note2;}
		}
		/// <summary>
		/// 备用字段3
		/// </summary>
		public string Note3
		{
			set{ _note3=value;}
			get{return _note3;}
		}
		/// <summary>
		/// 备用字段4
		/// </summary>
		public string Note4
		{
			set{ _note4=value;}
			get{return _note4;}
		}
		#endregion Model

	}
}
