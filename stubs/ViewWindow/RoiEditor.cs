// Replacement for outside code: the ROI editor behind HWindow_Final.viewWindow (namespace
// ViewWindow.Model), written from the program's calls. It shows a list of ROIs over the window's
// image; with EditModel on and DrawModel off the user drags a ROI to move it or a handle to resize it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ChoiceTech.Halcon.Control;
using HalconDotNet;

namespace ViewWindow.Model
{
    public class RoiEditor
    {
        readonly HWindow_Final owner;
        List<ROI> rois = new List<ROI>();
        ROI active;
        int handle = -1;

        internal RoiEditor(HWindow_Final owner)
        {
            this.owner = owner;
            var control = owner.getHWindowControl();
            control.HalconWindow.Painted += Paint;
            control.MouseDown += (s, e) => Down(e);
            control.MouseMove += (s, e) => Move(e);
            control.MouseUp += (s, e) => handle = -1;
        }

        HalconDotNet.HWindow Window => owner.getHWindowControl().HalconWindow;

        void Show(List<ROI> list)
        {
            rois = list;
            owner.getHWindowControl().Invalidate();
        }

        internal void Forget() { rois = new List<ROI>(); active = null; }

        public void genRect1(double row1, double col1, double row2, double col2, ref List<ROI> list) => Add(new ROIRectangle1(row1, col1, row2, col2), list);
        public void genRect2(double row, double col, double phi, double length1, double length2, ref List<ROI> list) => Add(new ROIRectangle2(row, col, phi, length1, length2), list);
        public void genCircle(double row, double col, double radius, ref List<ROI> list) => Add(new ROICircle(row, col, radius), list);

        void Add(ROI roi, List<ROI> list)
        {
            list.Add(roi);
            active = roi;
            Show(list);
        }

        public void displayROI(List<ROI> list) => Show(list);

        public void displayHobject(HObject obj, string color) => owner.DispObj(obj, color);

        public void removeActiveROI(ref List<ROI> list)
        {
            if (active != null) list.Remove(active);
            active = null;
            Show(list);
        }

        double Tolerance()
        {
            Window.GetPart(out HTuple r1, out HTuple c1, out HTuple r2, out HTuple c2);
            return 8.0 * (c2.D - c1.D + 1) / Math.Max(1, owner.getHWindowControl().Width);
        }

        void Down(MouseEventArgs e)
        {
            if (!owner.EditModel || owner.DrawModel || e.Button != MouseButtons.Left) return;
            Window.ConvertCoordinatesWindowToImage(e.Y, e.X, out double row, out double col);
            double tol = Tolerance();
            handle = -1;
            foreach (var roi in rois.AsEnumerable().Reverse())
            {
                var hs = roi.Handles();
                for (int i = hs.Length - 1; i >= 0; i--)
                    if (Math.Abs(hs[i][0] - row) <= tol && Math.Abs(hs[i][1] - col) <= tol) { active = roi; handle = i; break; }
                if (handle < 0 && roi.getRegion().TestRegionPoint(row, col) == 1) { active = roi; handle = 0; }
                if (handle >= 0) break;
            }
            owner.getHWindowControl().Invalidate();
        }

        void Move(MouseEventArgs e)
        {
            if (handle < 0 || active == null || owner.DrawModel) return;
            Window.ConvertCoordinatesWindowToImage(e.Y, e.X, out double row, out double col);
            active.MoveHandle(handle, row, col);
            owner.getHWindowControl().Invalidate();
        }

        void Paint(Graphics g)
        {
            PointF At(double r, double c)
            {
                Window.ConvertCoordinatesImageToWindow(r, c, out double y, out double x);
                return new PointF((float)x, (float)y);
            }
            foreach (var roi in rois)
            {
                using (var pen = new Pen(roi == active ? Color.Cyan : Color.Blue, 1))
                {
                    var outline = roi.Outline();
                    outline.GetContourXld(out HTuple rows, out HTuple cols);
                    var pts = rows.ToDArr().Select((r, i) => At(r, cols[i].D)).ToArray();
                    if (pts.Length > 1) g.DrawLines(pen, pts);
                    foreach (var h in roi.Handles())
                    {
                        var p = At(h[0], h[1]);
                        g.DrawRectangle(pen, p.X - 3, p.Y - 3, 6, 6);
                    }
                }
            }
        }
    }
}
