using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ZenviNo
{
    /// <summary>
    /// A job (流程): its tools in order and the outputs they publish. Running the job runs each
    /// tool's ExeModule in turn.
    /// </summary>
    public class Cthread
    {
        static readonly List<Cthread> jobs = new List<Cthread>();

        public string jobName;
        public List<ToolBase> tools = new List<ToolBase>();
        public Dictionary<string, List<CommonResult>> ResultsDic = new Dictionary<string, List<CommonResult>>();
        // Output name ("tool.name") -> (DataType name, value).
        readonly Dictionary<string, KeyValuePair<string, object>> outputs = new Dictionary<string, KeyValuePair<string, object>>();

        public Cthread(string name)
        {
            jobName = name;
            jobs.RemoveAll(j => j.jobName == name);
            jobs.Add(this);
        }

        public static Cthread FindJobByName(string name)
        {
            return jobs.FirstOrDefault(j => j.jobName == name);
        }

        /// <summary>Adds a tool, named by its DisplayName, numbered when the job already holds that name.</summary>
        public void AddTool(ToolBase tool)
        {
            string display = ((DisplayNameAttribute)Attribute.GetCustomAttribute(tool.GetType(), typeof(DisplayNameAttribute)))?.DisplayName ?? tool.GetType().Name;
            string name = display;
            for (int i = 1; tools.Any(t => t.ModuleParam.ModuleName == name); i++)
                name = display + i;
            tool.ModuleParam.ModuleName = name;
            tool.ModuleParam.tooltype = display;
            tool.ModuleParam.ProjectID = tools.Count;
            tool.jobName = jobName;
            tools.Add(tool);
        }

        internal void SetOutPutParam(string name, string typeName, object value)
        {
            outputs[name] = new KeyValuePair<string, object>(typeName, value);
        }

        /// <summary>The value of the output named link, when it is of the data type asked for; otherwise null.</summary>
        public object GetOutPutParamByName(string link, DataType dataType)
        {
            return link != null && outputs.TryGetValue(link, out var o) && o.Key == dataType.ToString() ? o.Value : null;
        }

        internal IEnumerable<string> OutPutParamNames(DataType dataType)
        {
            return outputs.Where(o => o.Value.Key == dataType.ToString()).Select(o => o.Key);
        }

        /// <summary>Opens the template mask editor on the job's tool of that name.</summary>
        public void Serialtoollist(string toolName)
        {
            ToolBase tool = tools.FirstOrDefault(t => t.ModuleParam.ModuleName == toolName);
            if (tool == null)
            {
                UI_Out.M_instance.Output("流程中没有工具 " + toolName, System.Drawing.Color.Red);
                return;
            }
            UI_ModelSet form = new UI_ModelSet();
            form.ModuleObjBase = tool;
            form.Show();
        }

        /// <summary>Runs the tools in order, drawing on the main image window; each failure is logged.</summary>
        public bool Run()
        {
            bool all = true;
            Solution.starfrom = true;
            try
            {
                foreach (ToolBase tool in tools)
                {
                    bool ok;
                    try
                    {
                        ok = tool.ExeModule();
                    }
                    catch (Exception ex)
                    {
                        Log.SaveError(ex);
                        ok = false;
                    }
                    UI_Out.M_instance.Output(tool.ModuleParam.ModuleName + (ok ? " 运行成功" : " 运行失败"), ok ? System.Drawing.Color.Green : System.Drawing.Color.Red);
                    all &= ok;
                }
            }
            finally
            {
                Solution.starfrom = false;
            }
            return all;
        }
    }
}
