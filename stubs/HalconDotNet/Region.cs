// Replacement for outside code: the region arithmetic behind HALCON's HRegion (HalconDotNet),
// written from HALCON's public operator reference. A region is a set of pixels kept as runs
// (row, first column, last column), sorted by row and column.
using System;
using System.Collections.Generic;
using System.Linq;

namespace HalconDotNet
{
    [Serializable]
    internal sealed class Region
    {
        internal readonly List<(int R, int A, int B)> Runs;

        internal Region(List<(int R, int A, int B)> runs) { Runs = runs; }
        internal static Region Empty => new Region(new List<(int, int, int)>());

        internal static Region Rect(double r1, double c1, double r2, double c2)
        {
            var runs = new List<(int, int, int)>();
            int a = (int)Math.Round(c1), b = (int)Math.Round(c2);
            for (int r = (int)Math.Round(r1); r <= (int)Math.Round(r2) && a <= b; r++) runs.Add((r, a, b));
            return new Region(runs);
        }

        internal static Region Circle(double row, double col, double radius)
        {
            var runs = new List<(int, int, int)>();
            for (int r = (int)Math.Ceiling(row - radius); r <= (int)Math.Floor(row + radius); r++)
            {
                double h = Math.Sqrt(Math.Max(0, radius * radius - (r - row) * (r - row)));
                int a = (int)Math.Ceiling(col - h - 1e-9), b = (int)Math.Floor(col + h + 1e-9);
                if (a <= b) runs.Add((r, a, b));
            }
            return new Region(runs);
        }

        /// <summary>Pixels whose centres lie inside the closed polygon (even-odd rule).</summary>
        internal static Region Polygon(double[] rows, double[] cols)
        {
            var runs = new List<(int, int, int)>();
            int n = rows.Length;
            if (n < 3) return new Region(runs);
            for (int r = (int)Math.Ceiling(rows.Min()); r <= (int)Math.Floor(rows.Max()); r++)
            {
                var xs = new List<double>();
                for (int i = 0; i < n; i++)
                {
                    int j = (i + 1) % n;
                    double ra = rows[i], rb = rows[j];
                    if ((ra <= r && rb > r) || (rb <= r && ra > r))
                        xs.Add(cols[i] + (r - ra) / (rb - ra) * (cols[j] - cols[i]));
                }
                xs.Sort();
                for (int k = 0; k + 1 < xs.Count; k += 2)
                {
                    int a = (int)Math.Ceiling(xs[k]), b = (int)Math.Floor(xs[k + 1]);
                    if (a <= b) runs.Add((r, a, b));
                }
            }
            return Normalize(runs);
        }

        internal static Region Rect2(double row, double col, double phi, double len1, double len2)
        {
            double s = Math.Sin(phi), c = Math.Cos(phi);
            var rr = new double[4]; var cc = new double[4];
            int k = 0;
            foreach (var (u, v) in new[] { (1, 1), (-1, 1), (-1, -1), (1, -1) })
            {
                rr[k] = row - u * len1 * s - v * len2 * c;
                cc[k] = col + u * len1 * c - v * len2 * s;
                k++;
            }
            return Polygon(rr, cc);
        }

        static Dictionary<int, List<(int A, int B)>> ByRow(Region g)
        {
            var d = new Dictionary<int, List<(int, int)>>();
            foreach (var (r, a, b) in g.Runs)
            {
                if (!d.TryGetValue(r, out var l)) d[r] = l = new List<(int, int)>();
                l.Add((a, b));
            }
            return d;
        }

        static Region Normalize(IEnumerable<(int R, int A, int B)> runs)
        {
            var res = new List<(int, int, int)>();
            foreach (var grp in runs.GroupBy(x => x.R).OrderBy(g => g.Key))
            {
                int? a0 = null, b0 = null;
                foreach (var (_, a, b) in grp.OrderBy(x => x.A))
                {
                    if (a0 == null) { a0 = a; b0 = b; }
                    else if (a <= b0 + 1) b0 = Math.Max(b0.Value, b);
                    else { res.Add((grp.Key, a0.Value, b0.Value)); a0 = a; b0 = b; }
                }
                if (a0 != null) res.Add((grp.Key, a0.Value, b0.Value));
            }
            return new Region(res);
        }

        internal static Region Union(IEnumerable<Region> regions) => Normalize(regions.SelectMany(g => g.Runs));

        internal Region Minus(Region other)
        {
            var o = ByRow(other);
            var res = new List<(int, int, int)>();
            foreach (var (r, a, b) in Runs)
            {
                var pieces = new List<(int A, int B)> { (a, b) };
                if (o.TryGetValue(r, out var cut))
                    foreach (var (ca, cb) in cut)
                        pieces = pieces.SelectMany(p => p.B < ca || p.A > cb ? new[] { p }
                            : new[] { (p.A, ca - 1), (cb + 1, p.B) }.Where(q => q.Item1 <= q.Item2)).ToList();
                res.AddRange(pieces.Select(p => (r, p.A, p.B)));
            }
            return new Region(res);
        }

        internal Region Intersect(Region other)
        {
            var o = ByRow(other);
            var res = new List<(int, int, int)>();
            foreach (var (r, a, b) in Runs)
                if (o.TryGetValue(r, out var l))
                    foreach (var (ca, cb) in l)
                        if (Math.Max(a, ca) <= Math.Min(b, cb)) res.Add((r, Math.Max(a, ca), Math.Min(b, cb)));
            return Normalize(res);
        }

        internal bool Contains(int r, int c)
        {
            int lo = 0, hi = Runs.Count - 1;
            while (lo <= hi)
            {
                int m = (lo + hi) / 2;
                var x = Runs[m];
                if (x.R < r || (x.R == r && x.B < c)) lo = m + 1;
                else if (x.R > r || x.A > c) hi = m - 1;
                else return true;
            }
            return false;
        }

        internal long Area => Runs.Sum(x => (long)(x.B - x.A + 1));

        internal void Center(out double row, out double col)
        {
            double sr = 0, sc = 0, n = 0;
            foreach (var (r, a, b) in Runs)
            {
                int len = b - a + 1;
                n += len; sr += (double)r * len; sc += (a + b) / 2.0 * len;
            }
            row = n > 0 ? sr / n : 0; col = n > 0 ? sc / n : 0;
        }

        internal void Bounds(out int r1, out int c1, out int r2, out int c2)
        {
            if (Runs.Count == 0) { r1 = c1 = r2 = c2 = 0; return; }
            r1 = Runs[0].R; r2 = Runs[Runs.Count - 1].R;
            c1 = Runs.Min(x => x.A); c2 = Runs.Max(x => x.B);
        }

        /// <summary>Affine transformation with nearest-neighbour sampling of the source pixels.</summary>
        internal Region Transform(double[] m)
        {
            if (Runs.Count == 0) return Empty;
            Bounds(out int r1, out int c1, out int r2, out int c2);
            double det = m[0] * m[4] - m[1] * m[3];
            if (Math.Abs(det) < 1e-12) return Empty;
            double[] inv = { m[4] / det, -m[1] / det, 0, -m[3] / det, m[0] / det, 0 };
            inv[2] = -(inv[0] * m[2] + inv[1] * m[5]);
            inv[5] = -(inv[3] * m[2] + inv[4] * m[5]);
            var pr = new List<double>(); var pc = new List<double>();
            foreach (var (rr, cc) in new[] { (r1 - 1, c1 - 1), (r1 - 1, c2 + 1), (r2 + 1, c1 - 1), (r2 + 1, c2 + 1) })
            {
                pr.Add(m[0] * rr + m[1] * cc + m[2]);
                pc.Add(m[3] * rr + m[4] * cc + m[5]);
            }
            var runs = new List<(int, int, int)>();
            for (int r = (int)Math.Floor(pr.Min()); r <= (int)Math.Ceiling(pr.Max()); r++)
            {
                int start = int.MinValue;
                int cEnd = (int)Math.Ceiling(pc.Max());
                for (int c = (int)Math.Floor(pc.Min()); c <= cEnd + 1; c++)
                {
                    bool inside = c <= cEnd && Contains((int)Math.Round(inv[0] * r + inv[1] * c + inv[2]), (int)Math.Round(inv[3] * r + inv[4] * c + inv[5]));
                    if (inside && start == int.MinValue) start = c;
                    if (!inside && start != int.MinValue) { runs.Add((r, start, c - 1)); start = int.MinValue; }
                }
            }
            return new Region(runs);
        }

        /// <summary>The pixels of the region with a 4-neighbour outside it.</summary>
        internal IEnumerable<(int R, int C)> Border()
        {
            foreach (var (r, a, b) in Runs)
                for (int c = a; c <= b; c++)
                    if (c == a || c == b || !Contains(r - 1, c) || !Contains(r + 1, c))
                        yield return (r, c);
        }
    }
}
