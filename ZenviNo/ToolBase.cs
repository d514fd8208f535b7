using System;

namespace ZenviNo
{
    /// <summary>
    /// A tool of a job: it reads its inputs from the job's outputs and publishes its results as
    /// outputs of the job under its own name.
    /// </summary>
    [Serializable]
    public abstract class ToolBase
    {
        public ModuleParam ModuleParam = new ModuleParam();
        public string jobName;
        // On while the tool's settings form is open: the tool then draws in that form.
        [NonSerialized]
        internal bool Runtool;

        public Cthread GetJob()
        {
            return Cthread.FindJobByName(jobName);
        }

        public void AddOutPutParam(string name, string typeName, object value)
        {
            GetJob().SetOutPutParam(ModuleParam.ModuleName + "." + name, typeName, value);
        }

        public abstract bool ExeModule();
    }

    [Serializable]
    public class ModuleParam
    {
        public bool IsUse = true;
        public string ModuleName;
        public int ProjectID;
        public string tooltype;
    }
}
