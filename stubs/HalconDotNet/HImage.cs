// Replacement for outside code: HALCON's HImage (HalconDotNet), written from the program's calls
// and HALCON's public operator reference. Images are one grey channel with a domain (a region).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace HalconDotNet
{
    [Serializable]
    internal sealed class ImageData
    {
        internal readonly int W, H;
        internal readonly float[] P;
        internal readonly Region Domain;
        internal ImageData(int w, int h, float[] p, Region domain) { W = w; H = h; P = p; Domain = domain ?? Region.Rect(0, 0, h - 1, w - 1); }
        internal float At(int r, int c) => P[r * W + c];
        internal bool Full => Domain.Area == (long)W * H;
    }

    [Serializable]
    public class HImage : HObject
    {
        public HImage() { }
        public HImage(HObject obj) : base(obj) { }
        internal HImage(ImageData data) : base(new object[] { data }) { }

        /// <summary>Reads an image file (PNG, BMP, JPG, ...) as one grey channel, as read_image does.</summary>
        public HImage(string fileName)
        {
            Bitmap bmp;
            try { bmp = new Bitmap(fileName); }
            catch (Exception ex) { throw new HalconException(5200, "Cannot open file " + fileName + " (" + ex.Message + ")"); }
            using (bmp)
            {
                var p = new float[bmp.Width * bmp.Height];
                var rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
                var bits = bmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                var raw = new int[bmp.Width * bmp.Height];
                for (int r = 0; r < bmp.Height; r++)
                    System.Runtime.InteropServices.Marshal.Copy(bits.Scan0 + r * bits.Stride, raw, r * bmp.Width, bmp.Width);
                bmp.UnlockBits(bits);
                for (int i = 0; i < raw.Length; i++)
                {
                    int v = raw[i];
                    // Each pixel becomes one grey value, 0.299 R + 0.587 G + 0.114 B, rounded and
                    // kept as a float. HALCON's read_image keeps a colour file as three byte
                    // channels instead, so any colour image here ends up with a single channel.
                    p[i] = (float)Math.Round(0.299 * ((v >> 16) & 255) + 0.587 * ((v >> 8) & 255) + 0.114 * (v & 255));
                }
                Items = new List<object> { new ImageData(bmp.Width, bmp.Height, p, null) };
            }
        }

        internal ImageData Data => Images().FirstOrDefault() ?? throw new HalconException(4051, "Image is not initialized");

        public void GetImageSize(out HTuple width, out HTuple height)
        {
            width = Data.W; height = Data.H;
        }

        public HImage ReduceDomain(HRegion region) => new HImage(new ImageData(Data.W, Data.H, Data.P, Data.Domain.Intersect(region.Single)));

        public HImage CropRectangle1(int row1, int column1, int row2, int column2)
        {
            var d = Data;
            row1 = Math.Max(0, row1); column1 = Math.Max(0, column1);
            row2 = Math.Min(d.H - 1, row2); column2 = Math.Min(d.W - 1, column2);
            int w = column2 - column1 + 1, h = row2 - row1 + 1;
            if (w <= 0 || h <= 0) throw new HalconException(3010, "Rectangle outside the image");
            var p = new float[w * h];
            for (int r = 0; r < h; r++) Array.Copy(d.P, (r + row1) * d.W + column1, p, r * w, w);
            return new HImage(new ImageData(w, h, p, null));
        }

        /// <summary>
        /// Sub-pixel iso-contours at Threshold inside the domain (marching squares over the cells whose
        /// four corners lie in the domain); closed contours repeat their first point at the end.
        /// </summary>
        public HXLDCont ThresholdSubPix(HTuple threshold)
        {
            var d = Data;
            double t = threshold.D;
            var seg = new Dictionary<long, List<long>>();
            var pos = new Dictionary<long, (double R, double C)>();
            // Point keys: crossing on the horizontal edge (r,c)-(r,c+1) or the vertical edge (r,c)-(r+1,c).
            long Key(int r, int c, int vertical) => ((long)r * (d.W + 1) + c) * 2 + vertical;
            long Cross(int r, int c, int vertical)
            {
                long k = Key(r, c, vertical);
                if (!pos.ContainsKey(k))
                {
                    double a = d.At(r, c), b = vertical == 1 ? d.At(r + 1, c) : d.At(r, c + 1);
                    double f = Math.Abs(b - a) < 1e-9 ? 0.5 : (t - a) / (b - a);
                    pos[k] = vertical == 1 ? (r + f, c) : (r, c + f);
                }
                return k;
            }
            void Link(long a, long b)
            {
                if (!seg.TryGetValue(a, out var la)) seg[a] = la = new List<long>();
                if (!seg.TryGetValue(b, out var lb)) seg[b] = lb = new List<long>();
                la.Add(b); lb.Add(a);
            }
            var dom = d.Domain;
            foreach (var (r, a0, b0) in dom.Runs)
            {
                if (r + 1 >= d.H) continue;
                for (int c = a0; c < b0 && c + 1 < d.W; c++)
                {
                    if (!dom.Contains(r + 1, c) || !dom.Contains(r + 1, c + 1)) continue;
                    bool tl = d.At(r, c) > t, tr = d.At(r, c + 1) > t, bl = d.At(r + 1, c) > t, br = d.At(r + 1, c + 1) > t;
                    var e = new List<long>();
                    if (tl != tr) e.Add(Cross(r, c, 0));
                    if (tr != br) e.Add(Cross(r, c + 1, 1));
                    if (bl != br) e.Add(Cross(r + 1, c, 0));
                    if (tl != bl) e.Add(Cross(r, c, 1));
                    if (e.Count == 2) Link(e[0], e[1]);
                    else if (e.Count == 4)
                    {
                        // Saddle: the mean decides which corners connect.
                        bool centre = (d.At(r, c) + d.At(r, c + 1) + d.At(r + 1, c) + d.At(r + 1, c + 1)) / 4 > t;
                        if (centre == tl) { Link(e[0], e[1]); Link(e[2], e[3]); }
                        else { Link(e[0], e[3]); Link(e[1], e[2]); }
                    }
                }
            }
            var contours = new List<Contour>();
            var used = new HashSet<long>();
            IEnumerable<long> starts = seg.Keys.Where(k => seg[k].Count == 1).Concat(seg.Keys.ToList());
            foreach (long s in starts)
            {
                if (used.Contains(s)) continue;
                var chain = new List<long> { s };
                used.Add(s);
                long cur = s, prev = -1;
                while (true)
                {
                    long next = seg[cur].FirstOrDefault(n => n != prev && !used.Contains(n));
                    if (!seg[cur].Any(n => n != prev && !used.Contains(n)))
                    {
                        if (chain.Count > 2 && seg[cur].Contains(s)) chain.Add(s);
                        break;
                    }
                    chain.Add(next); used.Add(next); prev = cur; cur = next;
                }
                if (chain.Count > 1)
                    contours.Add(new Contour(chain.Select(k => pos[k].R).ToArray(), chain.Select(k => pos[k].C).ToArray()));
            }
            return new HXLDCont(contours);
        }

        /// <summary>
        /// numLevels, angleStep, scaleStep and optimization are not passed on in this stub. In
        /// HALCON they set the pyramid levels, the angle and scale step sizes and the reduction of
        /// model points.
        /// </summary>
        public HShapeModel CreateScaledShapeModel(HTuple numLevels, double angleStart, double angleExtent, HTuple angleStep, double scaleMin, double scaleMax,
            HTuple scaleStep, HTuple optimization, string metric, HTuple contrast, HTuple minContrast) =>
            new HShapeModel(this, angleStart, angleExtent, scaleMin, scaleMax, metric, contrast, minContrast);

        /// <summary>
        /// numLevels and angleStep are ignored in this stub, while HALCON's create_ncc_model uses
        /// them for the pyramid levels and the angle step.
        /// </summary>
        public HNCCModel CreateNccModel(HTuple numLevels, double angleStart, double angleExtent, HTuple angleStep, string metric) =>
            new HNCCModel(this, angleStart, angleExtent, metric);

        public void FindShapeModel(HShapeModel modelID, double angleStart, double angleExtent, HTuple minScore, int numMatches, double maxOverlap,
            HTuple subPixel, HTuple numLevels, double greediness, out HTuple row, out HTuple column, out HTuple angle, out HTuple score) =>
            modelID.FindScaledShapeModel(this, angleStart, angleExtent, 1.0, 1.0, minScore, numMatches, maxOverlap, subPixel, numLevels, greediness,
                out row, out column, out angle, out _, out score);

        public void FindNccModel(HNCCModel modelID, double angleStart, double angleExtent, double minScore, int numMatches, double maxOverlap,
            string subPixel, HTuple numLevels, out HTuple row, out HTuple column, out HTuple angle, out HTuple score) =>
            modelID.FindNccModel(this, angleStart, angleExtent, minScore, numMatches, maxOverlap, subPixel, numLevels, out row, out column, out angle, out score);
    }
}
