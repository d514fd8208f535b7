using HalconDotNet;

namespace ZenviNo
{
    /// <summary>Text output in a HALCON window.</summary>
    public static class HalconTool
    {
        public static void set_display_font(HWindow window, int size, string font, HTuple bold, HTuple slant)
        {
            window.SetFont(font + "-" + size);
        }

        /// <summary>
        /// Writes the text (one line per tuple element) at (row, column), given in "image" or
        /// "window" coordinates.
        /// </summary>
        public static void disp_message(HWindow window, HTuple text, HTuple coordSystem, HTuple row, HTuple column, HTuple color, HTuple box)
        {
            double r = row.D, c = column.D;
            if (coordSystem.S == "window")
                window.ConvertCoordinatesWindowToImage(r, c, out r, out c);
            window.SetColor(color.Length > 0 ? color.S : "black");
            for (int i = 0; i < text.Length; i++)
            {
                window.SetTposition(r, c);
                window.WriteString(text[i].S);
                window.GetPart(out HTuple r1, out HTuple c1, out HTuple r2, out HTuple c2);
                r += (r2.D - r1.D) / 25;
            }
        }
    }
}
