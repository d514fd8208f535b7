/*
 * Builds the 测量标定 form in code and binds it to the DistortionCalib tool it is opened on. Load
 * copies the tool's settings into the controls. After that every edit goes straight into the
 * tool's fields, and the buttons call the tool's own methods.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ChoiceTech.Halcon.Control;
using Controls;

namespace ZenviNo
{
    /// <summary>The form of 测量标定: image link, detection and excluded areas, mark spacing, threshold, run.</summary>
    public class UI_DistortionCalib : UI_Base
    {
        /// <summary>
        /// Instance returns the form built last, even after it is closed, since nothing clears
        /// this.
        /// </summary>
        static UI_DistortionCalib m_instance;
        /// <summary>
        /// Null until Load; every handler wired in the constructor dereferences it, so none may
        /// fire before the form loads.
        /// </summary>
        DistortionCalib calibTool;
        public LinkControls linkControls1 = new LinkControls { DataType = DataType.HImage, ControlType = EControlType.ComboBox, Location = new Point(90, 36), Size = new Size(200, 26) };
        public HWindow_Final hWindow_Final1 = new HWindow_Final { Location = new Point(300, 30), Size = new Size(520, 420), EditModel = false };
        public CTextBox cNumeric1 = new CTextBox { Location = new Point(90, 196), Size = new Size(200, 26) };
        /// <summary>
        /// A stored spacing outside 0.001..100000 is shown clamped; the tool's field follows only
        /// if the control's value actually changes.
        /// </summary>
        internal CNumericUpDown nud_wuli = new CNumericUpDown { DecimalPlaces = 3, Increment = 1M, MinValue = 0.001M, MaxValue = 100000M, Location = new Point(90, 76), Size = new Size(200, 26) };
        internal CNumericUpDown nud_thre = new CNumericUpDown { DecimalPlaces = 0, Increment = 1M, MinValue = 0M, MaxValue = 255M, Location = new Point(90, 116), Size = new Size(200, 26) };
        internal Button btn_detect = new Button { Text = "检测区域", Location = new Point(10, 240), Size = new Size(135, 30) };
        internal Button btn_exclude = new Button { Text = "屏蔽区域", Location = new Point(155, 240), Size = new Size(135, 30) };
        internal Button btn_run = new Button { Text = "执行", Location = new Point(10, 420), Size = new Size(85, 30) };
        internal Button btn_ok = new Button { Text = "确定", Location = new Point(105, 420), Size = new Size(85, 30) };
        internal Button btn_cancel = new Button { Text = "取消", Location = new Point(200, 420), Size = new Size(85, 30) };

        public UI_DistortionCalib()
        {
            m_instance = this;
            lbl_title.Text = "测量标定";
            BackColor = Color.FromArgb(26, 106, 175);
            ClientSize = new Size(826, 456);
            AddLabel("图像来源", 40);
            AddLabel("标志间距", 80);
            AddLabel("阈值", 120);
            AddLabel("比例", 200);
            foreach (Control c in new Control[] { linkControls1, hWindow_Final1, cNumeric1, nud_wuli, nud_thre, btn_detect, btn_exclude, btn_run, btn_ok, btn_cancel })
            {
                if (c is Button b) b.BackColor = Color.White;
                Controls.Add(c);
            }
            linkControls1.LinkChanged += (s, e) =>
            {
                calibTool.Linkstring = linkControls1.Text;
                calibTool.Getimage();
            };
            nud_wuli.ValueChanged += v => calibTool.cNumericwuli = v;
            // The limits 0..255 with no decimal places keep the value whole, so the cast loses
            // nothing.
            nud_thre.ValueChanged += v => calibTool.cNumerithre = (int)v;
            btn_detect.Click += (s, e) => calibTool.Drawregion();
            btn_exclude.Click += (s, e) => calibTool.DrawDisableRegion();
            // Runs the tool alone, outside Cthread.Run, so Solution.starfrom is not set and no
            // success or failure line is logged.
            btn_run.Click += (s, e) => calibTool.ExeModule();
            // Both 确定 and 取消 only close the form. Edits are already in the tool, so cancelling
            // does not undo them.
            btn_ok.Click += (s, e) => Close();
            btn_cancel.Click += (s, e) => Close();
            Load += UI_DistortionCalib_Load;
        }

        void AddLabel(string text, int y)
        {
            Controls.Add(new Label { Text = text, ForeColor = Color.White, Location = new Point(10, y), Size = new Size(78, 20) });
        }

        public static UI_DistortionCalib Instance
        {
            get { return m_instance; }
        }

        void UI_DistortionCalib_Load(object sender, EventArgs e)
        {
            // Must come first: the Value sets below raise ValueChanged, whose handlers write into
            // calibTool.
            calibTool = (DistortionCalib)ModuleObjBase;
            // Setting Text from code raises no LinkChanged, so the image is fetched only once,
            // below.
            linkControls1.Text = calibTool.Linkstring;
            nud_wuli.Value = calibTool.cNumericwuli;
            nud_thre.Value = calibTool.cNumerithre;
            calibTool.Getimage();
        }
    }
}
