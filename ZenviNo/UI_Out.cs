/*
 * Keeps the last UI_Out built in M_instance, which Cthread writes its run results to.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenviNo
{
    /// <summary>The output log: timed, coloured lines.</summary>
    public class UI_Out : UserControl
    {
        public static UI_Out M_instance;
        internal readonly RichTextBox rtb_log = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, BackColor = Color.White };

        public UI_Out()
        {
            Controls.Add(rtb_log);
            M_instance = this;
        }

        public void Output(string text, Color color)
        {
            // Moving the caret to the end first makes SelectionColor apply to the appended line
            // only.
            rtb_log.SelectionStart = rtb_log.TextLength;
            rtb_log.SelectionColor = color;
            rtb_log.AppendText(DateTime.Now.ToString("HH:mm:ss") + "  " + text + Environment.NewLine);
            // Keeps the newest line in view.
            rtb_log.ScrollToCaret();
        }
    }
}
