using System;
using System.IO;

namespace ZenviNo
{
    public static class Log
    {
        /// <summary>Appends the time and the exception to Error.log beside the program.</summary>
        public static void SaveError(Exception ex)
        {
            try
            {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Error.log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + ex + Environment.NewLine);
            }
            catch
            {
            }
        }
    }

    public static class Project
    {
        public static bool loadProject;
    }

    public static class Solution
    {
        // On while the main window runs a job: the tools then draw on the main image window.
        public static bool starfrom;
    }
}
