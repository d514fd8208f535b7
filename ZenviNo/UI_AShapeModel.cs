/*
 * Edits a matching tool that runs in either shape or NCC mode. The tool is taken from
 * ModuleObjBase. Load copies the tool's stored settings into the controls, draws its saved search
 * ROIs on the main window and, when a model exists, overlays the model contours on a small
 * template view. The first 学习 button shows the creation panels and starts region drawing. The 学习
 * button inside that panel creates the model, and 取消 only hides the panels. 执行 runs the tool once
 * and shows the elapsed time. Runtool is raised for as long as the form is open.
 */
using ChoiceTech.Halcon.Control;
using Controls;
using HalconDotNet;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ViewWindow.HWindow;
using ViewWindow.Model;

namespace ZenviNo
{
    /// <summary>
    /// This settings form edits a CreateShapeModel tool taken from ModuleObjBase. Every control
    /// handler writes straight into the tool, so changes take effect without a separate apply step.
    /// </summary>
    public class UI_AShapeModel : UI_Base
    {
        /// <summary>
        /// Assigned only in Load, by casting ModuleObjBase. The cast throws there if the module is
        /// some other type, and until then every handler that touches this field would fail on
        /// null.
        /// </summary>
        CreateShapeModel shapeMatchTool;
        private static UI_AShapeModel m_instance = null;
        /// <summary>
        /// Starts as an empty list owned by the form. After Load finds a search region, this field
        /// refers to the tool's own L_regions list instead.
        /// </summary>
        internal List<ROI> regions = new List<ROI>();
        internal List<ROI> Modelregions = new List<ROI>();
        public UI_AShapeModel()
        {
            InitializeComponent();

            // Instance always points to the most recently constructed form. Closing does not clear
            // it.
            m_instance = this;
        }
        /// <summary>
        /// Returns null until the first form has been constructed.
        /// </summary>
        public static UI_AShapeModel Instance
        {
            get { return m_instance; }
        }
        private void panel5_Paint(object sender, PaintEventArgs e)
        {
        }
        private void button4_Click(object sender, EventArgs e)
        {
            // loadProject is cleared before the job's tool list is edited.
            Project.loadProject = false;
            // The job is looked up by the caption of the tab currently selected in UI_Job. The
            // tool is addressed by the name "模板匹配", which is the same text as lbl_title.
            Cthread.FindJobByName(UI_Job.M_instance.tbc_jobs.SelectedTab.Text).Serialtoollist("模板匹配");
        }
        private void button3_Click(object sender, EventArgs e)
        {
            // The panel is made visible before DrawRegion is called, so the 学习/取消 choice is
            // already on screen while the region is drawn.
            ModelPanel.Visible = true;
            shapeMatchTool.DrawRegion();
            label12.Text = "创建模板参数";
            // button10_Click (学习) and button9_Click (取消) enable it again.
            button3.Enabled = false;
            CreatePanel.Visible = true;
        }
        private void UI_AShapeModel_Load(object sender, EventArgs e)
        {
            CreatePanel.Visible = false;
            // The tool must be assigned before any control value is set below, because the change
            // handlers all dereference shapeMatchTool.
            shapeMatchTool = (CreateShapeModel)ModuleObjBase;
            shapeMatchTool.OpendUI_Model = false;
            linkControls1.Text = shapeMatchTool.Linkstring;
            nud_minScore.Value = shapeMatchTool.minScore;
            nud_matchNum.Value = shapeMatchTool.matchNum;
            fNumGreed.Value = shapeMatchTool.m_greediness;
            // When Numtype is set, the combo shows "自定义" instead of the stored level.
            if (shapeMatchTool.Numtype)
                cNumLevel.TextStr = "自定义";
            else
                cNumLevel.TextStr = shapeMatchTool.numlevel.ToString();
            fNumOver.Value = shapeMatchTool.m_maxover;
            fNumPix.TextStr = shapeMatchTool.subpixel;
            cContrast.Value = shapeMatchTool.Contrast;
            cMinContrast.Value = shapeMatchTool.MinContrast;
            cMetric.TextStr = shapeMatchTool.polarity;
            cOptimization.TextStr = shapeMatchTool.Optimization;
            nAngleStart.Value = shapeMatchTool.startAngle;
            nAngleExtent.Value = shapeMatchTool.angleRange;
            nScaleMinNum.Value = shapeMatchTool.minScale;
            nScaleMaxNum.Value = shapeMatchTool.maxScale;
            ckb_autoContrast.Checked = shapeMatchTool.AutoContrast;
            ckb_autoMinContrast.Checked = shapeMatchTool.AutoMincontrast;
            if (shapeMatchTool.matchMode == MatchMode.ShapeModel)
            {
                // The designer already checks radioButton1, so this assignment changes nothing and
                // raises no CheckedChanged. In the other branch only radioButton2 changes state.
                radioButton1.Checked = true;
            }
            else
            {
                radioButton2.Checked = true;
            }

            // The image is fetched before any ROI or region is drawn onto hWindow_Final1.
            shapeMatchTool.GETIMAGE();
            if (shapeMatchTool.SearchRegion != null)
            {
                hWindow_Final1.viewWindow.displayROI(shapeMatchTool.L_regions);
                // A polygon search region is also drawn as a region object in blue. Other region
                // types are shown only through the ROI display above.
                if (shapeMatchTool.searchRegionType == RegionType.POLYGON)
                    hWindow_Final1.DispObj(shapeMatchTool.SearchRegion, "blue");
                // This shares the tool's list object, so ROI changes made through either reference
                // are seen by both.
                regions = shapeMatchTool.L_regions;
            }
            // Runtool stays true only while this form is open; FormClosed clears it.
            shapeMatchTool.Runtool = true;
            // Any exception in the preview is swallowed, so the form still opens with whatever the
            // template view shows so far.
            try
            {
                // With no model there is nothing to preview, so the else branch clears the
                // template view.
                if (shapeMatchTool.modelID != null)
                {
                    hwc_template.HobjectToHimage(shapeMatchTool.imageCopy);
                    // Level 1 gives the contours at the original image resolution.
                    HXLDCont modelContours = shapeMatchTool.modelID.GetShapeModelContours(1);
                    HTuple angle, column, row, score;
                    // This is a fixed preview search that only places the contours on the template
                    // view. It asks for one match with fixed overlap, subpixel, level and
                    // greediness values, so the user's search settings do not apply here.
                    shapeMatchTool.imageCopy.FindShapeModel(shapeMatchTool.modelID, ((HTuple)shapeMatchTool.startAngle).TupleRad(), ((HTuple)shapeMatchTool.angleRange - shapeMatchTool.startAngle).TupleRad(), shapeMatchTool.minScore, 1, 0.5, "least_squares", 0, 0.9, out row, out column, out angle, out score);
                    //创建一个仿射变换矩阵
                    HHomMat2D homMat2D = new HHomMat2D();
                    // The matrix is set to identity first so that the translation below is the
                    // only transform applied.
                    homMat2D.HomMat2dIdentity();
                    // Model contours are centred on the model origin, so translating by the found
                    // row and column moves them onto the match. Only the translation is applied,
                    // so the contours keep the model's own orientation.
                    homMat2D = homMat2D.HomMat2dTranslate(row, column);
                    // The moved contour is stored on the tool as well as drawn, so it stays with
                    // the tool after this form closes.
                    shapeMatchTool.contour = homMat2D.AffineTransContourXld(modelContours);
                    hwc_template.DispObj(shapeMatchTool.contour, "orange");
                }
                else
                {
                    hwc_template.ClearWindow();
                }
            }
            catch
            {
            }
        }
        private void linkControls1_LinkChanged(object sender, EventArgs e)
        {
            // The link is stored before GETIMAGE so that the fetch uses the newly selected image
            // source.
            shapeMatchTool.Linkstring = linkControls1.Text;
            shapeMatchTool.GETIMAGE();
        }
        private void btn_drawTemplateRegionRectangle1_Click(object sender, EventArgs e)
        {
            hWindow_Final1.DrawModel = false;
        }
        void cbx_searchRegionType_SelectedIndexChanged()
        {
            // Every selection change of the search-region combo asks the tool to draw a search
            // region. The selected text is not passed along.
            shapeMatchTool.DrawSearchRegion();
        }
        private void button8_Click(object sender, EventArgs e)
        {
            // The 复位 button hands the whole reset to the tool. The controls on this form are not
            // reloaded afterwards.
            shapeMatchTool.ResetTool();
        }
        private void nud_minScore_ValueChanged(double value)
        {
            // The control limits the score to 0.1 to 1 with two decimals.
            shapeMatchTool.minScore = value;
        }
        private void nud_matchNum_ValueChanged(double value)
        {
            // The control allows 1 to 10000 with no decimals, so the cast is exact.
            shapeMatchTool.matchNum = (int)value;
        }
        private void button5_Click(object sender, EventArgs e)
        {
            //计时开始
            Stopwatch sw = new Stopwatch();
            // Only ExeModule is timed. ElapsedMilliseconds truncates, so a 12.7 ms run shows
            // "12ms".
            sw.Restart();   //用来计时  sw.ElapsedMilliseconds 读取值

            shapeMatchTool.ExeModule();
            //计时结束
            long t1 = sw.ElapsedMilliseconds;
            // Only the elapsed milliseconds are written. The 成功 status label is not changed here.
            label23.Text = string.Format("{0}ms", t1.ToString());
        }
        private void cNumericUpDown1_ValueChanged(double value)
        {
            // This handler is wired to fNumGreed, which limits greediness to 0.1 to 1 in steps of
            // 0.1.
            shapeMatchTool.m_greediness = value;
        }
        private void dgv_matchResult_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // The raw event arguments are passed on, so the tool reads the clicked row index
            // itself. A header click arrives with a row index of -1.
            shapeMatchTool.ClickResultDgv(e);
        }
        /// <summary>
        /// Creates the model from the drawn region and then switches the heading back to the search
        /// parameters.
        /// </summary>
        private void button10_Click(object sender, EventArgs e)
        {
            button3.Enabled = true;
            // CreateAndShow reads whatever creation parameters the CreatePanel handlers have
            // already written into the tool.
            shapeMatchTool.CreateAndShow();
            ModelPanel.Visible = false;
            CreatePanel.Visible = false;
            label12.Text = "查找模板参数";
        }
        private void button9_Click(object sender, EventArgs e)
        {
            // Hides both panels without creating a model.
            button3.Enabled = true;
            ModelPanel.Visible = false;
            CreatePanel.Visible = false;
        }
        private void fNumOver_ValueChanged(double value)
        {
            // The value is read from the control rather than from the parameter. Both are the
            // same, limited to 0.1 to 1.
            shapeMatchTool.m_maxover = fNumOver.Value;
        }
        private void nAngleStart_ValueChanged(double value)
        {
            // The cast loses nothing because the control has no decimals. The range is -180 to 0
            // for the start and 0 to 180 for the end angle, so start -90 with end 90 covers -90
            // to 90.
            shapeMatchTool.startAngle = (int)nAngleStart.Value;
        }
        private void nAngleExtent_ValueChanged(double value)
        {
            // angleRange holds the end angle, 0 to 180. Where it is used, the extent is computed
            // as angleRange minus startAngle.
            shapeMatchTool.angleRange = (int)nAngleExtent.Value;
        }
        private void nScaleMinNum_ValueChanged(double value)
        {
            // Both scale controls allow 0.1 to 100 with one decimal. Nothing here keeps the
            // minimum at or below the maximum.
            shapeMatchTool.minScale = nScaleMinNum.Value;
        }
        private void nScaleMaxNum_ValueChanged(double value)
        {
            // For example, a minimum of 0.8 and a maximum of 1.2 are stored as given. The same
            // happens if the two are entered the other way round.
            shapeMatchTool.maxScale = nScaleMaxNum.Value;
        }
        private void cNumLevel_SelectedIndexChanged()
        {
            try
            {
                // Picking "自定义" makes Convert.ToInt32 throw; the catch keeps the previous
                // numlevel.
                shapeMatchTool.numlevel = Convert.ToInt32(cNumLevel.TextStr);
            }
            catch
            {
            }
        }
        private void fNumPix_SelectedIndexChanged()
        {
            // The item strings include their single quotes, and the text is stored unchanged.
            shapeMatchTool.subpixel = fNumPix.TextStr;
        }
        private void cMetric_SelectedIndexChanged()
        {
            // Display names map to the metric strings passed to the matcher. Any unlisted text
            // falls back to "use_polarity".
            string text = cMetric.TextStr;
            switch (text)
            {
                case "使用极性":
                    shapeMatchTool.polarity = "use_polarity";
                    break;
                case "忽略全局极性":
                    shapeMatchTool.polarity = "ignore_global_polarity";
                    break;
                case "忽略局部极性":
                    shapeMatchTool.polarity = "ignore_local_polarity";
                    break;
                case "忽略颜色极性":
                    shapeMatchTool.polarity = "ignore_color_polarity";
                    break;
                default:
                    shapeMatchTool.polarity = "use_polarity";
                    break;
            }
        }
        private void cOptimization_SelectedIndexChanged()
        {
            // The item strings are stored as the matcher's own optimization values, so they need
            // no mapping the way the polarity names do.
            shapeMatchTool.Optimization = cOptimization.TextStr;
        }
        private void cContrast_ValueChanged(double value)
        {
            // Contrast is limited to 0 to 200 with no decimals, so the cast is exact. The same
            // holds for MinContrast below.
            shapeMatchTool.Contrast = (int)cContrast.Value;
        }
        private void cMinContrast_ValueChanged(double value)
        {
            shapeMatchTool.MinContrast = (int)cMinContrast.Value;
        }
        /// <summary>
        /// CheckedChanged also fires on uncheck, so both handlers run whenever the selection moves.
        /// Neither tests Checked.
        /// </summary>
        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            shapeMatchTool.matchMode = MatchMode.NccModel;
        }
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            shapeMatchTool.matchMode = MatchMode.ShapeModel;
        }
        private void button6_Click(object sender, EventArgs e)
        {
            // 确定 and 取消 both only close the form. Because every edit has already gone into the
            // tool, closing with 取消 undoes nothing.
            Close();
        }
        private void button7_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void pictureBox9_Click(object sender, EventArgs e)
        {
        }
        private void ckb_autoContrast_CheckedChanged(object sender, EventArgs e)
        {
            // Only the flag is stored. The numeric contrast value in the tool is left as it was.
            shapeMatchTool.AutoContrast = ckb_autoContrast.Checked;
        }

        private void ckb_autoMinContrast_CheckedChanged(object sender, EventArgs e)
        {
            // This handler stores only the minimum-contrast flag. MinContrast keeps its last
            // value.
            shapeMatchTool.AutoMincontrast = ckb_autoMinContrast.Checked;
        }

        private void UI_AShapeModel_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runtool is cleared on every close path, whichever button closed the form.
            shapeMatchTool.Runtool = false;
        }

        /// <summary>
        /// Nothing in InitializeComponent assigns this container, so it stays null and Dispose
        /// passes straight through to the base class.
        /// </summary>
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // The container is disposed only when disposing is true, meaning Dispose was called
            // rather than the finalizer running.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The left column holds a tab control with three pages: basic settings,
        /// matching parameters and a results grid. The right column holds the main image window,
        /// and the bottom strip holds the timing labels and the 执行, 确定 and 取消 buttons. Every event
        /// handler used by this form is attached here. The form is locked at 703 by 482 pixels.
        /// </summary>
        private void InitializeComponent()
        {
            panel2 = new Panel();
            tableLayoutPanel1 = new TableLayoutPanel();
            tableLayoutPanel2 = new TableLayoutPanel();
            panel3 = new Panel();
            tabControl1 = new TabControl();
            tabPage1 = new TabPage();
            cbx_searchRegionType = new CComboBox();
            label5 = new Label();
            panel8 = new Panel();
            label3 = new Label();
            panel7 = new Panel();
            label2 = new Label();
            linkControls1 = new LinkControls();
            panel6 = new Panel();
            label1 = new Label();
            groupBox1 = new GroupBox();
            radioButton2 = new RadioButton();
            radioButton1 = new RadioButton();
            tabPage2 = new TabPage();
            CreatePanel = new Panel();
            ckb_autoMinContrast = new CheckBox();
            ckb_autoContrast = new CheckBox();
            cContrast = new CNumericUpDown();
            cOptimization = new CComboBox();
            cMetric = new CComboBox();
            cMinContrast = new CNumericUpDown();
            nScaleMaxNum = new CNumericUpDown();
            nAngleExtent = new CNumericUpDown();
            nScaleMinNum = new CNumericUpDown();
            nAngleStart = new CNumericUpDown();
            label30 = new Label();
            label31 = new Label();
            label29 = new Label();
            label28 = new Label();
            label27 = new Label();
            label26 = new Label();
            fNumOver = new CNumericUpDown();
            fNumPix = new CComboBox();
            label17 = new Label();
            label18 = new Label();
            label13 = new Label();
            ModelPanel = new Panel();
            button9 = new Button();
            button10 = new Button();
            label16 = new Label();
            hwc_template = new HWindow_Final();
            button8 = new Button();
            label19 = new Label();
            fNumGreed = new CNumericUpDown();
            nud_minScore = new CNumericUpDown();
            nud_matchNum = new CNumericUpDown();
            label14 = new Label();
            label15 = new Label();
            panel13 = new Panel();
            label12 = new Label();
            button4 = new Button();
            button3 = new Button();
            panel10 = new Panel();
            panel11 = new Panel();
            panel12 = new Panel();
            label11 = new Label();
            label10 = new Label();
            label9 = new Label();
            cNumLevel = new CComboBox();
            tabPage3 = new TabPage();
            dgv_matchResult = new DataGridView();
            Column7 = new DataGridViewTextBoxColumn();
            Column8 = new DataGridViewTextBoxColumn();
            Column9 = new DataGridViewTextBoxColumn();
            Column10 = new DataGridViewTextBoxColumn();
            Column12 = new DataGridViewTextBoxColumn();
            panel4 = new Panel();
            hWindow_Final1 = new HWindow_Final();
            panel5 = new Panel();
            panel15 = new Panel();
            panel16 = new Panel();
            button7 = new Button();
            button6 = new Button();
            button5 = new Button();
            label25 = new Label();
            label24 = new Label();
            label23 = new Label();
            label22 = new Label();
            label21 = new Label();
            label20 = new Label();
            ((ISupportInitialize)pictureBox1).BeginInit();
            panel2.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            panel3.SuspendLayout();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            panel8.SuspendLayout();
            panel7.SuspendLayout();
            panel6.SuspendLayout();
            groupBox1.SuspendLayout();
            tabPage2.SuspendLayout();
            CreatePanel.SuspendLayout();
            ModelPanel.SuspendLayout();
            panel13.SuspendLayout();
            panel10.SuspendLayout();
            panel11.SuspendLayout();
            panel12.SuspendLayout();
            tabPage3.SuspendLayout();
            ((ISupportInitialize)dgv_matchResult).BeginInit();
            panel4.SuspendLayout();
            panel5.SuspendLayout();
            panel15.SuspendLayout();
            SuspendLayout();
            // 
            // lbl_title
            // 
            lbl_title.Size = new Size(56, 17);
            lbl_title.Text = "模板匹配";
            // 
            // panel2
            // 
            panel2.BackColor = Color.White;
            panel2.Controls.Add(tableLayoutPanel1);
            panel2.Location = new Point(2, 26);
            panel2.Name = "panel2";
            panel2.Size = new Size(698, 453);
            panel2.TabIndex = 4;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 0);
            tableLayoutPanel1.Controls.Add(panel5, 0, 1);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 88.30022F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 11.69978F));
            tableLayoutPanel1.Size = new Size(698, 453);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 2;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35.54913F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 64.45087F));
            tableLayoutPanel2.Controls.Add(panel3, 0, 0);
            tableLayoutPanel2.Controls.Add(panel4, 1, 0);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Location = new Point(3, 3);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel2.Size = new Size(692, 393);
            tableLayoutPanel2.TabIndex = 0;
            // 
            // panel3
            // 
            panel3.Controls.Add(tabControl1);
            panel3.Dock = DockStyle.Fill;
            panel3.Location = new Point(3, 3);
            panel3.Name = "panel3";
            panel3.Size = new Size(239, 387);
            panel3.TabIndex = 0;
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Controls.Add(tabPage3);
            tabControl1.Dock = DockStyle.Fill;
            tabControl1.Location = new Point(0, 0);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(239, 387);
            tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(cbx_searchRegionType);
            tabPage1.Controls.Add(label5);
            tabPage1.Controls.Add(panel8);
            tabPage1.Controls.Add(panel7);
            tabPage1.Controls.Add(linkControls1);
            tabPage1.Controls.Add(panel6);
            tabPage1.Controls.Add(groupBox1);
            tabPage1.Location = new Point(4, 22);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new Padding(3);
            tabPage1.Size = new Size(231, 361);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "基本参数";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // cbx_searchRegionType
            // 
            cbx_searchRegionType.BackColor = Color.White;
            cbx_searchRegionType.CanEdit = false;
            cbx_searchRegionType.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            cbx_searchRegionType.Items = new string[] { "整幅图像", "矩形", "仿射矩形", "圆", "多点" };
            cbx_searchRegionType.Location = new Point(74, 177);
            cbx_searchRegionType.Margin = new Padding(3, 4, 3, 4);
            cbx_searchRegionType.Name = "cbx_searchRegionType";
            cbx_searchRegionType.SelectedIndex = 0;
            cbx_searchRegionType.Size = new Size(148, 26);
            cbx_searchRegionType.TabIndex = 122;
            cbx_searchRegionType.TextStr = "整幅图像";
            cbx_searchRegionType.SelectedIndexChanged += new DSelectedIndexChanged(cbx_searchRegionType_SelectedIndexChanged);
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            label5.Location = new Point(10, 181);
            label5.Name = "label5";
            label5.Size = new Size(68, 17);
            label5.TabIndex = 121;
            label5.Text = "搜索区域：";
            // 
            // panel8
            // 
            panel8.BackColor = Color.FromArgb(26, 106, 175);
            panel8.Controls.Add(label3);
            panel8.Location = new Point(3, 141);
            panel8.Name = "panel8";
            panel8.Size = new Size(226, 24);
            panel8.TabIndex = 3;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.ForeColor = Color.White;
            label3.Location = new Point(10, 6);
            label3.Name = "label3";
            label3.Size = new Size(77, 12);
            label3.TabIndex = 0;
            label3.Text = "搜索区域信息";
            // 
            // panel7
            // 
            panel7.BackColor = Color.FromArgb(26, 106, 175);
            panel7.Controls.Add(label2);
            panel7.Location = new Point(3, 71);
            panel7.Name = "panel7";
            panel7.Size = new Size(226, 24);
            panel7.TabIndex = 2;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.ForeColor = Color.White;
            label2.Location = new Point(10, 6);
            label2.Name = "label2";
            label2.Size = new Size(53, 12);
            label2.TabIndex = 0;
            label2.Text = "匹配模式";
            // 
            // linkControls1
            // 
            linkControls1.BackColor = Color.White;
            linkControls1.ControlType = EControlType.ComboBox;
            linkControls1.DataType = DataType.HImage;
            linkControls1.DefaultText = null;
            linkControls1.Location = new Point(6, 32);
            linkControls1.Name = "linkControls1";
            linkControls1.Size = new Size(219, 31);
            linkControls1.TabIndex = 1;
            linkControls1.LinkChanged += new EventHandler(linkControls1_LinkChanged);
            // 
            // panel6
            // 
            panel6.BackColor = Color.FromArgb(26, 106, 175);
            panel6.Controls.Add(label1);
            panel6.Dock = DockStyle.Top;
            panel6.Location = new Point(3, 3);
            panel6.Name = "panel6";
            panel6.Size = new Size(225, 24);
            panel6.TabIndex = 0;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.ForeColor = Color.White;
            label1.Location = new Point(10, 6);
            label1.Name = "label1";
            label1.Size = new Size(53, 12);
            label1.TabIndex = 0;
            label1.Text = "图像来源";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(radioButton2);
            groupBox1.Controls.Add(radioButton1);
            groupBox1.Location = new Point(6, 97);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(214, 35);
            groupBox1.TabIndex = 1;
            groupBox1.TabStop = false;
            // 
            // radioButton2
            // 
            radioButton2.AutoSize = true;
            radioButton2.Location = new Point(120, 12);
            radioButton2.Name = "radioButton2";
            radioButton2.Size = new Size(71, 16);
            radioButton2.TabIndex = 6;
            radioButton2.Text = "灰度匹配";
            radioButton2.UseVisualStyleBackColor = true;
            radioButton2.CheckedChanged += new EventHandler(radioButton2_CheckedChanged);
            // 
            // radioButton1
            // 
            radioButton1.AutoSize = true;
            radioButton1.Checked = true;
            radioButton1.Location = new Point(23, 12);
            radioButton1.Name = "radioButton1";
            radioButton1.Size = new Size(71, 16);
            radioButton1.TabIndex = 5;
            radioButton1.TabStop = true;
            radioButton1.Text = "形状匹配";
            radioButton1.UseVisualStyleBackColor = true;
            radioButton1.CheckedChanged += new EventHandler(radioButton1_CheckedChanged);
            // 
            // tabPage2
            // 
            tabPage2.Controls.Add(CreatePanel);
            tabPage2.Controls.Add(fNumOver);
            tabPage2.Controls.Add(fNumPix);
            tabPage2.Controls.Add(label17);
            tabPage2.Controls.Add(label18);
            tabPage2.Controls.Add(label13);
            tabPage2.Controls.Add(ModelPanel);
            tabPage2.Controls.Add(hwc_template);
            tabPage2.Controls.Add(button8);
            tabPage2.Controls.Add(label19);
            tabPage2.Controls.Add(fNumGreed);
            tabPage2.Controls.Add(nud_minScore);
            tabPage2.Controls.Add(nud_matchNum);
            tabPage2.Controls.Add(label14);
            tabPage2.Controls.Add(label15);
            tabPage2.Controls.Add(panel13);
            tabPage2.Controls.Add(button4);
            tabPage2.Controls.Add(button3);
            tabPage2.Controls.Add(panel10);
            tabPage2.Controls.Add(cNumLevel);
            tabPage2.Location = new Point(4, 22);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new Padding(3);
            tabPage2.Size = new Size(231, 361);
            tabPage2.TabIndex = 1;
            tabPage2.Text = "参数设置";
            tabPage2.UseVisualStyleBackColor = true;
            // 
            // CreatePanel
            // 
            CreatePanel.Controls.Add(ckb_autoMinContrast);
            CreatePanel.Controls.Add(ckb_autoContrast);
            CreatePanel.Controls.Add(cContrast);
            CreatePanel.Controls.Add(cOptimization);
            CreatePanel.Controls.Add(cMetric);
            CreatePanel.Controls.Add(cMinContrast);
            CreatePanel.Controls.Add(nScaleMaxNum);
            CreatePanel.Controls.Add(nAngleExtent);
            CreatePanel.Controls.Add(nScaleMinNum);
            CreatePanel.Controls.Add(nAngleStart);
            CreatePanel.Controls.Add(label30);
            CreatePanel.Controls.Add(label31);
            CreatePanel.Controls.Add(label29);
            CreatePanel.Controls.Add(label28);
            CreatePanel.Controls.Add(label27);
            CreatePanel.Controls.Add(label26);
            CreatePanel.Location = new Point(6, 180);
            CreatePanel.Name = "CreatePanel";
            CreatePanel.Size = new Size(222, 178);
            CreatePanel.TabIndex = 221;
            // 
            // ckb_autoMinContrast
            // 
            ckb_autoMinContrast.AutoSize = true;
            ckb_autoMinContrast.Checked = true;
            ckb_autoMinContrast.CheckState = CheckState.Checked;
            ckb_autoMinContrast.Cursor = Cursors.Hand;
            ckb_autoMinContrast.Location = new Point(173, 41);
            ckb_autoMinContrast.Margin = new Padding(2);
            ckb_autoMinContrast.Name = "ckb_autoMinContrast";
            ckb_autoMinContrast.Size = new Size(48, 16);
            ckb_autoMinContrast.TabIndex = 212;
            ckb_autoMinContrast.Text = "自动";
            ckb_autoMinContrast.UseVisualStyleBackColor = true;
            ckb_autoMinContrast.CheckedChanged += new EventHandler(ckb_autoMinContrast_CheckedChanged);
            // 
            // ckb_autoContrast
            // 
            ckb_autoContrast.AutoSize = true;
            ckb_autoContrast.Checked = true;
            ckb_autoContrast.CheckState = CheckState.Checked;
            ckb_autoContrast.Cursor = Cursors.Hand;
            ckb_autoContrast.Location = new Point(173, 11);
            ckb_autoContrast.Margin = new Padding(2);
            ckb_autoContrast.Name = "ckb_autoContrast";
            ckb_autoContrast.Size = new Size(48, 16);
            ckb_autoContrast.TabIndex = 210;
            ckb_autoContrast.Text = "自动";
            ckb_autoContrast.UseVisualStyleBackColor = true;
            ckb_autoContrast.CheckedChanged += new EventHandler(ckb_autoContrast_CheckedChanged);
            // 
            // cContrast
            // 
            cContrast.BackColor = Color.White;
            cContrast.DecimalPlaces = 0;
            cContrast.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            cContrast.Increment = 1M;
            cContrast.Location = new Point(67, 1);
            cContrast.Margin = new Padding(3, 4, 3, 4);
            cContrast.MaximumSize = new Size(300, 28);
            cContrast.MaxValue = 200M;
            cContrast.MinimumSize = new Size(50, 28);
            cContrast.MinValue = 0M;
            cContrast.Name = "cContrast";
            cContrast.Size = new Size(104, 28);
            cContrast.TabIndex = 185;
            cContrast.Value = 0D;
            cContrast.ValueChanged += new DValueChanged(cContrast_ValueChanged);
            // 
            // cOptimization
            // 
            cOptimization.BackColor = Color.White;
            cOptimization.CanEdit = false;
            cOptimization.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            cOptimization.Items = new string[] { "auto", "none", "point_reduction_low", "point_reduction_medium", "point_reduction_high" };
            cOptimization.Location = new Point(67, 88);
            cOptimization.Margin = new Padding(3, 4, 3, 4);
            cOptimization.Name = "cOptimization";
            cOptimization.SelectedIndex = 0;
            cOptimization.Size = new Size(144, 26);
            cOptimization.TabIndex = 188;
            cOptimization.TextStr = "auto";
            cOptimization.SelectedIndexChanged += new DSelectedIndexChanged(cOptimization_SelectedIndexChanged);
            // 
            // cMetric
            // 
            cMetric.BackColor = Color.White;
            cMetric.CanEdit = false;
            cMetric.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            cMetric.Items = new string[] { "使用极性", "忽略全局极性", "忽略局部极性", "忽略颜色极性" };
            cMetric.Location = new Point(67, 58);
            cMetric.Margin = new Padding(3, 4, 3, 4);
            cMetric.Name = "cMetric";
            cMetric.SelectedIndex = 0;
            cMetric.Size = new Size(144, 26);
            cMetric.TabIndex = 187;
            cMetric.TextStr = "使用极性";
            cMetric.SelectedIndexChanged += new DSelectedIndexChanged(cMetric_SelectedIndexChanged);
            // 
            // cMinContrast
            // 
            cMinContrast.BackColor = Color.White;
            cMinContrast.DecimalPlaces = 0;
            cMinContrast.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            cMinContrast.Increment = 1M;
            cMinContrast.Location = new Point(67, 30);
            cMinContrast.Margin = new Padding(3, 4, 3, 4);
            cMinContrast.MaximumSize = new Size(300, 28);
            cMinContrast.MaxValue = 200M;
            cMinContrast.MinimumSize = new Size(50, 28);
            cMinContrast.MinValue = 0M;
            cMinContrast.Name = "cMinContrast";
            cMinContrast.Size = new Size(104, 28);
            cMinContrast.TabIndex = 186;
            cMinContrast.Value = 0D;
            cMinContrast.ValueChanged += new DValueChanged(cMinContrast_ValueChanged);
            // 
            // nScaleMaxNum
            // 
            nScaleMaxNum.BackColor = Color.White;
            nScaleMaxNum.DecimalPlaces = 1;
            nScaleMaxNum.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            nScaleMaxNum.Increment = 0.1M;
            nScaleMaxNum.Location = new Point(139, 143);
            nScaleMaxNum.Margin = new Padding(3, 4, 3, 4);
            nScaleMaxNum.MaximumSize = new Size(300, 28);
            nScaleMaxNum.MaxValue = 100M;
            nScaleMaxNum.MinimumSize = new Size(50, 28);
            nScaleMaxNum.MinValue = 0.1M;
            nScaleMaxNum.Name = "nScaleMaxNum";
            nScaleMaxNum.Size = new Size(80, 28);
            nScaleMaxNum.TabIndex = 184;
            nScaleMaxNum.Value = 0.1D;
            nScaleMaxNum.ValueChanged += new DValueChanged(nScaleMaxNum_ValueChanged);
            // 
            // nAngleExtent
            // 
            nAngleExtent.BackColor = Color.White;
            nAngleExtent.DecimalPlaces = 0;
            nAngleExtent.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            nAngleExtent.Increment = 10M;
            nAngleExtent.Location = new Point(139, 114);
            nAngleExtent.Margin = new Padding(3, 4, 3, 4);
            nAngleExtent.MaximumSize = new Size(300, 28);
            nAngleExtent.MaxValue = 180M;
            nAngleExtent.MinimumSize = new Size(50, 28);
            nAngleExtent.MinValue = 0M;
            nAngleExtent.Name = "nAngleExtent";
            nAngleExtent.Size = new Size(80, 28);
            nAngleExtent.TabIndex = 182;
            nAngleExtent.Value = 0D;
            nAngleExtent.ValueChanged += new DValueChanged(nAngleExtent_ValueChanged);
            // 
            // nScaleMinNum
            // 
            nScaleMinNum.BackColor = Color.White;
            nScaleMinNum.DecimalPlaces = 1;
            nScaleMinNum.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            nScaleMinNum.Increment = 0.1M;
            nScaleMinNum.Location = new Point(53, 143);
            nScaleMinNum.Margin = new Padding(3, 4, 3, 4);
            nScaleMinNum.MaximumSize = new Size(300, 28);
            nScaleMinNum.MaxValue = 100M;
            nScaleMinNum.MinimumSize = new Size(50, 28);
            nScaleMinNum.MinValue = 0.1M;
            nScaleMinNum.Name = "nScaleMinNum";
            nScaleMinNum.Size = new Size(80, 28);
            nScaleMinNum.TabIndex = 183;
            nScaleMinNum.Value = 0.1D;
            nScaleMinNum.ValueChanged += new DValueChanged(nScaleMinNum_ValueChanged);
            // 
            // nAngleStart
            // 
            nAngleStart.BackColor = Color.White;
            nAngleStart.DecimalPlaces = 0;
            nAngleStart.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            nAngleStart.Increment = 10M;
            nAngleStart.Location = new Point(53, 114);
            nAngleStart.Margin = new Padding(3, 4, 3, 4);
            nAngleStart.MaximumSize = new Size(300, 28);
            nAngleStart.MaxValue = 0M;
            nAngleStart.MinimumSize = new Size(50, 28);
            nAngleStart.MinValue = -180M;
            nAngleStart.Name = "nAngleStart";
            nAngleStart.Size = new Size(80, 28);
            nAngleStart.TabIndex = 181;
            nAngleStart.Value = 0D;
            nAngleStart.ValueChanged += new DValueChanged(nAngleStart_ValueChanged);
            // 
            // label30
            // 
            label30.AutoSize = true;
            label30.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            label30.Location = new Point(7, 147);
            label30.Name = "label30";
            label30.Size = new Size(44, 17);
            label30.TabIndex = 180;
            label30.Text = "缩放：";
            // 
            // label31
            // 
            label31.AutoSize = true;
            label31.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            label31.Location = new Point(7, 118);
            label31.Name = "label31";
            label31.Size = new Size(44, 17);
            label31.TabIndex = 179;
            label31.Text = "角度：";
            // 
            // label29
            // 
            label29.AutoSize = true;
            label29.Location = new Point(8, 90);
            label29.Name = "label29";
            label29.Size = new Size(65, 12);
            label29.TabIndex = 3;
            label29.Text = "优化算法：";
            // 
            // label28
            // 
            label28.AutoSize = true;
            label28.Location = new Point(8, 61);
            label28.Name = "label28";
            label28.Size = new Size(41, 12);
            label28.TabIndex = 2;
            label28.Text = "极性：";
            // 
            // label27
            // 
            label27.AutoSize = true;
            label27.Location = new Point(8, 34);
            label27.Name = "label27";
            label27.Size = new Size(41, 12);
            label27.TabIndex = 1;
            label27.Text = "阈值：";
            // 
            // label26
            // 
            label26.AutoSize = true;
            label26.Location = new Point(8, 7);
            label26.Name = "label26";
            label26.Size = new Size(53, 12);
            label26.TabIndex = 0;
            label26.Text = "对比度：";
            // 
            // fNumOver
            // 
            fNumOver.BackColor = Color.White;
            fNumOver.DecimalPlaces = 2;
            fNumOver.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            fNumOver.Increment = 0.1M;
            fNumOver.Location = new Point(92, 212);
            fNumOver.Margin = new Padding(3, 4, 3, 4);
            fNumOver.MaximumSize = new Size(300, 26);
            fNumOver.MaxValue = 1M;
            fNumOver.MinimumSize = new Size(50, 26);
            fNumOver.MinValue = 0.1M;
            fNumOver.Name = "fNumOver";
            fNumOver.Size = new Size(122, 26);
            fNumOver.TabIndex = 219;
            fNumOver.Value = 0.1D;
            fNumOver.ValueChanged += new DValueChanged(fNumOver_ValueChanged);
            // 
            // fNumPix
            // 
            fNumPix.BackColor = Color.White;
            fNumPix.CanEdit = false;
            fNumPix.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            fNumPix.Items = new string[] { "'least_squares'", "'least_squares_high'", "'least_squares_very_high'" };
            fNumPix.Location = new Point(92, 246);
            fNumPix.Margin = new Padding(3, 4, 3, 4);
            fNumPix.Name = "fNumPix";
            fNumPix.SelectedIndex = 0;
            fNumPix.Size = new Size(122, 26);
            fNumPix.TabIndex = 218;
            fNumPix.TextStr = "'least_squares'";
            fNumPix.SelectedIndexChanged += new DSelectedIndexChanged(fNumPix_SelectedIndexChanged);
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            label17.Location = new Point(6, 247);
            label17.Name = "label17";
            label17.Size = new Size(68, 17);
            label17.TabIndex = 217;
            label17.Text = "精度要求：";
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            label18.Location = new Point(6, 187);
            label18.Name = "label18";
            label18.Size = new Size(80, 17);
            label18.TabIndex = 216;
            label18.Text = "金字塔层数：";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            label13.Location = new Point(6, 219);
            label13.Name = "label13";
            label13.Size = new Size(68, 17);
            label13.TabIndex = 214;
            label13.Text = "最大重叠：";
            // 
            // ModelPanel
            // 
            ModelPanel.Controls.Add(button9);
            ModelPanel.Controls.Add(button10);
            ModelPanel.Controls.Add(label16);
            ModelPanel.Location = new Point(2, 27);
            ModelPanel.Name = "ModelPanel";
            ModelPanel.Size = new Size(226, 125);
            ModelPanel.TabIndex = 213;
            ModelPanel.Visible = false;
            // 
            // button9
            // 
            button9.FlatStyle = FlatStyle.Flat;
            button9.Location = new Point(121, 47);
            button9.Name = "button9";
            button9.Size = new Size(78, 34);
            button9.TabIndex = 8;
            button9.Text = "取消";
            button9.UseVisualStyleBackColor = true;
            button9.Click += new EventHandler(button9_Click);
            // 
            // button10
            // 
            button10.FlatStyle = FlatStyle.Flat;
            button10.Location = new Point(28, 47);
            button10.Name = "button10";
            button10.Size = new Size(78, 34);
            button10.TabIndex = 7;
            button10.Text = "学习";
            button10.UseVisualStyleBackColor = true;
            button10.Click += new EventHandler(button10_Click);
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Location = new Point(32, 19);
            label16.Name = "label16";
            label16.Size = new Size(161, 12);
            label16.TabIndex = 0;
            label16.Text = "请点击学习后完成模板创建：";
            // 
            // hwc_template
            // 
            hwc_template.BackColor = Color.Transparent;
            hwc_template.BorderStyle = BorderStyle.FixedSingle;
            hwc_template.ControlVision = IsVision.Hide;
            hwc_template.DefaultText = "";
            hwc_template.DrawModel = false;
            hwc_template.EditModel = true;
            hwc_template.h_Image = null;
            hwc_template.Image = null;
            hwc_template.Location = new Point(6, 34);
            hwc_template.Name = "hwc_template";
            hwc_template.Size = new Size(147, 118);
            hwc_template.TabIndex = 212;
            hwc_template.TextStr = "";
            // 
            // button8
            // 
            button8.FlatStyle = FlatStyle.Flat;
            button8.Location = new Point(158, 113);
            button8.Name = "button8";
            button8.Size = new Size(66, 29);
            button8.TabIndex = 211;
            button8.Text = "复位";
            button8.UseVisualStyleBackColor = true;
            button8.Click += new EventHandler(button8_Click);
            // 
            // label19
            // 
            label19.AutoSize = true;
            label19.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            label19.Location = new Point(6, 336);
            label19.Name = "label19";
            label19.Size = new Size(56, 17);
            label19.TabIndex = 176;
            label19.Text = "贪婪度：";
            // 
            // fNumGreed
            // 
            fNumGreed.BackColor = Color.White;
            fNumGreed.DecimalPlaces = 2;
            fNumGreed.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            fNumGreed.Increment = 0.1M;
            fNumGreed.Location = new Point(92, 332);
            fNumGreed.Margin = new Padding(3, 4, 3, 4);
            fNumGreed.MaximumSize = new Size(300, 26);
            fNumGreed.MaxValue = 1M;
            fNumGreed.MinimumSize = new Size(50, 26);
            fNumGreed.MinValue = 0.1M;
            fNumGreed.Name = "fNumGreed";
            fNumGreed.Size = new Size(122, 26);
            fNumGreed.TabIndex = 175;
            fNumGreed.Value = 0.1D;
            fNumGreed.ValueChanged += new DValueChanged(cNumericUpDown1_ValueChanged);
            // 
            // nud_minScore
            // 
            nud_minScore.BackColor = Color.White;
            nud_minScore.DecimalPlaces = 2;
            nud_minScore.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            nud_minScore.Increment = 0.1M;
            nud_minScore.Location = new Point(92, 275);
            nud_minScore.Margin = new Padding(3, 4, 3, 4);
            nud_minScore.MaximumSize = new Size(300, 26);
            nud_minScore.MaxValue = 1M;
            nud_minScore.MinimumSize = new Size(50, 26);
            nud_minScore.MinValue = 0.1M;
            nud_minScore.Name = "nud_minScore";
            nud_minScore.Size = new Size(122, 26);
            nud_minScore.TabIndex = 166;
            nud_minScore.Value = 0.1D;
            nud_minScore.ValueChanged += new DValueChanged(nud_minScore_ValueChanged);
            // 
            // nud_matchNum
            // 
            nud_matchNum.BackColor = Color.White;
            nud_matchNum.DecimalPlaces = 0;
            nud_matchNum.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            nud_matchNum.Increment = 1M;
            nud_matchNum.Location = new Point(92, 304);
            nud_matchNum.Margin = new Padding(3, 4, 3, 4);
            nud_matchNum.MaximumSize = new Size(300, 28);
            nud_matchNum.MaxValue = 10000M;
            nud_matchNum.MinimumSize = new Size(50, 28);
            nud_matchNum.MinValue = 1M;
            nud_matchNum.Name = "nud_matchNum";
            nud_matchNum.Size = new Size(122, 28);
            nud_matchNum.TabIndex = 167;
            nud_matchNum.Value = 1D;
            nud_matchNum.ValueChanged += new DValueChanged(nud_matchNum_ValueChanged);
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            label14.Location = new Point(6, 276);
            label14.Name = "label14";
            label14.Size = new Size(44, 17);
            label14.TabIndex = 162;
            label14.Text = "分数：";
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            label15.Location = new Point(6, 307);
            label15.Name = "label15";
            label15.Size = new Size(44, 17);
            label15.TabIndex = 163;
            label15.Text = "个数：";
            // 
            // panel13
            // 
            panel13.BackColor = Color.FromArgb(26, 106, 175);
            panel13.Controls.Add(label12);
            panel13.Location = new Point(0, 155);
            panel13.Name = "panel13";
            panel13.Size = new Size(226, 24);
            panel13.TabIndex = 5;
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.ForeColor = Color.White;
            label12.Location = new Point(10, 6);
            label12.Name = "label12";
            label12.Size = new Size(77, 12);
            label12.TabIndex = 0;
            label12.Text = "模板查找参数";
            // 
            // button4
            // 
            button4.FlatStyle = FlatStyle.Flat;
            button4.Location = new Point(158, 78);
            button4.Name = "button4";
            button4.Size = new Size(66, 29);
            button4.TabIndex = 4;
            button4.Text = "编辑";
            button4.UseVisualStyleBackColor = true;
            button4.Click += new EventHandler(button4_Click);
            // 
            // button3
            // 
            button3.FlatStyle = FlatStyle.Flat;
            button3.Location = new Point(158, 43);
            button3.Name = "button3";
            button3.Size = new Size(66, 29);
            button3.TabIndex = 3;
            button3.Text = "学习";
            button3.UseVisualStyleBackColor = true;
            button3.Click += new EventHandler(button3_Click);
            // 
            // panel10
            // 
            panel10.BackColor = Color.FromArgb(26, 106, 175);
            panel10.Controls.Add(panel11);
            panel10.Controls.Add(label9);
            panel10.Dock = DockStyle.Top;
            panel10.Location = new Point(3, 3);
            panel10.Name = "panel10";
            panel10.Size = new Size(225, 24);
            panel10.TabIndex = 1;
            // 
            // panel11
            // 
            panel11.BackColor = Color.FromArgb(26, 106, 175);
            panel11.Controls.Add(panel12);
            panel11.Controls.Add(label10);
            panel11.Dock = DockStyle.Top;
            panel11.Location = new Point(0, 0);
            panel11.Name = "panel11";
            panel11.Size = new Size(225, 24);
            panel11.TabIndex = 2;
            // 
            // panel12
            // 
            panel12.BackColor = Color.FromArgb(26, 106, 175);
            panel12.Controls.Add(label11);
            panel12.Dock = DockStyle.Top;
            panel12.Location = new Point(0, 0);
            panel12.Name = "panel12";
            panel12.Size = new Size(225, 24);
            panel12.TabIndex = 2;
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.ForeColor = Color.White;
            label11.Location = new Point(10, 6);
            label11.Name = "label11";
            label11.Size = new Size(53, 12);
            label11.TabIndex = 0;
            label11.Text = "模板设置";
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.ForeColor = Color.White;
            label10.Location = new Point(10, 6);
            label10.Name = "label10";
            label10.Size = new Size(53, 12);
            label10.TabIndex = 0;
            label10.Text = "模板设置";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.ForeColor = Color.White;
            label9.Location = new Point(10, 6);
            label9.Name = "label9";
            label9.Size = new Size(53, 12);
            label9.TabIndex = 0;
            label9.Text = "模板设置";
            // 
            // cNumLevel
            // 
            cNumLevel.BackColor = Color.White;
            cNumLevel.CanEdit = false;
            cNumLevel.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            cNumLevel.Items = new string[] { "0", "1", "4", "8", "10", "自定义" };
            cNumLevel.Location = new Point(93, 186);
            cNumLevel.Margin = new Padding(3, 4, 3, 4);
            cNumLevel.Name = "cNumLevel";
            cNumLevel.SelectedIndex = 2;
            cNumLevel.Size = new Size(122, 26);
            cNumLevel.TabIndex = 222;
            cNumLevel.TextStr = "4";
            cNumLevel.SelectedIndexChanged += new DSelectedIndexChanged(cNumLevel_SelectedIndexChanged);
            // 
            // tabPage3
            // 
            tabPage3.Controls.Add(dgv_matchResult);
            tabPage3.Location = new Point(4, 22);
            tabPage3.Name = "tabPage3";
            tabPage3.Size = new Size(231, 361);
            tabPage3.TabIndex = 2;
            tabPage3.Text = "数据结果";
            tabPage3.UseVisualStyleBackColor = true;
            // 
            // dgv_matchResult
            // 
            dgv_matchResult.AllowDrop = true;
            dgv_matchResult.AllowUserToAddRows = false;
            dgv_matchResult.AllowUserToDeleteRows = false;
            dgv_matchResult.AllowUserToResizeRows = false;
            dgv_matchResult.BackgroundColor = Color.White;
            dgv_matchResult.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgv_matchResult.Columns.AddRange(new DataGridViewColumn[] { Column7, Column8, Column9, Column10, Column12 });
            dgv_matchResult.Dock = DockStyle.Fill;
            dgv_matchResult.Location = new Point(0, 0);
            dgv_matchResult.Margin = new Padding(3, 4, 3, 4);
            dgv_matchResult.Name = "dgv_matchResult";
            dgv_matchResult.ReadOnly = true;
            dgv_matchResult.RowHeadersVisible = false;
            dgv_matchResult.RowTemplate.Height = 23;
            dgv_matchResult.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv_matchResult.Size = new Size(231, 361);
            dgv_matchResult.TabIndex = 13;
            dgv_matchResult.CellClick += new DataGridViewCellEventHandler(dgv_matchResult_CellClick);
            // 
            // Column7
            // 
            Column7.HeaderText = "编号";
            Column7.Name = "Column7";
            Column7.ReadOnly = true;
            Column7.Width = 55;
            // 
            // Column8
            // 
            Column8.HeaderText = "分数";
            Column8.Name = "Column8";
            Column8.ReadOnly = true;
            Column8.Width = 60;
            // 
            // Column9
            // 
            Column9.HeaderText = "行";
            Column9.Name = "Column9";
            Column9.ReadOnly = true;
            Column9.Width = 70;
            // 
            // Column10
            // 
            Column10.HeaderText = "列";
            Column10.Name = "Column10";
            Column10.ReadOnly = true;
            Column10.Width = 70;
            // 
            // Column12
            // 
            Column12.HeaderText = "角度(°)";
            Column12.Name = "Column12";
            Column12.ReadOnly = true;
            Column12.Width = 80;
            // 
            // panel4
            // 
            panel4.Controls.Add(hWindow_Final1);
            panel4.Dock = DockStyle.Fill;
            panel4.Location = new Point(248, 3);
            panel4.Name = "panel4";
            panel4.Size = new Size(441, 387);
            panel4.TabIndex = 1;
            // 
            // hWindow_Final1
            // 
            hWindow_Final1.BackColor = Color.Transparent;
            hWindow_Final1.BorderStyle = BorderStyle.FixedSingle;
            hWindow_Final1.ControlVision = IsVision.Hide;
            hWindow_Final1.DefaultText = "";
            hWindow_Final1.Dock = DockStyle.Fill;
            hWindow_Final1.DrawModel = false;
            hWindow_Final1.EditModel = true;
            hWindow_Final1.h_Image = null;
            hWindow_Final1.Image = null;
            hWindow_Final1.Location = new Point(0, 0);
            hWindow_Final1.Name = "hWindow_Final1";
            hWindow_Final1.Size = new Size(441, 387);
            hWindow_Final1.TabIndex = 0;
            hWindow_Final1.TextStr = "";
            // 
            // panel5
            // 
            panel5.Controls.Add(panel15);
            panel5.Controls.Add(label21);
            panel5.Controls.Add(label20);
            panel5.Dock = DockStyle.Fill;
            panel5.Location = new Point(3, 402);
            panel5.Name = "panel5";
            panel5.Size = new Size(692, 48);
            panel5.TabIndex = 1;
            panel5.Paint += new PaintEventHandler(panel5_Paint);
            // 
            // panel15
            // 
            panel15.Controls.Add(panel16);
            panel15.Controls.Add(button7);
            panel15.Controls.Add(button6);
            panel15.Controls.Add(button5);
            panel15.Controls.Add(label25);
            panel15.Controls.Add(label24);
            panel15.Controls.Add(label23);
            panel15.Controls.Add(label22);
            panel15.Dock = DockStyle.Fill;
            panel15.Location = new Point(0, 0);
            panel15.Name = "panel15";
            panel15.Size = new Size(692, 48);
            panel15.TabIndex = 2;
            // 
            // panel16
            // 
            panel16.BackColor = Color.FromArgb(26, 106, 175);
            panel16.Location = new Point(7, 3);
            panel16.Name = "panel16";
            panel16.Size = new Size(682, 1);
            panel16.TabIndex = 7;
            // 
            // button7
            // 
            button7.FlatStyle = FlatStyle.Flat;
            button7.Location = new Point(604, 10);
            button7.Name = "button7";
            button7.Size = new Size(78, 34);
            button7.TabIndex = 6;
            button7.Text = "取消";
            button7.UseVisualStyleBackColor = true;
            button7.Click += new EventHandler(button7_Click);
            // 
            // button6
            // 
            button6.FlatStyle = FlatStyle.Flat;
            button6.Location = new Point(511, 10);
            button6.Name = "button6";
            button6.Size = new Size(78, 34);
            button6.TabIndex = 5;
            button6.Text = "确定";
            button6.UseVisualStyleBackColor = true;
            button6.Click += new EventHandler(button6_Click);
            // 
            // button5
            // 
            button5.FlatStyle = FlatStyle.Flat;
            button5.Location = new Point(418, 10);
            button5.Name = "button5";
            button5.Size = new Size(78, 34);
            button5.TabIndex = 4;
            button5.Text = "执行";
            button5.UseVisualStyleBackColor = true;
            button5.Click += new EventHandler(button5_Click);
            // 
            // label25
            // 
            label25.AutoSize = true;
            label25.Location = new Point(65, 30);
            label25.Name = "label25";
            label25.Size = new Size(29, 12);
            label25.TabIndex = 3;
            label25.Text = "成功";
            // 
            // label24
            // 
            label24.AutoSize = true;
            label24.Location = new Point(18, 30);
            label24.Name = "label24";
            label24.Size = new Size(41, 12);
            label24.TabIndex = 2;
            label24.Text = "状态：";
            // 
            // label23
            // 
            label23.AutoSize = true;
            label23.Location = new Point(68, 12);
            label23.Name = "label23";
            label23.Size = new Size(17, 12);
            label23.TabIndex = 1;
            label23.Text = "ms";
            // 
            // label22
            // 
            label22.AutoSize = true;
            label22.Location = new Point(18, 12);
            label22.Name = "label22";
            label22.Size = new Size(41, 12);
            label22.TabIndex = 0;
            label22.Text = "耗时：";
            // 
            // label21
            // 
            label21.AutoSize = true;
            label21.Location = new Point(68, 6);
            label21.Name = "label21";
            label21.Size = new Size(17, 12);
            label21.TabIndex = 1;
            label21.Text = "ms";
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Location = new Point(16, 8);
            label20.Name = "label20";
            label20.Size = new Size(41, 12);
            label20.TabIndex = 0;
            label20.Text = "耗时：";
            // 
            // UI_AShapeModel
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(26, 106, 175);
            ClientSize = new Size(703, 482);
            Controls.Add(panel2);
            MaximumSize = new Size(703, 482);
            MinimumSize = new Size(703, 482);
            Name = "UI_AShapeModel";
            Text = "UI_ShapeModel";
            FormClosed += new FormClosedEventHandler(UI_AShapeModel_FormClosed);
            Load += new EventHandler(UI_AShapeModel_Load);
            Controls.SetChildIndex(panel2, 0);
            ((ISupportInitialize)pictureBox1).EndInit();
            panel2.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            panel3.ResumeLayout(false);
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage1.PerformLayout();
            panel8.ResumeLayout(false);
            panel8.PerformLayout();
            panel7.ResumeLayout(false);
            panel7.PerformLayout();
            panel6.ResumeLayout(false);
            panel6.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            tabPage2.ResumeLayout(false);
            tabPage2.PerformLayout();
            CreatePanel.ResumeLayout(false);
            CreatePanel.PerformLayout();
            ModelPanel.ResumeLayout(false);
            ModelPanel.PerformLayout();
            panel13.ResumeLayout(false);
            panel13.PerformLayout();
            panel10.ResumeLayout(false);
            panel10.PerformLayout();
            panel11.ResumeLayout(false);
            panel11.PerformLayout();
            panel12.ResumeLayout(false);
            panel12.PerformLayout();
            tabPage3.ResumeLayout(false);
            ((ISupportInitialize)dgv_matchResult).EndInit();
            panel4.ResumeLayout(false);
            panel5.ResumeLayout(false);
            panel5.PerformLayout();
            panel15.ResumeLayout(false);
            panel15.PerformLayout();
            ResumeLayout(false);
        }

        private Panel panel2;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private Panel panel3;
        private TabControl tabControl1;
        public TabPage tabPage1;
        /// <summary>
        /// This public combo offers five region types. Its change event reaches the tool only
        /// through cbx_searchRegionType_SelectedIndexChanged.
        /// </summary>
        public CComboBox cbx_searchRegionType;
        public Label label5;
        private Panel panel8;
        private Label label3;
        private Panel panel7;
        private Label label2;
        private Panel panel6;
        private Label label1;
        private TabPage tabPage3;
        private Panel panel4;
        private Panel panel5;
        /// <summary>
        /// This internal grid shows five columns: number, score, row, column and angle in degrees.
        /// It is read-only and uses full-row selection, and clicks on it are forwarded to the tool.
        /// </summary>
        internal DataGridView dgv_matchResult;
        private DataGridViewTextBoxColumn Column7;
        private DataGridViewTextBoxColumn Column8;
        private DataGridViewTextBoxColumn Column9;
        private DataGridViewTextBoxColumn Column10;
        private DataGridViewTextBoxColumn Column12;
        private Label label21;
        private Label label20;
        private Panel panel15;
        private Button button7;
        private Button button6;
        private Button button5;
        private Label label24;
        private Label label22;
        private GroupBox groupBox1;
        private RadioButton radioButton2;
        private Panel panel16;
        public Label label25;
        /// <summary>
        /// The main image window. Load draws the search ROIs and the polygon search region here.
        /// </summary>
        public HWindow_Final hWindow_Final1;
        public TabPage tabPage2;
        public Label label19;
        public CNumericUpDown fNumGreed;
        public CNumericUpDown nud_minScore;
        public CNumericUpDown nud_matchNum;
        public Label label14;
        public Label label15;
        private Panel panel13;
        private Button button4;
        public Button button3;
        private Panel panel10;
        private Panel panel11;
        private Panel panel12;
        private Label label11;
        private Label label10;
        private Label label9;
        private Button button8;
        public Label label23;
        public RadioButton radioButton1;
        /// <summary>
        /// The small preview on the parameters page. It shows the tool's image copy with the
        /// matched model contour in orange.
        /// </summary>
        public HWindow_Final hwc_template;
        private Button button9;
        private Button button10;
        private Label label16;
        /// <summary>
        /// ModelPanel is hidden at design time. button3 shows it, and button9 or button10 hide it
        /// again.
        /// </summary>
        public Panel ModelPanel;
        public Label label18;
        public Label label13;
        public Label label17;
        public CNumericUpDown fNumOver;
        public CComboBox fNumPix;
        private Label label29;
        private Label label28;
        private Label label27;
        private Label label26;
        public CNumericUpDown nScaleMaxNum;
        public CNumericUpDown nAngleExtent;
        public CNumericUpDown nScaleMinNum;
        public CNumericUpDown nAngleStart;
        public Label label30;
        public Label label31;
        public CNumericUpDown cMinContrast;
        public CNumericUpDown cContrast;
        public CComboBox cMetric;
        public CComboBox cOptimization;
        /// <summary>
        /// CreatePanel holds the creation-only settings, which are contrast, threshold, polarity,
        /// optimization, angle and scale. It shares visibility rules with ModelPanel.
        /// </summary>
        public Panel CreatePanel;
        public Label label12;
        /// <summary>
        /// The 自定义 item is shown when Numtype is set and cannot be parsed into numlevel.
        /// </summary>
        public CComboBox cNumLevel;
        public CheckBox ckb_autoMinContrast;
        public CheckBox ckb_autoContrast;
        /// <summary>
        /// The link control is set up as a combo box for HImage data. Each change updates the
        /// tool's Linkstring and fetches the image again.
        /// </summary>
        public LinkControls linkControls1;
    }
}
