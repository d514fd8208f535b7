/*
 * Builds the main window in code and starts the program. The image read at start is kept only as a
 * job output, and each press of the run button redraws it on the image window before the tools run
 * and draw there.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ChoiceTech.Halcon.Control;
using HalconDotNet;

namespace ZenviNo
{
    /// <summary>
    /// The main window: the jobs (UI_Job), the main image window and the output log (UI_Out).
    /// It holds one job with a 测量标定 and a 模板匹配 tool; the image file named on the command
    /// line becomes the job's image output.
    /// </summary>
    public class Frm_Main : Form
    {
        /// <summary>
        /// Set in the constructor; SoftwareManage hands it to the tools so they can reach
        /// hwc_imageWindow.
        /// </summary>
        public static Frm_Main Instance;
        public HWindow_Final hwc_imageWindow = new HWindow_Final { Dock = DockStyle.Fill, EditModel = false };
        internal readonly UI_Job ui_job = new UI_Job { Dock = DockStyle.Left, Width = 220 };
        internal readonly UI_Out ui_out = new UI_Out { Dock = DockStyle.Bottom, Height = 150 };
        internal readonly Button btn_run = new Button { Text = "运行", Dock = DockStyle.Top, Height = 32 };
        /// <summary>
        /// Built with the form's fields, before the constructor body, so the job is registered by
        /// name before tools are added and look it up through their jobName.
        /// </summary>
        internal readonly Cthread job = new Cthread("流程1");
        internal const string ImageOutput = "图像源.图像";

        public Frm_Main(string[] args)
        {
            Instance = this;
            Text = "ZenviNo";
            ClientSize = new Size(1100, 760);
            // Added first, so it is docked last and fills what the left, bottom and top controls
            // leave.
            Controls.Add(hwc_imageWindow);
            Controls.Add(ui_job);
            Controls.Add(ui_out);
            Controls.Add(btn_run);
            job.AddTool(new DistortionCalib());
            job.AddTool(new CreateShapeModel());
            ui_job.AddJob(job);
            btn_run.Click += (s, e) => RunJob();
            if (args.Length > 0) LoadImage(args[0]);
            else ui_out.Output("没有指定图像文件: ZenviNo.exe 图像文件", Color.Red);
        }

        void LoadImage(string path)
        {
            try
            {
                HImage image = new HImage(path);
                job.SetOutPutParam(ImageOutput, DataType.HImage.ToString(), image);
                // The image is first shown when the form's Load event fires.
                Load += (s, e) => hwc_imageWindow.HobjectToHimage(image);
                ui_out.Output("已读入图像 " + path, Color.Black);
            }
            catch (HalconException ex)
            {
                ui_out.Output("无法读入图像 " + path + ": " + ex.Message, Color.Red);
            }
        }

        internal void RunJob()
        {
            // Null when no image was read, so the job then runs without a redraw.
            object image = job.GetOutPutParamByName(ImageOutput, DataType.HImage);
            if (image != null) hwc_imageWindow.HobjectToHimage((HImage)image);
            job.Run();
        }
    }

    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new Frm_Main(args));
        }
    }
}
