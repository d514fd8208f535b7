using System.Drawing;
using System.Windows.Forms;

namespace ZenviNo
{
    /// <summary>
    /// The tool forms' base: a borderless window with a title strip (lbl_title) and a close
    /// picture (pictureBox1). ModuleObjBase is the tool the form edits.
    /// </summary>
    public class UI_Base : Form
    {
        protected Label lbl_title;
        protected PictureBox pictureBox1;

        public ToolBase ModuleObjBase { get; set; }

        public UI_Base()
        {
            lbl_title = new Label { AutoSize = true, ForeColor = Color.White, Location = new Point(8, 5) };
            pictureBox1 = new PictureBox { Size = new Size(20, 20), Anchor = AnchorStyles.Top | AnchorStyles.Right, Cursor = Cursors.Hand };
            pictureBox1.Paint += (s, e) =>
            {
                using (Pen pen = new Pen(Color.White, 2))
                {
                    e.Graphics.DrawLine(pen, 5, 5, 15, 15);
                    e.Graphics.DrawLine(pen, 15, 5, 5, 15);
                }
            };
            pictureBox1.Click += (s, e) => Close();
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(lbl_title);
            Controls.Add(pictureBox1);
            Layout += (s, e) => pictureBox1.Location = new Point(ClientSize.Width - 24, 3);
        }
    }
}
