using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ZenviNo.Tests
{
    public class CalibTests
    {
        /// <summary>Opens 测量标定 on the picture, picks the image, sets spacing 10 and threshold 128, draws the detection rectangle.</summary>
        static UI_DistortionCalib Prepare(string picture, out DistortionCalib tool)
        {
            // tools[0] is 测量标定, the first tool of 流程1, as StartTests checks.
            tool = (DistortionCalib)Helpers.Main.job.tools[0];
            Helpers.SetImage(picture);
            var form = Helpers.Open<UI_DistortionCalib>(tool);
            Helpers.Pick(form.linkControls1, Frm_Main.ImageOutput);
            form.nud_wuli.Value = 10;
            form.nud_thre.Value = 128;
            var control = form.hWindow_Final1.getHWindowControl();
            // The detect button waits for a drawn rectangle, so the mouse steps run while it
            // waits. The closing right click ends the drawing.
            Helpers.WhileUser(() => form.btn_detect.PerformClick(),
                Helpers.Steps(control, ("down", 60, 110), ("move", 200, 300), ("move", 260, 350), ("up", 260, 350), ("right", 260, 350)));
            return form;
        }

        [Fact]
        public void Calibration_OnAGridOfMarks_GivesTheScaleAndEachMarksPlaces()
        {
            string grid = Helpers.Picture("grid", 640, 480, g =>
            {
                for (int i = 0; i < 4; i++)
                    for (int j = 0; j < 5; j++)
                        g.FillEllipse(Brushes.Black, 150 + 40 * j - 9.5f, 100 + 40 * i - 9.5f, 20, 20);
            });
            var form = Prepare(grid, out var tool);
            form.btn_run.PerformClick();
            // The spacing of 10 over marks 40 pixels apart gives a scale of 10 / 40 = 0.25.
            Assert.Equal("0.250000", form.cNumeric1.Value);
            Assert.Equal(20, tool.BoardRow.Length);
            Assert.Equal(20, tool.BoardX.Length);
            for (int i = 0; i < 20; i++)
            {
                // Each mark's world place is its pixel place times the scale (the plate is not turned).
                Assert.InRange(tool.BoardX[i].D - 0.25 * tool.BoardCol[i].D, -0.1, 0.1);
                Assert.InRange(tool.BoardY[i].D - 0.25 * tool.BoardRow[i].D, -0.1, 0.1);
            }
            // The four mark rows are at 100 + 40i for i = 0..3.
            Assert.Equal(new[] { 100.0, 140, 180, 220 }, tool.BoardRow.ToDArr().Select(r => Math.Round(r)).Distinct().OrderBy(r => r));
            form.Close();
        }

        [Fact]
        public void Calibration_WithOneMark_FailsAndSaysTooFewMarks()
        {
            string one = Helpers.Picture("onemark", 640, 480, g => g.FillEllipse(Brushes.Black, 190, 140, 20, 20));
            var form = Prepare(one, out var tool);
            // A single mark is too few to calibrate from, so the run returns false and logs 识别点不足.
            Assert.False(tool.ExeModule());
            Assert.Contains("识别点不足", Helpers.Log);
            form.Close();
        }
    }
}
