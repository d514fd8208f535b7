/*
 * Shows the jobs as tabs and opens a tool's settings form on double-click. LinkControls finds the
 * selected job by its tab text. The list rows are filled once, in the order of job.tools, so a row
 * index is used directly as a tool index.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZenviNo
{
    /// <summary>The jobs as tabs (tab text = job name), each listing its tools; a double-click opens that tool's form.</summary>
    public class UI_Job : UserControl
    {
        public static UI_Job M_instance;
        public TabControl tbc_jobs = new TabControl { Dock = DockStyle.Fill };

        // The settings form of each kind of tool.
        static readonly Dictionary<Type, Func<UI_Base>> forms = new Dictionary<Type, Func<UI_Base>>
        {
            { typeof(DistortionCalib), () => new UI_DistortionCalib() },
            { typeof(CreateShapeModel), () => new UI_AShapeModel() },
        };

        public UI_Job()
        {
            Controls.Add(tbc_jobs);
            // LinkControls reads the tabs through this, so it holds the last UI_Job built.
            M_instance = this;
        }

        public void AddJob(Cthread job)
        {
            TabPage page = new TabPage(job.jobName);
            ListBox list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            foreach (ToolBase tool in job.tools)
                list.Items.Add(tool.ModuleParam.ModuleName);
            list.DoubleClick += (s, e) =>
            {
                if (list.SelectedIndex >= 0) OpenTool(job.tools[list.SelectedIndex]);
            };
            page.Controls.Add(list);
            tbc_jobs.TabPages.Add(page);
        }

        public static UI_Base OpenTool(ToolBase tool)
        {
            // A tool type missing from forms throws KeyNotFoundException; each double-click builds
            // a new, modeless form.
            UI_Base form = forms[tool.GetType()]();
            form.ModuleObjBase = tool;
            form.Show();
            return form;
        }
    }
}
