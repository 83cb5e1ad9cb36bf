using System;
using System.Runtime.InteropServices;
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

		// user32 calls with which the settings popup's title bar drags the popup's window
		[DllImport("user32.dll")]
		public static extern bool GetCursorPos(out POINT pt);
		[DllImport("user32.dll")]
		public static extern IntPtr WindowFromPoint(POINT pt);
		[DllImport("user32.dll")]
		public static extern bool ReleaseCapture();
		[DllImport("user32.dll")]
		public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
		public const int WM_NCLBUTTONDOWN = 0x00A1;
		public const int HTCAPTION = 2;
	}
}
