using System.Linq;
using System.Windows.Forms;
using HalconDotNet;
using Xunit;

namespace ZenviNo.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_ShowsTheJobWithItsToolsAndImage_AndRunRunsEachTool()
        {
            var main = Helpers.Main;
            Assert.Equal("流程1", UI_Job.M_instance.tbc_jobs.SelectedTab.Text);
            var job = Cthread.FindJobByName("流程1");
            // The tests take tools[0] as 测量标定 and tools[1] as 模板匹配, so this order must hold.
            Assert.Equal(new[] { "测量标定", "模板匹配" }, job.tools.Select(t => t.ModuleParam.ModuleName));
            Assert.IsType<HImage>(job.GetOutPutParamByName(Frm_Main.ImageOutput, DataType.HImage));
            Assert.NotNull(main.hwc_imageWindow.h_Image);

            // A tool may stop the run with a message box (测量标定 on a picture without marks): the user presses 确定.
            Helpers.PressingOk(() => main.btn_run.PerformClick());
            // Success and failure both pass: only the run of each tool and its log line are
            // checked.
            Assert.Matches("测量标定 运行(成功|失败)", Helpers.Log);
            Assert.Matches("模板匹配 运行(成功|失败)", Helpers.Log);
        }

        [Fact]
        public void Link_AnOutputIsFoundByNameAndTypeAndListedOnlyForItsType()
        {
            var job = Helpers.Main.job;
            job.tools[1].AddOutPutParam("分数", DataType.Double.ToString(), 0.75);
            // An output is found by the tool name, a dot, then the output name.
            Assert.Equal(0.75, job.GetOutPutParamByName("模板匹配.分数", DataType.Double));
            // The same name asked for with another type gives null.
            Assert.Null(job.GetOutPutParamByName("模板匹配.分数", DataType.HImage));

            var doubles = new LinkControls { DataType = DataType.Double };
            var images = new LinkControls { DataType = DataType.HImage };
            doubles.LoadLinks();
            images.LoadLinks();
            // A link list only offers outputs of its own type.
            Assert.Contains("模板匹配.分数", doubles.Controls.OfType<ComboBox>().Single().Items.Cast<string>());
            Assert.DoesNotContain("模板匹配.分数", images.Controls.OfType<ComboBox>().Single().Items.Cast<string>());
            Assert.Contains(Frm_Main.ImageOutput, images.Controls.OfType<ComboBox>().Single().Items.Cast<string>());
        }
    }
}
