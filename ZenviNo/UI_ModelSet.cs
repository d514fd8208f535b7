using System;
using System.Drawing;
using System.Windows.Forms;
using ChoiceTech.Halcon.Control;

namespace ZenviNo
{
    /// <summary>
    /// The template mask editor (模板编辑): paint or erase a mask over the learned template with a
    /// brush, then learn again with the masked pixels left out.
    /// </summary>
    public class UI_ModelSet : UI_Base
    {
        static UI_ModelSet m_instance;
        CreateShapeModel shapeMatchTool;
        public HWindow_Final hWindow_Final1 = new HWindow_Final { Location = new Point(4, 30), Size = new Size(480, 400), EditModel = false };
        internal Button button9 = new Button { Name = "button9", Text = "矩形笔刷", Location = new Point(494, 40), Size = new Size(100, 30) };
        internal Button button10 = new Button { Name = "button10", Text = "圆形笔刷", Location = new Point(494, 76), Size = new Size(100, 30) };
        internal RadioButton radioButton2 = new RadioButton { Name = "radioButton2", Text = "涂抹", Location = new Point(494, 120), Size = new Size(100, 24), ForeColor = Color.White };
        internal RadioButton radioButton3 = new RadioButton { Name = "radioButton3", Text = "擦除", Location = new Point(494, 148), Size = new Size(100, 24), ForeColor = Color.White };
        internal Button btn_finish = new Button { Text = "完成", Location = new Point(494, 182), Size = new Size(100, 30) };
        internal Button btn_learn = new Button { Text = "学习", Location = new Point(494, 360), Size = new Size(100, 30) };

        public UI_ModelSet()
        {
            m_instance = this;
            lbl_title.Text = "模板编辑";
            BackColor = Color.FromArgb(26, 106, 175);
            ClientSize = new Size(600, 436);
            foreach (Control c in new Control[] { hWindow_Final1, button9, button10, radioButton2, radioButton3, btn_finish, btn_learn })
            {
                if (c is Button b) b.BackColor = Color.White;
                Controls.Add(c);
            }
            button9.Click += (s, e) => shapeMatchTool.DrawPen(s);
            button10.Click += (s, e) => shapeMatchTool.DrawPen(s);
            radioButton2.CheckedChanged += Paint_CheckedChanged;
            radioButton3.CheckedChanged += Paint_CheckedChanged;
            btn_finish.Click += (s, e) =>
            {
                shapeMatchTool.drawMode = false;
                radioButton2.Checked = radioButton3.Checked = false;
            };
            btn_learn.Click += (s, e) => shapeMatchTool.CreateAndShow();
            Load += UI_ModelSet_Load;
            FormClosed += (s, e) =>
            {
                shapeMatchTool.drawMode = false;
                shapeMatchTool.OpendUI_Model = false;
            };
        }

        public static UI_ModelSet Instance
        {
            get { return m_instance; }
        }

        void UI_ModelSet_Load(object sender, EventArgs e)
        {
            shapeMatchTool = (CreateShapeModel)ModuleObjBase;
            shapeMatchTool.OpendUI_Model = true;
            try
            {
                // The template and its contours in the template's own frame, as 学习 shows them here.
                shapeMatchTool.CreateAndShow();
                hWindow_Final1.DispObj(shapeMatchTool.final_region, "blue");
            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
            }
        }

        // Painting runs while drawMode is on; 完成 turns it off. The loop starts once the radio
        // button's own mouse handling has returned, so that no later click checks it again.
        void Paint_CheckedChanged(object sender, EventArgs e)
        {
            if (!((RadioButton)sender).Checked) return;
            shapeMatchTool.drawMode = true;
            BeginInvoke((Action)(() => shapeMatchTool.Work(sender)));
        }
    }
}
