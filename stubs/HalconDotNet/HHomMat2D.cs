// Replacement for outside code: HALCON's HHomMat2D and HMisc (HalconDotNet), written from the
// program's calls and HALCON's public operator reference. A matrix [a b c; d e f] maps a point
// (x, y) = (row, column) to (a x + b y + c, d x + e y + f); a new matrix is the identity.
using System;
using System.Linq;

namespace HalconDotNet
{
    [Serializable]
    public class HHomMat2D
    {
        internal double[] M = { 1, 0, 0, 0, 1, 0 };

        public HHomMat2D() { }
        internal HHomMat2D(double[] m) { M = m; }

        static HHomMat2D Then(double[] t, double[] m) => new HHomMat2D(new[]
        {
            t[0] * m[0] + t[1] * m[3], t[0] * m[1] + t[1] * m[4], t[0] * m[2] + t[1] * m[5] + t[2],
            t[3] * m[0] + t[4] * m[3], t[3] * m[1] + t[4] * m[4], t[3] * m[2] + t[4] * m[5] + t[5],
        });

        public void HomMat2dIdentity() { M = new double[] { 1, 0, 0, 0, 1, 0 }; }

        public HHomMat2D HomMat2dTranslate(HTuple tx, HTuple ty) => Then(new double[] { 1, 0, tx.D, 0, 1, ty.D }, M);

        /// <summary>Adds a rotation by Phi (counter-clockwise as seen in the image) about the point (Px, Py).</summary>
        public HHomMat2D HomMat2dRotate(HTuple phi, HTuple px, HTuple py)
        {
            double c = Math.Cos(phi.D), s = Math.Sin(phi.D);
            return Then(new[] { c, -s, px.D - c * px.D + s * py.D, s, c, py.D - s * px.D - c * py.D }, M);
        }

        /// <summary>Least-squares affine transformation that maps the points (Px, Py) to (Qx, Qy).</summary>
        public void VectorToHomMat2d(HTuple px, HTuple py, HTuple qx, HTuple qy)
        {
            int n = px.Length;
            if (n < 3 || py.Length != n || qx.Length != n || qy.Length != n)
                throw new HalconException(3513, "Not enough or inconsistent point correspondences for an affine transformation");
            var a = new double[3, 3]; var bx = new double[3]; var by = new double[3];
            for (int i = 0; i < n; i++)
            {
                double[] v = { px[i].D, py[i].D, 1 };
                for (int j = 0; j < 3; j++)
                {
                    for (int k = 0; k < 3; k++) a[j, k] += v[j] * v[k];
                    bx[j] += v[j] * qx[i].D; by[j] += v[j] * qy[i].D;
                }
            }
            double[] sx = Linear.Solve(a, bx), sy = Linear.Solve(a, by);
            if (sx == null || sy == null) throw new HalconException(3513, "Points are collinear: affine transformation is undefined");
            M = new[] { sx[0], sx[1], sx[2], sy[0], sy[1], sy[2] };
        }

        /// <summary>Splits the matrix into scale Sx/Sy, rotation Phi, slant Theta and translation Tx/Ty; returns Sx.</summary>
        public double HomMat2dToAffinePar(out double sy, out double phi, out double theta, out double tx, out double ty)
        {
            double sx = Math.Sqrt(M[0] * M[0] + M[3] * M[3]);
            phi = Math.Atan2(M[3], M[0]);
            double c = Math.Cos(phi), s = Math.Sin(phi);
            double u12 = c * M[1] + s * M[4], u22 = -s * M[1] + c * M[4];
            sy = Math.Sqrt(u12 * u12 + u22 * u22);
            theta = Math.Atan2(-u12, u22);
            tx = M[2]; ty = M[5];
            return sx;
        }

        /// <summary>Rotation by Angle2 - Angle1 about (Row1, Column1) followed by the shift onto (Row2, Column2).</summary>
        public void VectorAngleToRigid(HTuple row1, HTuple column1, HTuple angle1, HTuple row2, HTuple column2, HTuple angle2)
        {
            var h = new HHomMat2D().HomMat2dTranslate(-row1.D, -column1.D).HomMat2dRotate(angle2.D - angle1.D, 0, 0).HomMat2dTranslate(row2.D, column2.D);
            M = h.M;
        }

        public HTuple AffineTransPoint2d(HTuple px, HTuple py, out HTuple qy)
        {
            var x = px.ToDArr(); var y = py.ToDArr();
            qy = new HTuple(x.Select((v, i) => M[3] * v + M[4] * y[i] + M[5]).ToArray());
            return new HTuple(x.Select((v, i) => M[0] * v + M[1] * y[i] + M[2]).ToArray());
        }

        public HXLDCont AffineTransContourXld(HXLDCont contour) => contour.AffineTransContourXld(this);
    }

    public static class HMisc
    {
        public static HTuple DistancePp(HTuple row1, HTuple column1, HTuple row2, HTuple column2)
        {
            if (row1.Length != row2.Length || column1.Length != row1.Length || column2.Length != row2.Length)
                throw new HalconException(1402, "Tuples of different length in distance_pp");
            return new HTuple(Enumerable.Range(0, row1.Length).Select(i =>
                Math.Sqrt(Math.Pow(row1[i].D - row2[i].D, 2) + Math.Pow(column1[i].D - column2[i].D, 2))).ToArray());
        }
    }

    [Serializable]
    public class HalconException : Exception
    {
        public int ErrorCode { get; }
        public HalconException(int code, string message) : base("HALCON error #" + code + ": " + message) { ErrorCode = code; }
    }
}
