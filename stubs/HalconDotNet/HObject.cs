// Replacement for outside code: HALCON's iconic objects (HObject, HRegion, HXLD, HXLDCont) in
// HalconDotNet, written from the program's calls and HALCON's public operator reference.
// An object is a tuple of iconic elements: regions, contours or images; an uninitialized one has none.
using System;
using System.Collections.Generic;
using System.Linq;

namespace HalconDotNet
{
    [Serializable]
    internal sealed class Contour
    {
        internal readonly double[] R, C;
        internal Contour(double[] r, double[] c) { R = r; C = c; }

        internal double Length()
        {
            double l = 0;
            for (int i = 1; i < R.Length; i++) l += Math.Sqrt((R[i] - R[i - 1]) * (R[i] - R[i - 1]) + (C[i] - C[i - 1]) * (C[i] - C[i - 1]));
            return l;
        }

        /// <summary>Area enclosed by the contour (closed automatically) and its centre.</summary>
        internal double Area(out double row, out double col)
        {
            double a = 0, sr = 0, sc = 0;
            int n = R.Length;
            for (int i = 0; i < n; i++)
            {
                int j = (i + 1) % n;
                double cross = C[i] * R[j] - C[j] * R[i];
                a += cross; sc += (C[i] + C[j]) * cross; sr += (R[i] + R[j]) * cross;
            }
            a /= 2;
            if (Math.Abs(a) < 1e-12) { row = R.Average(); col = C.Average(); return 0; }
            row = sr / (6 * a); col = sc / (6 * a);
            return Math.Abs(a);
        }

        internal double Circularity()
        {
            double f = Area(out double row, out double col);
            double max = 0;
            for (int i = 0; i < R.Length; i++) max = Math.Max(max, (R[i] - row) * (R[i] - row) + (C[i] - col) * (C[i] - col));
            return max > 0 ? Math.Min(1.0, f / (max * Math.PI)) : 0;
        }

        internal Contour Transform(double[] m) =>
            new Contour(R.Select((r, i) => m[0] * r + m[1] * C[i] + m[2]).ToArray(), R.Select((r, i) => m[3] * r + m[4] * C[i] + m[5]).ToArray());
    }

    [Serializable]
    public class HObject : IDisposable
    {
        internal List<object> Items;

        public HObject() { }
        public HObject(HObject obj) { Items = obj?.Items == null ? null : new List<object>(obj.Items); }
        internal HObject(IEnumerable<object> items) { Items = items.ToList(); }

        public bool IsInitialized() => Items != null;
        public virtual void Dispose() { Items = null; }
        public void GenEmptyObj() { Items = new List<object>(); }
        public int CountObj() => Items?.Count ?? 0;
        public HObject SelectObj(int index) => new HObject(new[] { Need()[index - 1] });

        internal List<object> Need()
        {
            if (Items == null) throw new HalconException(4051, "Object is not initialized (uninitialized iconic parameter)");
            return Items;
        }
        internal IEnumerable<Region> Regions() => Need().OfType<Region>();
        internal IEnumerable<Contour> Contours() => Need().OfType<Contour>();
        internal IEnumerable<ImageData> Images() => Need().OfType<ImageData>();

        public void DispObj(HWindow windowHandle) => windowHandle.DispObj(this);

        public HObject ConcatObj(HObject other) => new HObject(Need().Concat(other.Need()));
    }

    [Serializable]
    public class HRegion : HObject
    {
        public HRegion() { }
        public HRegion(HObject obj) : base(obj) { }
        public HRegion(double row1, double column1, double row2, double column2) { GenRectangle1(row1, column1, row2, column2); }
        internal HRegion(IEnumerable<Region> regions) : base(regions.Cast<object>()) { }

        internal Region Single => Regions().Any() ? Region.Union(Regions()) : Region.Empty;

        public void GenEmptyRegion() { Items = new List<object> { Region.Empty }; }
        public void GenRectangle1(HTuple row1, HTuple column1, HTuple row2, HTuple column2) =>
            Items = Enumerable.Range(0, row1.Length).Select(i => (object)Region.Rect(row1[i], column1[i], row2[i], column2[i])).ToList();
        public void GenRectangle2(double row, double column, double phi, double length1, double length2) =>
            Items = new List<object> { Region.Rect2(row, column, phi, length1, length2) };
        public void GenCircle(HTuple row, HTuple column, HTuple radius) =>
            Items = Enumerable.Range(0, row.Length).Select(i => (object)Region.Circle(row[i], column[i], radius[radius.Length == 1 ? 0 : i])).ToList();
        public void GenRegionPolygonFilled(HTuple rows, HTuple columns) =>
            Items = new List<object> { Region.Polygon(rows.ToDArr(), columns.ToDArr()) };

        public HRegion Union2(HRegion region2)
        {
            Region other = region2.Single;
            return new HRegion(Regions().Select(g => Region.Union(new[] { g, other })));
        }

        public HRegion Difference(HRegion sub)
        {
            Region other = sub.Single;
            return new HRegion(Regions().Select(g => g.Minus(other)));
        }

        public HRegion Intersection(HRegion region2)
        {
            Region other = region2.Single;
            return new HRegion(Regions().Select(g => g.Intersect(other)));
        }

        public HTuple AreaCenter(out HTuple row, out HTuple column)
        {
            var rs = Regions().ToList();
            var area = new HTuple(); row = new HTuple(); column = new HTuple();
            foreach (var g in rs)
            {
                g.Center(out double r, out double c);
                area = area.TupleConcat((int)g.Area); row = row.TupleConcat(r); column = column.TupleConcat(c);
            }
            return area;
        }

        /// <summary>
        /// Gives one box around the union of all regions, unlike HALCON's smallest_rectangle1,
        /// which gives one rectangle for each input region.
        /// </summary>
        public void SmallestRectangle1(out int row1, out int column1, out int row2, out int column2) =>
            Single.Bounds(out row1, out column1, out row2, out column2);

        public HRegion MoveRegion(int row, int column) =>
            new HRegion(Regions().Select(g => new Region(g.Runs.Select(x => (x.R + row, x.A + column, x.B + column)).ToList())));

        /// <summary>
        /// The interpolate argument is ignored in this stub. HALCON uses it to choose between
        /// nearest-neighbour and constant interpolation.
        /// </summary>
        public HRegion AffineTransRegion(HHomMat2D homMat2D, string interpolate) =>
            new HRegion(Regions().Select(g => g.Transform(homMat2D.M)));

        public int TestRegionPoint(HTuple row, HTuple column) =>
            Regions().Any(g => g.Contains((int)Math.Round(row.D), (int)Math.Round(column.D))) ? 1 : 0;
    }

    [Serializable]
    public class HXLD : HObject
    {
        public HXLD() { }
        public HXLD(HObject obj) : base(obj) { }
        internal HXLD(IEnumerable<Contour> contours) : base(contours.Cast<object>()) { }
    }

    [Serializable]
    public class HXLDCont : HXLD
    {
        public HXLDCont() { }
        public HXLDCont(HObject obj) : base(obj) { }
        internal HXLDCont(IEnumerable<Contour> contours) : base(contours) { }

        /// <summary>
        /// Keeps only contours, so regions or images in other are dropped here, whereas HALCON's
        /// concat_obj appends any iconic object.
        /// </summary>
        public new HXLDCont ConcatObj(HObject other) => new HXLDCont(Contours().Concat(other.Contours()));

        public HTuple LengthXld() => new HTuple(Contours().Select(c => c.Length()).ToArray());

        public HXLDCont SelectShapeXld(HTuple features, string operation, HTuple min, HTuple max)
        {
            bool Keep(Contour c, int i)
            {
                // Only "contlength" and "circularity" are computed, and any other feature name
                // throws here, while HALCON's select_shape_xld accepts many more features.
                double v = features[i].S == "contlength" ? c.Length()
                         : features[i].S == "circularity" ? c.Circularity()
                         : throw new HalconException(1302, "Wrong value of control parameter 1: " + features[i].S);
                return v >= min[min.Length == 1 ? 0 : i] && v <= max[max.Length == 1 ? 0 : i];
            }
            var idx = Enumerable.Range(0, features.Length);
            return new HXLDCont(Contours().Where(c => operation == "or" ? idx.Any(i => Keep(c, i)) : idx.All(i => Keep(c, i))));
        }

        /// <summary>
        /// Algebraic least-squares circle per contour, leaving out ClippingEndPoints points at each
        /// end; PointOrder tells whether the points run with ("positive") or against the angle.
        /// </summary>
        public void FitCircleContourXld(string algorithm, int maxNumPoints, double maxClosureDist, int clippingEndPoints, int iterations, double clippingFactor,
            out HTuple row, out HTuple column, out HTuple radius, out HTuple startPhi, out HTuple endPhi, out HTuple pointOrder)
        {
            // algorithm, maxNumPoints, maxClosureDist, iterations and clippingFactor are not used.
            // Every contour gets the plain algebraic fit, and closure is tested with a fixed 1e-6
            // distance. HALCON's fit_circle_contour_xld uses these arguments for robust or
            // geometric fitting, outlier clipping and the closure tolerance.
            row = new HTuple(); column = new HTuple(); radius = new HTuple();
            startPhi = new HTuple(); endPhi = new HTuple(); pointOrder = new HTuple();
            foreach (var c in Contours())
            {
                int n = c.R.Length, lo = Math.Min(clippingEndPoints, n / 2), hi = n - lo;
                if (hi - lo < 3) continue;
                double sx = 0, sy = 0, sxx = 0, syy = 0, sxy = 0, sxz = 0, syz = 0, sz = 0, m = hi - lo;
                for (int i = lo; i < hi; i++)
                {
                    double x = c.C[i], y = c.R[i], z = x * x + y * y;
                    sx += x; sy += y; sxx += x * x; syy += y * y; sxy += x * y; sxz += x * z; syz += y * z; sz += z;
                }
                // Solve [sxx sxy sx; sxy syy sy; sx sy m] * [a b c] = -[sxz syz sz] for x²+y²+ax+by+c=0.
                double[,] A = { { sxx, sxy, sx }, { sxy, syy, sy }, { sx, sy, m } };
                double[] v = { -sxz, -syz, -sz };
                double[] s = Linear.Solve(A, v);
                if (s == null) continue;
                double cx = -s[0] / 2, cy = -s[1] / 2, rr = Math.Sqrt(Math.Max(0, cx * cx + cy * cy - s[2]));
                double a0 = Math.Atan2(-(c.R[lo] - cy), c.C[lo] - cx), a1 = Math.Atan2(-(c.R[hi - 1] - cy), c.C[hi - 1] - cx);
                double turn = 0;
                for (int i = lo + 1; i < hi; i++)
                {
                    double p = Math.Atan2(-(c.R[i] - cy), c.C[i] - cx), q = Math.Atan2(-(c.R[i - 1] - cy), c.C[i - 1] - cx);
                    turn += Math.IEEERemainder(p - q, 2 * Math.PI);
                }
                bool closed = n > 2 && Math.Abs(c.R[0] - c.R[n - 1]) + Math.Abs(c.C[0] - c.C[n - 1]) < 1e-6;
                row = row.TupleConcat(cy); column = column.TupleConcat(cx); radius = radius.TupleConcat(rr);
                startPhi = startPhi.TupleConcat(closed ? 0.0 : a0);
                endPhi = endPhi.TupleConcat(closed ? 2 * Math.PI : a1);
                pointOrder = pointOrder.TupleConcat(turn >= 0 ? "positive" : "negative");
            }
        }

        /// <summary>Circle arcs from StartPhi to EndPhi (counter-clockwise in the image), points every Resolution pixels.</summary>
        public void GenCircleContourXld(HTuple row, HTuple column, HTuple radius, HTuple startPhi, HTuple endPhi, HTuple pointOrder, double resolution)
        {
            var list = new List<Contour>();
            for (int i = 0; i < row.Length; i++)
            {
                double a0 = startPhi[i], a1 = endPhi[i], r = radius[i];
                bool positive = pointOrder[pointOrder.Length == 1 ? 0 : i].S == "positive";
                double span = positive ? a1 - a0 : a0 - a1;
                while (span <= 0) span += 2 * Math.PI;
                int n = Math.Max(4, (int)Math.Ceiling(span * r / Math.Max(resolution, 0.01)));
                var rs = new double[n + 1]; var cs = new double[n + 1];
                for (int k = 0; k <= n; k++)
                {
                    double a = a0 + (positive ? 1 : -1) * span * k / n;
                    rs[k] = row[i] - r * Math.Sin(a); cs[k] = column[i] + r * Math.Cos(a);
                }
                list.Add(new Contour(rs, cs));
            }
            Items = list.Cast<object>().ToList();
        }

        public void GenContourPolygonXld(HTuple row, HTuple col) { Items = new List<object> { new Contour(row.ToDArr(), col.ToDArr()) }; }

        public void GenCrossContourXld(HTuple row, HTuple col, HTuple size, double angle)
        {
            Items = Cross(row, col, size, angle).Cast<object>().ToList();
        }

        internal static IEnumerable<Contour> Cross(HTuple row, HTuple col, HTuple size, double angle)
        {
            for (int i = 0; i < row.Length; i++)
            {
                double h = size[size.Length == 1 ? 0 : i] / 2.0, s = Math.Sin(angle) * h, c = Math.Cos(angle) * h, r = row[i], k = col[i];
                // One contour per point: along one arm, back to the centre, then along the other.
                yield return new Contour(new[] { r - s, r + s, r, r - c, r + c }, new[] { k + c, k - c, k, k - s, k + s });
            }
        }

        public HXLDCont AffineTransContourXld(HHomMat2D homMat2D) => new HXLDCont(Contours().Select(c => c.Transform(homMat2D.M)));

        public void GetContourXld(out HTuple row, out HTuple col)
        {
            var c = Contours().FirstOrDefault() ?? throw new HalconException(4051, "No contour");
            row = new HTuple(c.R); col = new HTuple(c.C);
        }
    }

    internal static class Linear
    {
        /// <summary>Gaussian elimination with partial pivoting; null when the system is singular.</summary>
        internal static double[] Solve(double[,] a, double[] b)
        {
            int n = b.Length;
            var m = (double[,])a.Clone(); var v = (double[])b.Clone();
            for (int i = 0; i < n; i++)
            {
                int p = i;
                for (int k = i + 1; k < n; k++) if (Math.Abs(m[k, i]) > Math.Abs(m[p, i])) p = k;
                if (Math.Abs(m[p, i]) < 1e-12) return null;
                for (int k = 0; k < n; k++) { double t = m[i, k]; m[i, k] = m[p, k]; m[p, k] = t; }
                { double t = v[i]; v[i] = v[p]; v[p] = t; }
                for (int k = i + 1; k < n; k++)
                {
                    double f = m[k, i] / m[i, i];
                    for (int j = i; j < n; j++) m[k, j] -= f * m[i, j];
                    v[k] -= f * v[i];
                }
            }
            var x = new double[n];
            for (int i = n - 1; i >= 0; i--)
            {
                double s = v[i];
                for (int j = i + 1; j < n; j++) s -= m[i, j] * x[j];
                x[i] = s / m[i, i];
            }
            return x;
        }
    }
}
