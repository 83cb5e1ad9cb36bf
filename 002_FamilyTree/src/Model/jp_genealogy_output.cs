/*
 * A genealogy output record built from private backing fields and pass-through properties. Each
 * setter stores the value unchanged and each getter returns it, with no checks. Region and surname
 * ids are nullable, so missing values stay null, while Uid and Sign default to 0.
 */
namespace FamilyTree.Model
{
    class jp_genealogy_output
    {
		#region Model
		/// <summary>
		/// Backing fields are read and written only through the matching properties below.
		/// </summary>
		private int _uid;
		private string _groupid;
		private string _genealogyname;
		private string _juanname;
		/// <summary>
		/// Nullable, so a record with no surname id differs from one whose id is 0.
		/// </summary>
		private int? _surnameid;
		private string _surname;
		private string _ancestor;
		private string _hallname;
		private string _branch;
		private string _builddate;
		private string _update;
		private string _area;
		/// <summary>
		/// These three ids are nullable and independent, so any combination can be set. The
		/// free-text Area is not derived from them.
		/// </summary>
		private int? _provinceid;
		private int? _cityid;
		private int? _countyid;
		private string _summary;
		private string _useruid;
		/// <summary>
		/// A non-nullable int, so a new object reads Sign as 0.
		/// </summary>
		private int _sign;
		private string _note1;
		private string _note2;
		private string _note3;
		private string _note4;
		private string _spousealias;
		/// <summary>
		/// The setter stores the value as given, with no check for zero or negative ids.
		/// </summary>
		public int Uid
		{
			set { _uid = value; }
			get { return _uid; }
		}
		public string GroupId
		{
			set { _groupid = value; }
			get { return _groupid; }
		}
		public string GenealogyName
		{
			set { _genealogyname = value; }
			get { return _genealogyname; }
		}
		public string JuanName
		{
			set { _juanname = value; }
			get { return _juanname; }
		}
		public int? SurnameId
		{
			set { _surnameid = value; }
			get { return _surnameid; }
		}
		public string Surname
		{
			set { _surname = value; }
			get { return _surname; }
		}
		public string Ancestor
		{
			set { _ancestor = value; }
			get { return _ancestor; }
		}
		public string HallName
		{
			set { _hallname = value; }
			get { return _hallname; }
		}
		public string Branch
		{
			set { _branch = value; }
			get { return _branch; }
		}
		public string Builddate
		{
			set { _builddate = value; }
			get { return _builddate; }
		}
		public string UpDate
		{
			set { _update = value; }
			get { return _update; }
		}
		public string Area
		{
			set { _area = value; }
			get { return _area; }
		}
		public int? ProvinceId
		{
			set { _provinceid = value; }
			get { return _provinceid; }
		}
		public int? CityId
		{
			set { _cityid = value; }
			get { return _cityid; }
		}
		public int? CountyId
		{
			set { _countyid = value; }
			get { return _countyid; }
		}
		public string Summary
		{
			set { _summary = value; }
			get { return _summary; }
		}
		/// <summary>
		/// The property name stays lowercase as declared; renaming it would change the member that
		/// any reflection-based mapping looks for.
		/// </summary>
		public string useruid
		{
			set { _useruid = value; }
			get { return _useruid; }
		}
		public int Sign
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
        /// <summary>
        /// Its backing field is declared with the others, so all state stays in the one Model
        /// region.
        /// </summary>
        public string SpouseAlias
        {
            set { _spousealias = value; }
            get { return _spousealias; }
        }
		#endregion Model
	}
}
