// Replacement for outside code: the ROI classes of the HWindow_Final control library
// (namespace ViewWindow.Model), written from the program's calls. A ROI is a shape the user
// can move by its centre handle and resize by its other handles; getRegion gives its pixels.
using System;
using HalconDotNet;

namespace ViewWindow.Model
{
    [Serializable]
    public abstract class ROI
    {
        public abstract HRegion getRegion();
        /// <summary>Handle places (row, column); handle 0 is the centre, which moves the whole ROI.</summary>
        internal abstract double[][] Handles();
        internal abstract void MoveHandle(int handle, double row, double column);
        internal abstract HXLDCont Outline();
    }

    [Serializable]
    public class ROIRectangle1 : ROI
    {
        double row1, col1, row2, col2;
        public ROIRectangle1(double row1, double col1, double row2, double col2)
        {
            this.row1 = Math.Min(row1, row2); this.col1 = Math.Min(col1, col2);
            this.row2 = Math.Max(row1, row2); this.col2 = Math.Max(col1, col2);
        }

        public override HRegion getRegion() => new HRegion(row1, col1, row2, col2);

        internal override double[][] Handles() => new[]
        {
            new[] { (row1 + row2) / 2, (col1 + col2) / 2 },
            new[] { row1, col1 }, new[] { row1, col2 }, new[] { row2, col2 }, new[] { row2, col1 },
        };

        internal override void MoveHandle(int handle, double row, double column)
        {
            switch (handle)
            {
                case 0:
                    double dr = row - (row1 + row2) / 2, dc = column - (col1 + col2) / 2;
                    row1 += dr; row2 += dr; col1 += dc; col2 += dc;
                    break;
                case 1: row1 = row; col1 = column; break;
                case 2: row1 = row; col2 = column; break;
                case 3: row2 = row; col2 = column; break;
                default: row2 = row; col1 = column; break;
            }
            if (row1 > row2) { double t = row1; row1 = row2; row2 = t; }
            if (col1 > col2) { double t = col1; col1 = col2; col2 = t; }
        }

        internal override HXLDCont Outline()
        {
            var c = new HXLDCont();
            c.GenContourPolygonXld(new[] { row1, row1, row2, row2, row1 }, new[] { col1, col2, col2, col1, col1 });
            return c;
        }
    }

    /// <summary>A rotated rectangle: centre, angle Phi of the first axis, half lengths Length1 and Length2.</summary>
    [Serializable]
    public class ROIRectangle2 : ROI
    {
        double row, col, phi, length1, length2;
        public ROIRectangle2(double row, double col, double phi, double length1, double length2)
        {
            this.row = row; this.col = col; this.phi = phi; this.length1 = length1; this.length2 = length2;
        }

        public override HRegion getRegion()
        {
            var r = new HRegion();
            r.GenRectangle2(row, col, phi, length1, length2);
            return r;
        }

        internal override double[][] Handles() => new[]
        {
            new[] { row, col },
            new[] { row - length1 * Math.Sin(phi), col + length1 * Math.Cos(phi) },
            new[] { row - length2 * Math.Cos(phi), col - length2 * Math.Sin(phi) },
        };

        internal override void MoveHandle(int handle, double r, double c)
        {
            if (handle == 0) { row = r; col = c; }
            else if (handle == 1) { length1 = Math.Max(1, Math.Sqrt((r - row) * (r - row) + (c - col) * (c - col))); phi = Math.Atan2(row - r, c - col); }
            else length2 = Math.Max(1, Math.Abs((r - row) * -Math.Cos(phi) + (c - col) * -Math.Sin(phi)));
        }

        internal override HXLDCont Outline()
        {
            double s = Math.Sin(phi), k = Math.Cos(phi);
            var rs = new double[5]; var cs = new double[5];
            var signs = new[] { (1, 1), (-1, 1), (-1, -1), (1, -1), (1, 1) };
            for (int i = 0; i < 5; i++)
            {
                rs[i] = row - signs[i].Item1 * length1 * s - signs[i].Item2 * length2 * k;
                cs[i] = col + signs[i].Item1 * length1 * k - signs[i].Item2 * length2 * s;
            }
            var c = new HXLDCont();
            c.GenContourPolygonXld(rs, cs);
            return c;
        }
    }

    [Serializable]
    public class ROICircle : ROI
    {
        double row, col, radius;
        public ROICircle(double row, double col, double radius) { this.row = row; this.col = col; this.radius = radius; }

        public override HRegion getRegion()
        {
            var r = new HRegion();
            r.GenCircle(row, col, radius);
            return r;
        }

        internal override double[][] Handles() => new[] { new[] { row, col }, new[] { row, col + radius } };

        internal override void MoveHandle(int handle, double r, double c)
        {
            if (handle == 0) { row = r; col = c; }
            else radius = Math.Max(1, Math.Sqrt((r - row) * (r - row) + (c - col) * (c - col)));
        }

        internal override HXLDCont Outline()
        {
            var c = new HXLDCont();
            c.GenCircleContourXld(row, col, radius, 0, 2 * Math.PI, "positive", 1);
            return c;
        }
    }
}
