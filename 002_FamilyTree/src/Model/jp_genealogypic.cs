/*
 * Holds one picture record: an Id, a GenealogyId string, a PicUrl and four spare note strings,
 * each property copying its private field in or out. Sign is an int? that starts at 1 rather than
 * null, so a new instance already reports 1.
 */
namespace FamilyTree.Model
{
	/// <summary>
	/// jp_genealogypic:实体类
	/// </summary>
	public class jp_genealogypic
	{
		public jp_genealogypic()
		{}
		#region Model
		private int _id;
		private string _genealogyid;
		private string _picurl;
		private int? _sign=1;
		private string _note1;
		private string _note2;
		private string _note3;
		private string _note4;
		public int Id
		{
			set{ _id=value;}
			get{return _id;}
		}
		public string GenealogyId
		{
			set{ _genealogyid=value;}
			get{return _genealogyid;}
		}
		public string PicUrl
		{
			set{ _picurl=value;}
			get{return _picurl;}
		}
		public int? Sign
		{
			set{ _sign=value;}
			get{return _sign;}
		}
		public string Note1
		{
			set{ _note1=value;}
			get{return _note1;}
		}
		public string Note2
		{
			set{ _note2=value;}
			get{return _note2;}
		}
		public string Note3
		{
			set{ _note3=value;}
			get{return _note3;}
		}
		public string Note4
		{
			set{ _note4=value;}
			get{return _note4;}
		}
		#endregion Model

	}
}
