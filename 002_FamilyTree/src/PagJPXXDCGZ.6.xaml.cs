using System.Windows.Controls;


namespace FamilyTree
{
	/// <summary>
	/// PagJPXXDCGZ.xaml 的交互逻辑
	/// </summary>
	public partial class PagJPXXDCGZ : Page,AncestryExporter.UI.IPayForm
	{
		/// <summary>
		/// Value type, so assignment copies it and X, Y start at zero.
		/// </summary>
		public struct POINT
		{
			/// <summary>
			/// Keep X before Y; structs default to sequential memory layout.
			/// </summary>
			public int X;
			public int Y;
		}
	}
}
