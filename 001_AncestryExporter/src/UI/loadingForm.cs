using System.Drawing;
using System.Windows.Forms;

namespace AncestryExporter.UI
{
    /// <summary>
    /// A small window that says work is going on, shown by Show() and taken away by Close().
    /// </summary>
    public class loadingForm : Form
    {
        public loadingForm() : this(null)
        {
        }

        /// <summary>
        /// The kind names the work it is shown for; it stays in Tag.
        /// </summary>
        public loadingForm(string kind)
        {
            Tag = kind;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(300, 90);
            Text = "提示";
            Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Dock = DockStyle.Bottom, Height = 24 });
            Controls.Add(new Label { Text = "正在加载，请稍候……", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }
    }
}
