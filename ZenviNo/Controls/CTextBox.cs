using System.Windows.Forms;

namespace Controls
{
    /// <summary>A read-only text field whose text is its string Value.</summary>
    public class CTextBox : UserControl
    {
        readonly TextBox textBox = new TextBox { Dock = DockStyle.Fill, ReadOnly = true };

        public CTextBox()
        {
            Controls.Add(textBox);
        }

        public string Value
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }
    }
}
