using System;
using System.Linq;
using System.Windows.Forms;
using HalconDotNet;
using Xunit;

namespace ZenviNo.Tests
{
    public class MatchTests
    {
        /// <summary>Four flags: upright, upright moved by a fraction of a pixel, turned 20 degrees, scaled 1.1.</summary>
        internal static readonly string Flags = Helpers.Picture("flags", 640, 480, g =>
        {
            Helpers.Flag(g, 120, 150, 0, 1);
            Helpers.Flag(g, 120.4, 470.3, 0, 1);
            Helpers.Flag(g, 340, 150, 20, 1);
            Helpers.Flag(g, 340, 470, 0, 1.1);
        });

        /// <summary>Opens 模板匹配 on the picture with angles from -30 to +30 and up to 10 matches, and learns from a rectangle placed with the mouse.
        /// The job's tool is reset (复位) first; a new tool is taken as it is.</summary>
        internal static UI_AShapeModel Learn(string picture, bool ncc, double row1, double col1, double row2, double col2, out CreateShapeModel tool, CreateShapeModel newTool = null)
        {
            // tools[1] is 模板匹配, the second tool of 流程1.
            tool = newTool ?? (CreateShapeModel)Helpers.Main.job.tools[1];
            Helpers.SetImage(picture);
            var form = Helpers.Open<UI_AShapeModel>(tool);
            Helpers.Pick(form.linkControls1, Frm_Main.ImageOutput);
            // Only the job's tool is reset, so its earlier model rectangle is forgotten. A new
            // tool keeps its own state.
            if (newTool == null) Helpers.Click(form, "button8");
            Helpers.Click(form, ncc ? "radioButton2" : "radioButton1");
            form.nAngleStart.Value = -30;
            form.nAngleExtent.Value = 30;
            form.nud_matchNum.Value = 10;
            // button3 puts up the model rectangle. After a reset it starts at (100,100)-(400,600),
            // as the reset test checks.
            Helpers.Click(form, "button3");
            var control = form.hWindow_Final1.getHWindowControl();
            // Drag the model rectangle shown onto the object by its centre, then its corners.
            form.Modelregions[0].getRegion().SmallestRectangle1(out int r1, out int c1, out int r2, out int c2);
            // For (65,95)-(175,205) the centre is (120,150), the place of the first flag.
            Helpers.Drag(control, (r1 + r2) / 2.0, (c1 + c2) / 2.0, (row1 + row2) / 2, (col1 + col2) / 2);
            // The centre drag moved the corners, so their places are read again before they are
            // dragged.
            form.Modelregions[0].getRegion().SmallestRectangle1(out r1, out c1, out r2, out c2);
            Helpers.Drag(control, r1, c1, row1, col1);
            Helpers.Drag(control, r2, c2, row2, col2);
            // button10 learns the model from the rectangle as it now stands.
            Helpers.Click(form, "button10");
            return form;
        }

        static double[] Output(string name) => (double[])Helpers.Main.job.GetOutPutParamByName("模板匹配." + name, DataType.DoubleArr);

        static double Cell(DataGridViewRow row, int i) => Convert.ToDouble(row.Cells[i].Value);

        [Fact]
        public void ShapeMatching_LearnsFromADrawnRectangle_AndFindsEachCopyWithItsPlaceAngleAndScale()
        {
            var form = Learn(Flags, false, 65, 95, 175, 205, out var tool);
            Helpers.Click(form, "button5");
            var rows = form.dgv_matchResult.Rows.Cast<DataGridViewRow>().ToList();
            Assert.Equal(4, rows.Count);
            // The expected rows follow the result order: by row, then by column. The 20 degree
            // turn is about 0.349 radians.
            var expected = new[] { (120.0, 150.0, 0.0, 1.0), (120, 470, 0, 1), (340, 150, 20 * Math.PI / 180, 1), (340, 470, 0, 1.1) };
            var scales = Output("比例数组");
            for (int i = 0; i < 4; i++)
            {
                // Cells 2, 3 and 4 hold the row, the column and the angle in radians. Place is
                // allowed ±2 pixels, angle ±0.035 radians (about 2 degrees), scale ±0.03.
                Assert.InRange(Cell(rows[i], 2), expected[i].Item1 - 2, expected[i].Item1 + 2);
                Assert.InRange(Cell(rows[i], 3), expected[i].Item2 - 2, expected[i].Item2 + 2);
                Assert.InRange(Cell(rows[i], 4), expected[i].Item3 - 0.035, expected[i].Item3 + 0.035);
                Assert.InRange(scales[i], expected[i].Item4 - 0.03, expected[i].Item4 + 0.03);
            }
            Assert.Equal(4, Helpers.Main.job.GetOutPutParamByName("模板匹配.个数", DataType.Int));
            Assert.Equal(4, tool.GetJob().ResultsDic["模板匹配"].Count);
            // A run that took some time shows more than 0ms.
            Assert.NotEqual("0ms", form.label23.Text);
            form.Close();
        }

        [Fact]
        public void Reset_ForgetsTheTemplateRectangle_AndCancelLeavesLearnEnabled()
        {
            var form = Learn(Flags, false, 65, 95, 175, 205, out var tool);
            Helpers.Click(form, "button8");
            Helpers.Click(form, "button3");
            form.Modelregions[0].getRegion().SmallestRectangle1(out int r1, out int c1, out int r2, out int c2);
            // After a reset, learning starts from the default rectangle again, not from the one
            // drawn in Learn.
            Assert.Equal(new[] { 100, 100, 400, 600 }, new[] { r1, c1, r2, c2 });
            // button9 cancels, which must leave learning (button3) enabled.
            Helpers.Click(form, "button9");
            Assert.True(form.button3.Enabled);
            form.Close();
        }

        [Fact]
        public void Run_WhenTheLinkedOutputIsNoImage_FailsInsteadOfMatchingTheEarlierImage()
        {
            var form = Learn(Flags, false, 65, 95, 175, 205, out var tool);
            Assert.True(tool.ExeModule());
            // The image output now holds a plain HObject, which is no HImage.
            Helpers.Main.job.SetOutPutParam(Frm_Main.ImageOutput, DataType.HImage.ToString(), new HObject(new HImage(Flags)));
            Assert.False(tool.ExeModule());
            form.Close();
        }

        [Fact]
        public void NccMatching_WithSeveralMatches_ReportsEachWithScaleOne()
        {
            var form = Learn(Flags, true, 65, 95, 175, 205, out var tool);
            Helpers.Click(form, "button5");
            // Correlation matching does not scale, so the copy scaled 1.1 may or may not be found:
            // 3 or 4 matches.
            Assert.InRange(form.dgv_matchResult.Rows.Count, 3, 4);
            // Without scaling, every reported scale is exactly 1.
            Assert.All(Output("比例数组"), s => Assert.Equal(1.0, s));
            var rows = Output("X数组"); var angles = Output("Deg数组"); var scores = Output("分数数组");
            Assert.Contains(rows, r => Math.Abs(r - 120) < 2);
            // The two upright copies, alike but for the resampling: angle 0 and a correlation of about 1.
            var upright = Enumerable.Range(0, rows.Length).Where(i => Math.Abs(rows[i] - 120) < 2).ToList();
            Assert.Equal(2, upright.Count);
            // ±0.005 radians is about 0.3 degrees.
            Assert.All(upright, i => { Assert.InRange(angles[i], -0.005, 0.005); Assert.True(scores[i] >= 0.99); });
            form.Close();
        }

        [Fact]
        public void SearchRegion_Rectangle_LimitsTheMatchesToThoseInside()
        {
            var form = Learn(Flags, false, 65, 95, 175, 205, out var tool);
            form.cbx_searchRegionType.TextStr = "矩形";
            var control = form.hWindow_Final1.getHWindowControl();
            // The search rectangle starts at (200,200)-(600,800): bring it into view, then fit it around the lower copies.
            Helpers.Drag(control, 400, 500, 300, 310);
            // Moving the corners to (270,60) and (430,600) leaves only the copies at row 340
            // inside.
            Helpers.Drag(control, 100, 10, 270, 60);
            Helpers.Drag(control, 500, 610, 430, 600);
            Helpers.Click(form, "button5");
            var rows = Output("X数组");
            Assert.Equal(2, rows.Length);
            // Both matches are the lower copies, at 340.
            Assert.All(rows, r => Assert.InRange(r, 330, 350));
            form.Close();
        }

        [Fact]
        public void Results_AreSortedRowByRowThenByColumn()
        {
            string picture = Helpers.Picture("sort", 640, 480, g =>
            {
                Helpers.Flag(g, 340, 300, 0, 1);
                Helpers.Flag(g, 130, 480, 0, 1);
                Helpers.Flag(g, 100, 150, 0, 1);
            });
            // For (45,95)-(155,205) the centre is (100,150), the flag at row 100.
            var form = Learn(picture, false, 45, 95, 155, 205, out var tool);
            Helpers.Click(form, "button5");
            // Values are rounded to tens, so 147 counts as 150. The flags at rows 100, 130 and 340
            // give columns 150, 480 and 300 in that order.
            Assert.Equal(new[] { 150.0, 480, 300 }, Output("Y数组").Select(c => Math.Round(c / 10) * 10));
            form.Close();
        }

        [Fact]
        public void Learning_AFlatArea_SaysTooFewFeatures()
        {
            // This rectangle covers no flag, so learning finds too few edges and says 特征过少.
            var form = Learn(Flags, false, 420, 560, 470, 630, out var tool);
            Assert.Equal("特征过少", form.label25.Text);
            form.Close();
        }
    }
}
