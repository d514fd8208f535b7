/*
 * One modal message window, reused: Instance builds a new one only when none exists or the last
 * one was disposed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZenviNo
{
    /// <summary>A modal message with its kind in the title.</summary>
    public class UI_MessageBox : Form
    {
        static UI_MessageBox instance;
        readonly Label lbl_text = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

        public static UI_MessageBox Instance
        {
            get
            {
                if (instance == null || instance.IsDisposed) instance = new UI_MessageBox();
                return instance;
            }
        }

        UI_MessageBox()
        {
            // DialogResult OK makes this button end ShowDialog; AcceptButton lets Enter do the
            // same.
            Button ok = new Button { Text = "确定", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(lbl_text);
            Controls.Add(ok);
            AcceptButton = ok;
            ClientSize = new Size(320, 140);
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
        }

        public void MessageBoxShow(string text, TipType tipType)
        {
            // Error gets the title 错误 and red text; any other kind shows its enum name in black.
            Text = tipType == TipType.Error ? "错误" : tipType.ToString();
            lbl_text.ForeColor = tipType == TipType.Error ? Color.Red : Color.Black;
            lbl_text.Text = text;
            // Blocks until closed; a form closed after ShowDialog is hidden, not disposed, so
            // Instance reuses it.
            ShowDialog();
        }
    }
}
