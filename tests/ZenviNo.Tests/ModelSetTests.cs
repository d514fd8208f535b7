using System.Linq;
using System.Windows.Forms;
using HalconDotNet;
using Xunit;

namespace ZenviNo.Tests
{
    public class ModelSetTests
    {
        static int PointsInside(HXLDCont contour, HRegion mask)
        {
            int n = 0;
            for (int i = 0; i < contour.CountObj(); i++)
            {
                new HXLDCont(new HObject(contour).SelectObj(i + 1)).GetContourXld(out HTuple rows, out HTuple cols);
                for (int k = 0; k < rows.Length; k++) n += mask.TestRegionPoint(rows[k], cols[k]);
            }
            return n;
        }

        [Fact]
        public void MaskEditor_PaintedMaskIsLeftOutWhenLearningAgain()
        {
            // A tool as the program adds it to the job, never reset, in place of the job's 模板匹配 (which 编辑 opens by name).
            var job = Helpers.Main.job;
            job.tools.RemoveAt(1);
            job.AddTool(new CreateShapeModel());
            var shapeForm = MatchTests.Learn(MatchTests.Flags, false, 65, 95, 175, 205, out var tool, (CreateShapeModel)job.tools[1]);
            Helpers.Click(shapeForm, "button4");
            var form = UI_ModelSet.Instance;
            Assert.Same(tool, form.ModuleObjBase);
            Assert.True(tool.OpendUI_Model);
            var control = form.hWindow_Final1.getHWindowControl();
            // A circle brush of radius 8, then a stroke along the flag's top edge (row 10 of the template), then 完成.
            Helpers.WhileUser(() => form.button10.PerformClick(), Helpers.Steps(control, ("down", 30, 30), ("move", 30, 38), ("up", 30, 38), ("right", 30, 38)));
            // The other brush, which paints on the full image, is still set.
            Assert.True(tool.brush_region111.IsInitialized());
            var stroke = Helpers.Steps(control, ("move", 10, 20), ("down", 10, 20), ("move", 10, 35), ("move", 10, 50), ("move", 10, 65), ("up", 10, 65));
            stroke.Add(() => form.btn_finish.PerformClick());
            Helpers.WhileUser(() => { form.radioButton2.Checked = true; while (tool.drawMode) Application.DoEvents(); }, stroke);
            Assert.True(tool.final_region.AreaCenter(out _, out _).D > 200);
            // The first model was learned from the whole 111 x 111 template, its origin at (55, 55).
            var toTemplate = new HHomMat2D().HomMat2dTranslate(55, 55);
            Assert.True(PointsInside(toTemplate.AffineTransContourXld(tool.modelID.GetShapeModelContours(1)), tool.final_region) > 0);

            form.btn_learn.PerformClick();
            Assert.Equal(0, PointsInside(tool.contour, tool.final_region));
            // A mask painted on the full image, over the flag's disc at (142, 172), is left out too.
            tool.final_region111.GenCircle(142, 172, 18);
            var disc = new HRegion();
            disc.GenCircle(142 - 65, 172 - 95, 18);
            Assert.True(PointsInside(tool.contour, disc) > 0);
            form.btn_learn.PerformClick();
            Assert.Equal(0, PointsInside(tool.contour, disc));
            form.Close();
            Assert.False(tool.OpendUI_Model);
            shapeForm.Close();
        }
    }
}
