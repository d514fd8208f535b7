// Replacement for outside code: the HOperatorSet operators (HalconDotNet) that the program calls,
// written from HALCON's public operator reference. Window handles are the HWindow stand-in.
using System;
using System.Linq;

namespace HalconDotNet
{
    public static class HOperatorSet
    {
        public static void TupleSortIndex(HTuple tuple, out HTuple indices) { indices = HTuple.SortIndex(tuple); }

        public static void AreaCenter(HObject regions, out HTuple area, out HTuple row, out HTuple column) =>
            area = new HRegion(regions).AreaCenter(out row, out column);

        public static void GenCrossContourXld(out HObject cross, HTuple row, HTuple column, HTuple size, HTuple angle)
        {
            var c = new HXLDCont();
            c.GenCrossContourXld(row, column, size, angle.D);
            cross = c;
        }

        /// <summary>System settings: "flush_graphic" "true" shows each display call at once, "false" holds drawing until the message loop runs.</summary>
        public static void SetSystem(HTuple systemParameter, HTuple value)
        {
            if (systemParameter.S == "flush_graphic") HWindow.FlushGraphic = value.S == "true";
        }

        public static void SetColor(HTuple windowHandle, HTuple color) => HWindow.Of(windowHandle).SetColor(color);
        public static void SetDraw(HTuple windowHandle, HTuple mode) => HWindow.Of(windowHandle).SetDraw(mode);
        public static void SetLineStyle(HTuple windowHandle, HTuple style) => HWindow.Of(windowHandle).SetLineStyle(style);
        public static void DispObj(HObject objectVal, HTuple windowHandle) => HWindow.Of(windowHandle).DispObj(objectVal);

        public static void GetMposition(HTuple windowHandle, out HTuple row, out HTuple column, out HTuple button)
        {
            HWindow.Of(windowHandle).GetMposition(out int r, out int c, out int b);
            row = r; column = c; button = b;
        }

        public static void GetPart(HTuple windowHandle, out HTuple row1, out HTuple column1, out HTuple row2, out HTuple column2) =>
            HWindow.Of(windowHandle).GetPart(out row1, out column1, out row2, out column2);

        /// <summary>
        /// Interactive NURBS drawing: left clicks place the control points, a right click ends. The
        /// control polygon (closed) stands for the curve; all weights are 1.
        /// </summary>
        public static void DrawNurbs(out HObject contour, HTuple windowHandle, HTuple rotate, HTuple move, HTuple scale, HTuple keepRatio, HTuple degree,
            out HTuple rows, out HTuple cols, out HTuple weights)
        {
            contour = HWindow.Of(windowHandle).DrawPolygon(out rows, out cols);
            weights = HTuple.TupleGenConst(rows.Length, 1.0);
        }
    }
}
