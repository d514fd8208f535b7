using HalconDotNet;

namespace ZenviNo
{
    /// <summary>Access to the main window's image window for the tools.</summary>
    public static class SoftwareManage
    {
        public static Frm_Main GetImageWindowControl()
        {
            return Frm_Main.Instance;
        }

        /// <summary>Sets the drawing colour of the image window that shows the job.</summary>
        public static void SetColor(string jobName, string color)
        {
            GetImageWindowControl().hwc_imageWindow.getHWindowControl().HalconWindow.SetColor(color);
        }

        /// <summary>Writes text at an image position in the given window.</summary>
        public static void DispMessage(HWindow window, HTuple text, int size, HTuple row, HTuple column, string color, string box)
        {
            HalconTool.set_display_font(window, size, "mono", "true", "false");
            HalconTool.disp_message(window, text, "image", row, column, color, box);
        }
    }
}
