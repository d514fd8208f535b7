// Plain stand-in for outside code: HALCON's graphics window (HWindow, HWindowControl) in HalconDotNet.
// HALCON's renderer is not rebuilt: this is a WinForms control that keeps what is displayed on it
// and paints it with System.Drawing, and takes the blocking mouse calls from its mouse events.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace HalconDotNet
{
    public class HWindowControl : Control
    {
        public HWindow HalconWindow { get; }

        public HWindowControl()
        {
            HalconWindow = new HWindow(this);
            BackColor = Color.Black;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        protected override void OnPaint(PaintEventArgs e) { HalconWindow.Paint(e.Graphics); base.OnPaint(e); }
        protected override void OnMouseDown(MouseEventArgs e) { HalconWindow.Mouse(e, 1); base.OnMouseDown(e); }
        protected override void OnMouseMove(MouseEventArgs e) { HalconWindow.Mouse(e, 0); base.OnMouseMove(e); }
        protected override void OnMouseUp(MouseEventArgs e) { HalconWindow.Mouse(e, -1); base.OnMouseUp(e); }
        protected override void OnMouseLeave(EventArgs e) { HalconWindow.MouseInside = false; base.OnMouseLeave(e); }
    }

    public class HWindow
    {
        sealed class Item
        {
            internal HObject Obj; internal Color Color; internal bool Fill; internal float Width; internal bool Dashed;
            internal string Text; internal double Row, Col; internal string Font;
        }

        readonly HWindowControl control;
        readonly List<Item> shown = new List<Item>();
        readonly Dictionary<ImageData, Bitmap> bitmaps = new Dictionary<ImageData, Bitmap>();
        Color color = Color.White;
        bool fill = true, dashed;
        float lineWidth = 1;
        string font = "sans-12";
        double tRow, tCol;
        double partR1, partC1, partR2 = -1, partC2 = -1;
        Item Preview;

        internal bool MouseInside;
        int mouseX, mouseY, buttons, drawing;
        readonly Queue<(int Kind, int Button, double Row, double Col)> events = new Queue<(int, int, double, double)>();

        internal HWindow(HWindowControl control) { this.control = control; }

        public static implicit operator HTuple(HWindow window) => new HTuple(new object[] { window });
        internal static HWindow Of(HTuple handle) => handle.O as HWindow ?? throw new HalconException(5100, "Invalid window handle");

        /// <summary>Raised after anything is displayed, so an overlay (the ROI editor) can paint over it.</summary>
        public event Action<Graphics> Painted;

        /// <summary>set_system "flush_graphic": while true each display call is painted at once.</summary>
        internal static bool FlushGraphic = true;

        void Changed()
        {
            if (control.IsDisposed) return;
            if (!FlushGraphic) { control.Invalidate(); return; }
            control.Refresh();
            // A round trip to the display server sends the painting out before the caller blocks.
            control.PointToScreen(Point.Empty);
        }

        public void ClearWindow() { shown.Clear(); Changed(); }
        /// <summary>
        /// An unknown colour name gives white in this stub instead of an error, as HALCON's
        /// set_color raises for a name it does not know.
        /// </summary>
        public void SetColor(HTuple colorName) { color = ParseColor(colorName.S); }
        public void SetRgba(int red, int green, int blue, int alpha) { color = Color.FromArgb(alpha, red, green, blue); }
        /// <summary>
        /// Any mode other than "fill" is taken as margin drawing here without a check, whereas
        /// HALCON accepts only "fill" and "margin" and raises an error for other values.
        /// </summary>
        public void SetDraw(HTuple mode) { fill = mode.S == "fill"; }
        public void SetLineWidth(double width) { lineWidth = (float)Math.Max(1, width); }
        /// <summary>
        /// Only whether the tuple is empty matters here: any non-empty tuple gives one fixed dash
        /// pattern, and the segment and gap lengths HALCON reads from the tuple are ignored.
        /// </summary>
        public void SetLineStyle(HTuple style) { dashed = style.Length > 0; }
        public void SetFont(string fontName) { font = fontName; }
        public void SetTposition(HTuple row, HTuple column) { tRow = row.D; tCol = column.D; }

        public void WriteString(HTuple text)
        {
            shown.Add(new Item { Text = text.S, Row = tRow, Col = tCol, Color = color, Font = font });
            Changed();
        }

        public void DispObj(HObject obj)
        {
            if (obj == null || !obj.IsInitialized()) throw new HalconException(4051, "Object is not initialized");
            // A whole image covers everything shown before it.
            if (obj.Items.OfType<ImageData>().Any(i => i.Full)) shown.Clear();
            shown.Add(new Item { Obj = new HObject(obj), Color = color, Fill = fill, Width = lineWidth, Dashed = dashed });
            Changed();
        }

        public void DispImage(HImage image) => DispObj(image);

        public void SetPart(HTuple row1, HTuple column1, HTuple row2, HTuple column2)
        {
            partR1 = row1.D; partC1 = column1.D; partR2 = row2.D; partC2 = column2.D; Changed();
        }

        public void GetPart(out HTuple row1, out HTuple column1, out HTuple row2, out HTuple column2)
        {
            if (partR2 < partR1) { partR1 = partC1 = 0; partR2 = Math.Max(1, control.Height) - 1; partC2 = Math.Max(1, control.Width) - 1; }
            row1 = partR1; column1 = partC1; row2 = partR2; column2 = partC2;
        }

        double Sx => control.Width / (partC2 - partC1 + 1);
        double Sy => control.Height / (partR2 - partR1 + 1);

        public void ConvertCoordinatesWindowToImage(double rowWindow, double columnWindow, out double rowImage, out double columnImage)
        {
            GetPart(out _, out _, out _, out _);
            rowImage = rowWindow / Sy + partR1 - 0.5; columnImage = columnWindow / Sx + partC1 - 0.5;
        }

        public void ConvertCoordinatesImageToWindow(double rowImage, double columnImage, out double rowWindow, out double columnWindow)
        {
            GetPart(out _, out _, out _, out _);
            rowWindow = (rowImage - partR1 + 0.5) * Sy; columnWindow = (columnImage - partC1 + 0.5) * Sx;
        }

        PointF ToWindow(double row, double col)
        {
            ConvertCoordinatesImageToWindow(row, col, out double y, out double x);
            return new PointF((float)x, (float)y);
        }

        internal static Color ParseColor(string name)
        {
            switch (name)
            {
                case "dark olive green": return Color.DarkOliveGreen;
                case "orange red": return Color.OrangeRed;
                case "forest green": return Color.ForestGreen;
                default:
                    var c = Color.FromName(name.Replace(" ", ""));
                    return c.IsKnownColor ? c : Color.White;
            }
        }

        internal void Paint(Graphics g)
        {
            GetPart(out _, out _, out _, out _);
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            g.PixelOffsetMode = PixelOffsetMode.Half;
            foreach (var it in shown.Concat(Preview == null ? new Item[0] : new[] { Preview }))
            {
                if (it.Text != null)
                {
                    using (var f = new Font(FontFamily.GenericSansSerif, FontSize(it.Font), FontStyle.Regular, GraphicsUnit.Pixel))
                    using (var b = new SolidBrush(it.Color))
                    {
                        var p = ToWindow(it.Row, it.Col);
                        g.DrawString(it.Text, f, b, p.X, p.Y);
                    }
                    continue;
                }
                using (var pen = new Pen(it.Color, it.Width) { DashStyle = it.Dashed ? DashStyle.Dash : DashStyle.Solid })
                using (var brush = new SolidBrush(it.Color))
                {
                    foreach (var o in it.Obj.Items)
                    {
                        if (o is ImageData img)
                        {
                            var a = ToWindow(-0.5, -0.5); var z = ToWindow(img.H - 0.5, img.W - 0.5);
                            g.DrawImage(Bitmap(img), new RectangleF(a.X, a.Y, z.X - a.X, z.Y - a.Y));
                        }
                        else if (o is Region reg)
                        {
                            var pixels = it.Fill ? reg.Runs.Select(x => (x.R, x.A, x.B)) : reg.Border().Select(p => (p.R, p.C, p.C));
                            foreach (var (r, c1, c2) in pixels)
                            {
                                var a = ToWindow(r - 0.5, c1 - 0.5); var z = ToWindow(r + 0.5, c2 + 0.5);
                                g.FillRectangle(brush, a.X, a.Y, Math.Max(1, z.X - a.X), Math.Max(1, z.Y - a.Y));
                            }
                        }
                        else if (o is Contour con && con.R.Length > 1)
                            g.DrawLines(pen, con.R.Select((r, i) => ToWindow(r, con.C[i])).ToArray());
                    }
                }
            }
            Painted?.Invoke(g);
        }

        /// <summary>
        /// Only the number after the first hyphen is read, and it is scaled by 1.3 into a pixel
        /// size; the family and style parts of the font name are ignored and a generic sans-serif
        /// face is always used. Without a number the size is 16. For example, "sans-12" gives 15.6
        /// pixels.
        /// </summary>
        static float FontSize(string f)
        {
            var parts = f.Split('-');
            return parts.Length > 1 && float.TryParse(parts[1], out float s) ? s * 1.3f : 16;
        }

        Bitmap Bitmap(ImageData img)
        {
            if (bitmaps.TryGetValue(img, out var bmp)) return bmp;
            if (bitmaps.Count > 8) { foreach (var b in bitmaps.Values) b.Dispose(); bitmaps.Clear(); }
            bmp = new Bitmap(img.W, img.H, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            var data = bmp.LockBits(new Rectangle(0, 0, img.W, img.H), System.Drawing.Imaging.ImageLockMode.WriteOnly, bmp.PixelFormat);
            var raw = new int[img.W];
            bool full = img.Full;
            for (int r = 0; r < img.H; r++)
            {
                for (int c = 0; c < img.W; c++)
                {
                    int v = Math.Max(0, Math.Min(255, (int)img.At(r, c)));
                    raw[c] = full || img.Domain.Contains(r, c) ? unchecked((int)0xFF000000) | (v << 16) | (v << 8) | v : 0;
                }
                System.Runtime.InteropServices.Marshal.Copy(raw, 0, data.Scan0 + r * data.Stride, img.W);
            }
            bmp.UnlockBits(data);
            return bitmaps[img] = bmp;
        }

        // ---- mouse ----

        internal void Mouse(MouseEventArgs e, int kind)
        {
            MouseInside = true;
            mouseX = e.X; mouseY = e.Y;
            int b = e.Button == MouseButtons.Left ? 1 : e.Button == MouseButtons.Right ? 4 : e.Button == MouseButtons.Middle ? 2 : 0;
            if (kind > 0) buttons |= b;
            if (kind < 0) buttons &= ~b;
            if (drawing > 0)
            {
                ConvertCoordinatesWindowToImage(e.Y, e.X, out double r, out double c);
                events.Enqueue((kind, b, r, c));
            }
        }

        /// <summary>Image row and column under the pointer and the pressed button (1 left, 2 middle, 4 right).</summary>
        public void GetMposition(out int row, out int column, out int button)
        {
            if (!MouseInside || control.IsDisposed) throw new HalconException(2826, "Mouse pointer is outside the window");
            ConvertCoordinatesWindowToImage(mouseY, mouseX, out double r, out double c);
            row = (int)Math.Round(r); column = (int)Math.Round(c); button = buttons;
        }

        /// <summary>Waits for mouse events until handle returns true; the window is the user's until then.</summary>
        void Draw(Func<(int Kind, int Button, double Row, double Col), bool> handle)
        {
            drawing++;
            events.Clear();
            try
            {
                while (true)
                {
                    if (control.IsDisposed) throw new HalconException(5100, "Window closed while drawing");
                    Application.DoEvents();
                    if (events.Count == 0) { System.Threading.Thread.Sleep(10); continue; }
                    if (handle(events.Dequeue())) return;
                }
            }
            finally { drawing--; Preview = null; Changed(); }
        }

        void ShowPreview(HObject obj) { Preview = new Item { Obj = obj, Color = color, Fill = false, Width = lineWidth }; Changed(); }

        static Contour Outline(double r1, double c1, double r2, double c2) =>
            new Contour(new[] { r1, r1, r2, r2, r1 }, new[] { c1, c2, c2, c1, c1 });

        /// <summary>Left button: press at one corner, drag to the other; right button: finish (zeros when nothing was drawn).</summary>
        public void DrawRectangle1(out double row1, out double column1, out double row2, out double column2)
        {
            double r1 = 0, c1 = 0, r2 = 0, c2 = 0; bool down = false;
            Draw(ev =>
            {
                if (ev.Kind == 1 && ev.Button == 4) return true;
                if (ev.Kind == 1 && ev.Button == 1) { down = true; r1 = r2 = ev.Row; c1 = c2 = ev.Col; }
                else if (down) { r2 = ev.Row; c2 = ev.Col; if (ev.Kind < 0) down = false; }
                ShowPreview(new HXLDCont(new[] { Outline(Math.Min(r1, r2), Math.Min(c1, c2), Math.Max(r1, r2), Math.Max(c1, c2)) }));
                return false;
            });
            row1 = Math.Round(Math.Min(r1, r2)); column1 = Math.Round(Math.Min(c1, c2));
            row2 = Math.Round(Math.Max(r1, r2)); column2 = Math.Round(Math.Max(c1, c2));
        }

        /// <summary>Left button: press at the centre, drag out the radius; right button: finish.</summary>
        public void DrawCircle(out double row, out double column, out double radius)
        {
            double r0 = 0, c0 = 0, rad = 0; bool down = false;
            Draw(ev =>
            {
                if (ev.Kind == 1 && ev.Button == 4) return true;
                if (ev.Kind == 1 && ev.Button == 1) { down = true; r0 = ev.Row; c0 = ev.Col; rad = 0; }
                else if (down) { rad = Math.Sqrt((ev.Row - r0) * (ev.Row - r0) + (ev.Col - c0) * (ev.Col - c0)); if (ev.Kind < 0) down = false; }
                var circle = new HXLDCont();
                circle.GenCircleContourXld(r0, c0, Math.Max(rad, 0.5), 0, 2 * Math.PI, "positive", 1);
                ShowPreview(circle);
                return false;
            });
            row = Math.Round(r0); column = Math.Round(c0); radius = Math.Round(rad, 2);
        }

        /// <summary>Left clicks add control points, a right click ends; the closed polygon is returned.</summary>
        internal HXLDCont DrawPolygon(out HTuple rows, out HTuple columns)
        {
            var rs = new List<double>(); var cs = new List<double>();
            Draw(ev =>
            {
                if (ev.Kind == 1 && ev.Button == 4) return true;
                if (ev.Kind == 1 && ev.Button == 1) { rs.Add(Math.Round(ev.Row)); cs.Add(Math.Round(ev.Col)); }
                if (rs.Count > 0)
                    ShowPreview(new HXLDCont(new[] { new Contour(rs.Concat(new[] { ev.Row }).ToArray(), cs.Concat(new[] { ev.Col }).ToArray()) }));
                return false;
            });
            rows = new HTuple(rs.ToArray()); columns = new HTuple(cs.ToArray());
            return new HXLDCont(rs.Count > 0 ? new[] { new Contour(rs.Concat(new[] { rs[0] }).ToArray(), cs.Concat(new[] { cs[0] }).ToArray()) } : new Contour[0]);
        }
    }
}
