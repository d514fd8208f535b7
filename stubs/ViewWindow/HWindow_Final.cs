// Replacement for outside code: the HWindow_Final image window control (namespace
// ChoiceTech.Halcon.Control), written from the program's calls. It holds an HWindowControl,
// shows an image fitted to the window with objects drawn over it, and its ROI editor (viewWindow).
using System.Drawing;
using System.Windows.Forms;
using HalconDotNet;
using ViewWindow.HWindow;
using ViewWindow.Model;

namespace ViewWindow.HWindow
{
    public enum IsVision { Hide }
}

namespace ChoiceTech.Halcon.Control
{
    public class HWindow_Final : UserControl
    {
        readonly HWindowControl hWindowControl = new HWindowControl { Dock = DockStyle.Fill };

        public HWindow_Final()
        {
            Controls.Add(hWindowControl);
            viewWindow = new RoiEditor(this);
        }

        public RoiEditor viewWindow { get; }
        public IsVision ControlVision { get; set; }
        public string DefaultText { get; set; }
        public string TextStr { get; set; }
        /// <summary>On while a drawing call has the mouse; the ROI editor leaves the mouse alone then.</summary>
        public bool DrawModel { get; set; }
        /// <summary>On: shown ROIs can be moved and resized with the mouse.</summary>
        public bool EditModel { get; set; }
        public HObject h_Image { get; set; }
        public Image Image { get; set; }

        public HalconDotNet.HWindow HWindowHalconID => hWindowControl.HalconWindow;
        public HWindowControl getHWindowControl() => hWindowControl;

        /// <summary>Shows the image fitted to the window, in place of what was shown.</summary>
        public void HobjectToHimage(HObject image)
        {
            h_Image = image;
            hWindowControl.HalconWindow.ClearWindow();
            DispImageFit(hWindowControl);
            hWindowControl.HalconWindow.DispObj(image);
        }

        /// <summary>Sets the shown part to the whole image, keeping its aspect ratio, centred.</summary>
        public void DispImageFit(HWindowControl control)
        {
            if (!(h_Image is HObject img) || !img.IsInitialized()) return;
            new HImage(img).GetImageSize(out HTuple w, out HTuple h);
            double scale = System.Math.Min(System.Math.Max(1, control.Width) / w.D, System.Math.Max(1, control.Height) / h.D);
            double pw = System.Math.Max(1, control.Width) / scale, ph = System.Math.Max(1, control.Height) / scale;
            double r1 = (h.D - ph) / 2, c1 = (w.D - pw) / 2;
            control.HalconWindow.SetPart(r1, c1, r1 + ph - 1, c1 + pw - 1);
        }

        public void ClearWindow()
        {
            hWindowControl.HalconWindow.ClearWindow();
            viewWindow.Forget();
        }

        public void DispObj(HObject obj) => hWindowControl.HalconWindow.DispObj(obj);

        public void DispObj(HObject obj, string color)
        {
            hWindowControl.HalconWindow.SetColor(color);
            hWindowControl.HalconWindow.SetDraw("margin");
            hWindowControl.HalconWindow.DispObj(obj);
        }

        public void DrawRectangle1(string color, out double row1, out double column1, out double row2, out double column2)
        {
            DrawModel = true;
            try
            {
                hWindowControl.HalconWindow.SetColor(color);
                hWindowControl.HalconWindow.DrawRectangle1(out row1, out column1, out row2, out column2);
            }
            finally { DrawModel = false; }
        }

        /// <summary>The user draws a rectangle; it is added to the region given, and the union is returned and shown.</summary>
        public HRegion SetROI(HRegion region)
        {
            DrawRectangle1("yellow", out double row1, out double column1, out double row2, out double column2);
            if (row2 - row1 < 1 || column2 - column1 < 1) return region;
            var drawn = new HRegion(row1, column1, row2, column2);
            var result = region.IsInitialized() && region.CountObj() > 0 ? region.Union2(drawn) : drawn;
            DispObj(result, "yellow");
            return result;
        }
    }
}
