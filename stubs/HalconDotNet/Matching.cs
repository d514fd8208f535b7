// Replacement for outside code: HALCON's shape-based and NCC template matching (HShapeModel,
// HNCCModel in HalconDotNet), written from the program's calls and HALCON's public operator
// reference. The model comes from the template image's domain, its origin is the centre of
// gravity of that domain; the search runs coarse to fine over an image pyramid. In HALCON the
// number of pyramid levels changes speed and robustness, not where a match is: this replacement
// always takes its own depth (up to Level.ModelLevels, while the model keeps enough points),
// whatever NumLevels asks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace HalconDotNet
{
    /// <summary>One pyramid level of an image: grey values and the domain as a mask.</summary>
    internal sealed class Level
    {
        internal int W, H;
        internal float[] P;
        internal bool[] Dom;

        internal static Level From(ImageData d)
        {
            var dom = new bool[d.W * d.H];
            foreach (var (r, a, b) in d.Domain.Runs)
                for (int c = Math.Max(0, a); c <= Math.Min(d.W - 1, b); c++)
                    if (r >= 0 && r < d.H) dom[r * d.W + c] = true;
            return new Level { W = d.W, H = d.H, P = d.P, Dom = dom };
        }

        /// <summary>The replacement's own pyramid depth for a model, whatever NumLevels asks.</summary>
        internal const int ModelLevels = 6;

        /// <summary>Halves the size by 2x2 means; a pixel is in the domain when all (model) or any (search) of its four are.</summary>
        internal Level Down(bool all)
        {
            var n = new Level { W = W / 2, H = H / 2 };
            n.P = new float[n.W * n.H]; n.Dom = new bool[n.W * n.H];
            for (int r = 0; r < n.H; r++)
                for (int c = 0; c < n.W; c++)
                {
                    int i = 2 * r * W + 2 * c;
                    n.P[r * n.W + c] = (P[i] + P[i + 1] + P[i + W] + P[i + W + 1]) / 4;
                    n.Dom[r * n.W + c] = all ? Dom[i] && Dom[i + 1] && Dom[i + W] && Dom[i + W + 1] : Dom[i] || Dom[i + 1] || Dom[i + W] || Dom[i + W + 1];
                }
            return n;
        }

        /// <summary>Sobel gradient (row, column) divided by 4, so a step edge of height h gives about h.</summary>
        internal void Gradient(int r, int c, out float gr, out float gc)
        {
            int i = r * W + c;
            gc = (P[i - W + 1] + 2 * P[i + 1] + P[i + W + 1] - P[i - W - 1] - 2 * P[i - 1] - P[i + W - 1]) / 4f;
            gr = (P[i + W - 1] + 2 * P[i + W] + P[i + W + 1] - P[i - W - 1] - 2 * P[i - W] - P[i - W + 1]) / 4f;
        }

        internal static List<Level> Pyramid(ImageData d, int levels, bool all)
        {
            var list = new List<Level> { From(d) };
            while (list.Count < levels && list.Last().W >= 8 && list.Last().H >= 8) list.Add(list.Last().Down(all));
            return list;
        }
    }

    /// <summary>One match hypothesis: origin position in the level's coordinates, angle, scale and score.</summary>
    internal struct Pose
    {
        internal double R, C, A, S, Score;
    }

    /// <summary>The coarse-to-fine search both model kinds share; a model scores a pose at a level.</summary>
    internal abstract class Matcher
    {
        internal double AngleStart, AngleExtent, ScaleMin = 1, ScaleMax = 1, Radius;
        internal string Metric;

        internal abstract int LevelCount { get; }
        internal abstract double LevelRadius(int level);
        internal abstract void Prepare(ImageData image, int levels);
        internal abstract double Score(int level, double r, double c, double a, double s, double minScore, double greediness);

        static IEnumerable<double> Steps(double from, double to, double step)
        {
            if (to - from < 1e-9) { yield return (from + to) / 2; yield break; }
            int n = Math.Max(1, (int)Math.Ceiling((to - from) / step));
            for (int i = 0; i <= n; i++) yield return from + (to - from) * i / n;
        }

        internal List<Pose> Find(ImageData image, double angleStart, double angleExtent, double scaleMin, double scaleMax, double minScore,
            int numMatches, double maxOverlap, bool subPixel, HTuple numLevels, double greediness)
        {
            double a0 = Math.Max(angleStart, AngleStart), a1 = Math.Min(angleStart + angleExtent, AngleStart + AngleExtent);
            double s0 = Math.Max(scaleMin, ScaleMin), s1 = Math.Min(scaleMax, ScaleMax);
            var found = new List<Pose>();
            if (a1 < a0 - 1e-9 || s1 < s0 - 1e-9) return found;
            int top = LevelCount;
            int lowest = numLevels.Length > 1 ? Math.Min(top, Math.Max(1, Math.Abs(numLevels[1].I))) : 1;
            bool trackOn = numLevels.Length > 1 && numLevels[1].I < 0;
            Prepare(image, top);
            var dom = Level.Pyramid(image, top, false);
            top = Math.Min(top, dom.Count);
            int L = top - 1;
            double step = Math.Atan(1.0 / Math.Max(2, LevelRadius(L))), sstep = 1.0 / Math.Max(2, LevelRadius(L));
            var cands = new List<Pose>();
            double coarseMin = minScore * (top > 1 ? 0.75 : 1.0);
            var poses = Steps(a0, a1, step).SelectMany(a => Steps(s0, s1, sstep).Select(s => (a, s))).ToList();
            var lv = dom[L];
            for (int r = 0; r < lv.H; r++)
                for (int c = 0; c < lv.W; c++)
                {
                    if (!lv.Dom[r * lv.W + c]) continue;
                    Pose best = new Pose { Score = -1 };
                    foreach (var (a, s) in poses)
                    {
                        double sc = Score(L, r, c, a, s, coarseMin, greediness);
                        if (sc > best.Score) best = new Pose { R = r, C = c, A = a, S = s, Score = sc };
                    }
                    if (best.Score >= coarseMin) cands.Add(best);
                }
            cands = Suppress(cands.OrderByDescending(p => p.Score), Math.Max(2, LevelRadius(L) * 0.5), 0).Take(64).ToList();
            for (int l = L - 1; l >= 0; l--)
            {
                double st = Math.Atan(1.0 / Math.Max(2, LevelRadius(l))), ss = 1.0 / Math.Max(2, LevelRadius(l));
                double lmin = l + 1 >= lowest ? minScore * (l > 0 ? 0.75 : 1.0) : minScore;
                var next = new List<Pose>();
                foreach (var p in cands)
                {
                    if (l + 1 < lowest && !trackOn) { next.Add(Up(p)); continue; }
                    var q = Refine(l, Up(p), 2, st * 2, ss * 2, a0, a1, s0, s1, greediness);
                    if (q.Score >= lmin) next.Add(q);
                    else if (l + 1 < lowest) next.Add(Up(p));
                }
                cands = Suppress(next.OrderByDescending(p => p.Score), Math.Max(2, LevelRadius(l) * 0.5), 0).ToList();
            }
            foreach (var p0 in cands)
            {
                var p = Refine(0, p0, 1, Math.Atan(1.0 / Math.Max(2, Radius)) / 2, 0.5 / Math.Max(2, Radius), a0, a1, s0, s1, 0);
                if (subPixel) p = Interpolate(p, a0, a1, s0, s1);
                if (p.Score >= minScore) found.Add(p);
            }
            // Overlap is judged here by circles of the model radius times the scale. HALCON
            // compares the smallest enclosing rectangles of the matches instead, so close matches
            // of long, thin models may be kept or dropped differently.
            var result = Suppress(found.OrderByDescending(p => p.Score), 0.5, maxOverlap).ToList();
            return numMatches > 0 ? result.Take(numMatches).ToList() : result;
        }

        static Pose Up(Pose p) => new Pose { R = 2 * p.R + 0.5, C = 2 * p.C + 0.5, A = p.A, S = p.S, Score = p.Score };

        Pose Refine(int level, Pose p, int radius, double angleSpan, double scaleSpan, double a0, double a1, double s0, double s1, double greediness)
        {
            Pose best = new Pose { Score = -1 };
            double st = Math.Atan(1.0 / Math.Max(2, LevelRadius(level))), ss = 1.0 / Math.Max(2, LevelRadius(level));
            var angles = Steps(Math.Max(a0, p.A - angleSpan), Math.Min(a1, p.A + angleSpan), st / 2).ToList();
            var scales = Steps(Math.Max(s0, p.S - scaleSpan), Math.Min(s1, p.S + scaleSpan), ss / 2).ToList();
            int rc = (int)Math.Round(p.R), cc = (int)Math.Round(p.C);
            for (int r = rc - radius; r <= rc + radius; r++)
                for (int c = cc - radius; c <= cc + radius; c++)
                    foreach (double a in angles)
                        foreach (double s in scales)
                        {
                            double sc = Score(level, r, c, a, s, 0, greediness);
                            if (sc > best.Score) best = new Pose { R = r, C = c, A = a, S = s, Score = sc };
                        }
            return best;
        }

        /// <summary>Sub-pixel position, angle and scale, each from a parabola through the neighbouring scores at the values found so far.</summary>
        Pose Interpolate(Pose p, double a0, double a1, double s0, double s1)
        {
            double Vertex(Func<double, double> f, double h)
            {
                double m = f(-h), z = f(0), q = f(h), den = m - 2 * z + q;
                return den < -1e-9 ? Math.Max(-h, Math.Min(h, h * (m - q) / (2 * den))) : 0;
            }
            double ast = Math.Atan(1.0 / Math.Max(2, Radius)) / 2, sst = 0.5 / Math.Max(2, Radius);
            var q0 = p;
            q0.R += Vertex(d => Score(0, q0.R + d, q0.C, q0.A, q0.S, 0, 0), 1);
            q0.C += Vertex(d => Score(0, q0.R, q0.C + d, q0.A, q0.S, 0, 0), 1);
            if (a1 - a0 > 1e-9) q0.A = Math.Max(a0, Math.Min(a1, q0.A + Vertex(d => Score(0, q0.R, q0.C, q0.A + d, q0.S, 0, 0), ast)));
            if (s1 - s0 > 1e-9) q0.S = Math.Max(s0, Math.Min(s1, q0.S + Vertex(d => Score(0, q0.R, q0.C, q0.A, q0.S + d, 0, 0), sst)));
            q0.Score = Math.Max(p.Score, Score(0, q0.R, q0.C, q0.A, q0.S, 0, 0));
            return q0;
        }

        /// <summary>
        /// Keeps the best of matches that lie closer than minDistance or whose circles around the
        /// model overlap by more than maxOverlap of the smaller one.
        /// </summary>
        IEnumerable<Pose> Suppress(IEnumerable<Pose> sorted, double minDistance, double maxOverlap)
        {
            var kept = new List<Pose>();
            foreach (var p in sorted)
            {
                bool clash = kept.Any(k =>
                {
                    double d = Math.Sqrt((k.R - p.R) * (k.R - p.R) + (k.C - p.C) * (k.C - p.C));
                    if (d < minDistance) return true;
                    return maxOverlap < 1 && maxOverlap > 0 && CircleOverlap(Radius * k.S, Radius * p.S, d) > maxOverlap;
                });
                if (!clash) kept.Add(p);
            }
            return kept;
        }

        static double CircleOverlap(double r1, double r2, double d)
        {
            if (d >= r1 + r2) return 0;
            double small = Math.Min(r1, r2);
            if (d <= Math.Abs(r1 - r2)) return 1;
            double a = r1 * r1 * Math.Acos((d * d + r1 * r1 - r2 * r2) / (2 * d * r1)) + r2 * r2 * Math.Acos((d * d + r2 * r2 - r1 * r1) / (2 * d * r2))
                     - 0.5 * Math.Sqrt((-d + r1 + r2) * (d + r1 - r2) * (d - r1 + r2) * (d + r1 + r2));
            return a / (Math.PI * small * small);
        }

        /// <summary>The domain's centre of gravity, mapped to each pyramid level (x -> (x - 0.5) / 2 per level).</summary>
        internal static double LevelOrigin(double origin, int level)
        {
            double x = origin;
            for (int i = 0; i < level; i++) x = (x - 0.5) / 2;
            return x;
        }

        internal static HTuple Out(IEnumerable<double> v) => new HTuple(v.ToArray());
    }

    [Serializable]
    public class HShapeModel
    {
        [Serializable]
        sealed class ModelLevel
        {
            internal float[] Dr, Dc, Mr, Mc;
            internal double Radius;
        }

        sealed class ShapeMatcher : Matcher
        {
            internal HShapeModel Model;
            List<float[]> gr, gc;
            List<int> ws, hs;
            internal override int LevelCount => Model.levels.Count;
            internal override double LevelRadius(int level) => Model.levels[Math.Min(level, Model.levels.Count - 1)].Radius;

            internal override void Prepare(ImageData image, int levels)
            {
                gr = new List<float[]>(); gc = new List<float[]>(); ws = new List<int>(); hs = new List<int>();
                foreach (var lv in Level.Pyramid(new ImageData(image.W, image.H, image.P, null), levels, false))
                {
                    var a = new float[lv.W * lv.H]; var b = new float[lv.W * lv.H];
                    for (int r = 1; r < lv.H - 1; r++)
                        for (int c = 1; c < lv.W - 1; c++)
                        {
                            lv.Gradient(r, c, out float y, out float x);
                            float m = (float)Math.Sqrt(x * x + y * y);
                            if (m >= Model.minContrast) { a[r * lv.W + c] = y / m; b[r * lv.W + c] = x / m; }
                        }
                    gr.Add(a); gc.Add(b); ws.Add(lv.W); hs.Add(lv.H);
                }
            }

            internal override double Score(int level, double r, double c, double a, double s, double minScore, double greediness)
            {
                var m = Model.levels[level];
                int n = m.Dr.Length, w = ws[level], h = hs[level];
                float[] GR = gr[level], GC = gc[level];
                double ca = Math.Cos(a), sa = Math.Sin(a), sum = 0;
                bool local = Metric == "ignore_local_polarity", global = Metric == "ignore_global_polarity" || Metric == "ignore_color_polarity";
                double f = minScore < 1 ? (1 - greediness * minScore) / (1 - minScore) : 1;
                for (int i = 0; i < n; i++)
                {
                    int pr = (int)Math.Round(r + s * (ca * m.Dr[i] - sa * m.Dc[i])), pc = (int)Math.Round(c + s * (sa * m.Dr[i] + ca * m.Dc[i]));
                    if (pr >= 0 && pc >= 0 && pr < h && pc < w)
                    {
                        int k = pr * w + pc;
                        double d = (ca * m.Mr[i] - sa * m.Mc[i]) * GR[k] + (sa * m.Mr[i] + ca * m.Mc[i]) * GC[k];
                        sum += local ? Math.Abs(d) : d;
                    }
                    if (!global && minScore > 0 && (i & 7) == 7)
                    {
                        double j = i + 1;
                        if (sum / n < Math.Min(minScore - 1 + f * j / n, minScore * j / n)) return sum / n;
                    }
                }
                return global ? Math.Abs(sum) / n : Math.Max(0, sum / n);
            }
        }

        readonly List<ModelLevel> levels = new List<ModelLevel>();
        readonly Contour[] contours;
        readonly double minContrast;
        readonly ShapeMatcher matcher;

        internal HShapeModel(HImage template, double angleStart, double angleExtent, double scaleMin, double scaleMax,
            string metric, HTuple contrast, HTuple minContrast)
        {
            var d = template.Data;
            d.Domain.Center(out double or, out double oc);
            var pyr = Level.Pyramid(d, Level.ModelLevels, true);
            double con = contrast.O is string ? AutoContrast(pyr[0]) : contrast.D;
            this.minContrast = minContrast.O is string ? Math.Max(3, con / 3) : Math.Max(1, minContrast.D);
            List<(int R, int C)> basePoints = null;
            for (int l = 0; l < pyr.Count; l++)
            {
                var pts = Edges(pyr[l], con, out var dirs);
                if (l == 0) basePoints = pts;
                if (pts.Count < (l == 0 ? 8 : 12)) break;
                double r0 = Matcher.LevelOrigin(or, l), c0 = Matcher.LevelOrigin(oc, l);
                int stride = Math.Max(1, pts.Count / 400);
                var idx = Enumerable.Range(0, pts.Count).Where(i => i % stride == 0).ToList();
                var ml = new ModelLevel
                {
                    Dr = idx.Select(i => (float)(pts[i].R - r0)).ToArray(),
                    Dc = idx.Select(i => (float)(pts[i].C - c0)).ToArray(),
                    Mr = idx.Select(i => dirs[i].R).ToArray(),
                    Mc = idx.Select(i => dirs[i].C).ToArray(),
                };
                ml.Radius = Enumerable.Range(0, ml.Dr.Length).Max(i => Math.Sqrt(ml.Dr[i] * ml.Dr[i] + ml.Dc[i] * ml.Dc[i]));
                levels.Add(ml);
            }
            if (levels.Count == 0)
                throw new HalconException(8510, "Number of shape model points too small");
            // Only the finest level's edge points become contours, and GetShapeModelContours
            // returns these whatever level it is given. HALCON returns the contours of the pyramid
            // level that is asked for.
            contours = Chains(basePoints).Select(ch => new Contour(ch.Select(p => p.R - or).ToArray(), ch.Select(p => p.C - oc).ToArray())).ToArray();
            matcher = new ShapeMatcher
            {
                Model = this, AngleStart = angleStart, AngleExtent = angleExtent, ScaleMin = scaleMin, ScaleMax = scaleMax,
                Radius = levels[0].Radius, Metric = metric,
            };
        }

        /// <summary>Contrast chosen from the image: a third of the strong gradients, at least 10.</summary>
        static double AutoContrast(Level lv)
        {
            var mags = new List<double>();
            for (int r = 1; r < lv.H - 1; r++)
                for (int c = 1; c < lv.W - 1; c++)
                    if (lv.Dom[r * lv.W + c]) { lv.Gradient(r, c, out float y, out float x); mags.Add(Math.Sqrt(x * x + y * y)); }
            if (mags.Count == 0) return 10;
            mags.Sort();
            return Math.Max(10, mags[(int)(mags.Count * 0.98)] / 3);
        }

        /// <summary>Domain pixels whose gradient reaches the contrast and is a maximum across the edge.</summary>
        static List<(int R, int C)> Edges(Level lv, double contrast, out List<(float R, float C)> dirs)
        {
            var mag = new float[lv.W * lv.H];
            var gy = new float[lv.W * lv.H]; var gx = new float[lv.W * lv.H];
            for (int r = 1; r < lv.H - 1; r++)
                for (int c = 1; c < lv.W - 1; c++)
                {
                    lv.Gradient(r, c, out float y, out float x);
                    int i = r * lv.W + c;
                    gy[i] = y; gx[i] = x; mag[i] = (float)Math.Sqrt(x * x + y * y);
                }
            var pts = new List<(int, int)>(); dirs = new List<(float, float)>();
            for (int r = 2; r < lv.H - 2; r++)
                for (int c = 2; c < lv.W - 2; c++)
                {
                    int i = r * lv.W + c;
                    if (!lv.Dom[i] || mag[i] < contrast) continue;
                    int dr = (int)Math.Round(gy[i] / mag[i]), dc = (int)Math.Round(gx[i] / mag[i]);
                    if (mag[i] < mag[i + dr * lv.W + dc] || mag[i] <= mag[i - dr * lv.W - dc]) continue;
                    pts.Add((r, c)); dirs.Add((gy[i] / mag[i], gx[i] / mag[i]));
                }
            return pts;
        }

        /// <summary>Links 8-neighbouring edge points into polylines.</summary>
        static List<List<(int R, int C)>> Chains(List<(int R, int C)> pts)
        {
            var left = new HashSet<(int, int)>(pts);
            var chains = new List<List<(int, int)>>();
            (int, int)? Next((int R, int C) p)
            {
                foreach (var (dr, dc) in new[] { (0, 1), (1, 0), (0, -1), (-1, 0), (1, 1), (1, -1), (-1, 1), (-1, -1) })
                    if (left.Contains((p.R + dr, p.C + dc))) return (p.R + dr, p.C + dc);
                return null;
            }
            foreach (var s in pts)
            {
                if (!left.Remove(s)) continue;
                var chain = new List<(int, int)> { s };
                for (var p = Next(s); p != null; p = Next(p.Value)) { left.Remove(p.Value); chain.Add(p.Value); }
                chain.Reverse();
                for (var p = Next(s); p != null; p = Next(p.Value)) { left.Remove(p.Value); chain.Add(p.Value); }
                if (chain.Count == 1) chain.Add(chain[0]);
                chains.Add(chain);
            }
            return chains;
        }

        public void FindScaledShapeModel(HImage image, double angleStart, double angleExtent, double scaleMin, double scaleMax, HTuple minScore,
            int numMatches, double maxOverlap, HTuple subPixel, HTuple numLevels, double greediness,
            out HTuple row, out HTuple column, out HTuple angle, out HTuple scale, out HTuple score)
        {
            // Every sub-pixel mode other than "none" gets the same parabola interpolation here.
            // HALCON's least-squares modes also adjust the pose by a least-squares fit, so results
            // can differ slightly in the last digits of position and angle.
            var found = matcher.Find(image.Data, angleStart, angleExtent, scaleMin, scaleMax, minScore.D, numMatches, maxOverlap, subPixel.S != "none", numLevels, greediness);
            row = Matcher.Out(found.Select(p => p.R)); column = Matcher.Out(found.Select(p => p.C));
            angle = Matcher.Out(found.Select(p => p.A)); scale = Matcher.Out(found.Select(p => p.S)); score = Matcher.Out(found.Select(p => p.Score));
        }

        /// <summary>The model's edges as contours around the origin (0, 0), at the original size.</summary>
        public HXLDCont GetShapeModelContours(HTuple level) => new HXLDCont(contours);

        /// <summary>
        /// This does nothing in this stub. In HALCON the model is freed, and using it afterwards
        /// raises an error.
        /// </summary>
        public void ClearShapeModel() { }
    }

    [Serializable]
    public class HNCCModel
    {
        sealed class NccLevel
        {
            internal float[] Dr, Dc, T;
            internal double Radius;
        }

        sealed class NccMatcher : Matcher
        {
            internal List<NccLevel> Model;
            List<Level> pyr;
            internal override int LevelCount => Model.Count;
            internal override double LevelRadius(int level) => Model[Math.Min(level, Model.Count - 1)].Radius;
            internal override void Prepare(ImageData image, int levels) => pyr = Level.Pyramid(new ImageData(image.W, image.H, image.P, null), levels, false);

            internal override double Score(int level, double r, double c, double a, double s, double minScore, double greediness)
            {
                var m = Model[level]; var lv = pyr[level];
                double ca = Math.Cos(a), sa = Math.Sin(a), st = 0, si = 0, sii = 0;
                int n = m.T.Length;
                for (int i = 0; i < n; i++)
                {
                    // Grey values between pixels are interpolated bilinearly, so the score is smooth in position and angle.
                    double pr = r + s * (ca * m.Dr[i] - sa * m.Dc[i]), pc = c + s * (sa * m.Dr[i] + ca * m.Dc[i]);
                    if (pr < 0 || pc < 0 || pr > lv.H - 1 || pc > lv.W - 1) return 0;
                    int r0 = Math.Min((int)pr, lv.H - 2), c0 = Math.Min((int)pc, lv.W - 2), k = r0 * lv.W + c0;
                    double fr = pr - r0, fc = pc - c0;
                    double v = (1 - fr) * ((1 - fc) * lv.P[k] + fc * lv.P[k + 1]) + fr * ((1 - fc) * lv.P[k + lv.W] + fc * lv.P[k + lv.W + 1]);
                    st += m.T[i] * v; si += v; sii += v * v;
                }
                double var = sii / n - (si / n) * (si / n);
                if (var < 1e-6) return 0;
                double ncc = st / n / Math.Sqrt(var);
                return Metric == "use_polarity" ? Math.Max(0, ncc) : Math.Abs(ncc);
            }
        }

        readonly NccMatcher matcher;

        internal HNCCModel(HImage template, double angleStart, double angleExtent, string metric)
        {
            var d = template.Data;
            d.Domain.Center(out double or, out double oc);
            var levels = new List<NccLevel>();
            foreach (var (lv, l) in Level.Pyramid(d, Level.ModelLevels, true).Select((x, i) => (x, i)))
            {
                double r0 = Matcher.LevelOrigin(or, l), c0 = Matcher.LevelOrigin(oc, l);
                var idx = Enumerable.Range(0, lv.W * lv.H).Where(i => lv.Dom[i]).ToList();
                if (idx.Count < 16) break;
                double mean = idx.Average(i => lv.P[i]);
                double sd = Math.Sqrt(idx.Average(i => (lv.P[i] - mean) * (lv.P[i] - mean)));
                if (sd < 1e-3)
                {
                    if (l == 0) throw new HalconException(8510, "Template has no contrast (constant grey values)");
                    break;
                }
                var ml = new NccLevel
                {
                    Dr = idx.Select(i => (float)(i / lv.W - r0)).ToArray(),
                    Dc = idx.Select(i => (float)(i % lv.W - c0)).ToArray(),
                    T = idx.Select(i => (float)((lv.P[i] - mean) / sd)).ToArray(),
                };
                ml.Radius = Enumerable.Range(0, ml.Dr.Length).Max(i => Math.Sqrt(ml.Dr[i] * ml.Dr[i] + ml.Dc[i] * ml.Dc[i]));
                levels.Add(ml);
            }
            if (levels.Count == 0) throw new HalconException(8510, "Template too small");
            matcher = new NccMatcher { Model = levels, AngleStart = angleStart, AngleExtent = angleExtent, Radius = levels[0].Radius, Metric = metric };
        }

        public void FindNccModel(HImage image, double angleStart, double angleExtent, double minScore, int numMatches, double maxOverlap,
            string subPixel, HTuple numLevels, out HTuple row, out HTuple column, out HTuple angle, out HTuple score)
        {
            var found = matcher.Find(image.Data, angleStart, angleExtent, 1, 1, minScore, numMatches, maxOverlap, subPixel == "true", numLevels, 0);
            row = Matcher.Out(found.Select(p => p.R)); column = Matcher.Out(found.Select(p => p.C));
            angle = Matcher.Out(found.Select(p => p.A)); score = Matcher.Out(found.Select(p => p.Score));
        }

        /// <summary>
        /// This does nothing in this stub. In HALCON the model is freed, and using it afterwards
        /// raises an error.
        /// </summary>
        public void ClearNccModel() { }
    }
}
