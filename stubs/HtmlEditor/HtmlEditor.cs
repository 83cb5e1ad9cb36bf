// Stand-in for Smith.WPF.HtmlEditor.HtmlEditor, a WPF HTML editor control that is not served.
// A plain multi-line TextBox that holds the HTML as text, with only the members the client uses
// (PageJPMLGL_New): ContentHtml, ContentText, WordCount and the DocumentReady event.
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace Smith.WPF.HtmlEditor
{
    public class HtmlEditor : TextBox
    {
        bool _ready;

        /// <summary>Raised once, when the control is first loaded (the editor's document is ready).</summary>
        public event RoutedEventHandler DocumentReady;

        public HtmlEditor()
        {
            AcceptsReturn = true;
            TextWrapping = TextWrapping.Wrap;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            Loaded += (s, e) =>
            {
                if (_ready) return;
                _ready = true;
                DocumentReady?.Invoke(this, e);
            };
        }

        /// <summary>The document as HTML: here the text as typed.</summary>
        public string ContentHtml
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>The document as plain text: the HTML without its tags, entities decoded.</summary>
        public string ContentText
        {
            get { return WebUtility.HtmlDecode(Regex.Replace(Text ?? "", "<[^>]*>", "")); }
        }

        /// <summary>The number of characters of the plain text, white space not counted.</summary>
        public int WordCount
        {
            get { return ContentText.Count(c => !char.IsWhiteSpace(c)); }
        }
    }
}
