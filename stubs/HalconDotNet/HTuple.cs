// Replacement for outside code: HALCON's HTuple (HalconDotNet), written from the program's calls
// and HALCON's public operator reference. A tuple holds numbers, strings or handles (a window).
using System;
using System.Globalization;
using System.Linq;

namespace HalconDotNet
{
    [Serializable]
    public class HTuple
    {
        internal readonly object[] Values;

        public HTuple() { Values = new object[0]; }
        public HTuple(int value) { Values = new object[] { (long)value }; }
        public HTuple(long value) { Values = new object[] { value }; }
        public HTuple(double value) { Values = new object[] { value }; }
        public HTuple(string value) { Values = new object[] { value }; }
        public HTuple(bool value) { Values = new object[] { value ? 1L : 0L }; }
        public HTuple(int[] values) { Values = values.Select(v => (object)(long)v).ToArray(); }
        public HTuple(double[] values) { Values = values.Select(v => (object)v).ToArray(); }
        public HTuple(HTuple tuple) { Values = (object[])tuple.Values.Clone(); }
        internal HTuple(object[] values) { Values = values; }

        public int Length => Values.Length;
        public int TupleLength() => Values.Length;

        public HTuple this[int index]
        {
            get
            {
                if (index < 0 || index >= Values.Length)
                    throw new HalconException(1304, "Wrong index in tuple");
                return new HTuple(new[] { Values[index] });
            }
        }

        static bool IsNumber(object v) => v is long || v is double;

        internal double Num(int i)
        {
            if (i >= Values.Length) throw new HalconException(1304, "Wrong index in tuple");
            object v = Values[i];
            if (v is long l) return l;
            if (v is double d) return d;
            throw new HalconException(1401, "Wrong type of control parameter (number expected)");
        }

        public double D => Num(0);
        public int I => (int)Math.Round(Num(0));
        public string S
        {
            get
            {
                if (Values.Length == 0) throw new HalconException(1304, "Wrong index in tuple");
                return Values[0] is string s ? s : Convert.ToString(Values[0], CultureInfo.InvariantCulture);
            }
        }
        internal object O => Values.Length > 0 ? Values[0] : null;

        public double[] ToDArr() => Enumerable.Range(0, Length).Select(Num).ToArray();

        public static implicit operator HTuple(int v) => new HTuple(v);
        public static implicit operator HTuple(double v) => new HTuple(v);
        public static implicit operator HTuple(string v) => new HTuple(v);
        public static implicit operator HTuple(int[] v) => new HTuple(v);
        public static implicit operator HTuple(double[] v) => new HTuple(v);
        public static implicit operator double(HTuple t) => t.D;
        public static explicit operator int(HTuple t) => t.I;
        public static explicit operator string(HTuple t) => t.S;

        static HTuple Zip(HTuple a, HTuple b, Func<object, object, object> op)
        {
            if (a.Length == 0 || b.Length == 0) return new HTuple();
            int n = a.Length == 1 ? b.Length : b.Length == 1 ? a.Length : a.Length;
            if (a.Length != 1 && b.Length != 1 && a.Length != b.Length)
                throw new HalconException(1402, "Tuples of different length in an element-wise operation");
            var r = new object[n];
            for (int i = 0; i < n; i++)
                r[i] = op(a.Values[a.Length == 1 ? 0 : i], b.Values[b.Length == 1 ? 0 : i]);
            return new HTuple(r);
        }

        static object Arith(object x, object y, char op)
        {
            if (op == '+' && (x is string || y is string))
                return Convert.ToString(x, CultureInfo.InvariantCulture) + Convert.ToString(y, CultureInfo.InvariantCulture);
            if (!IsNumber(x) || !IsNumber(y))
                throw new HalconException(1401, "Wrong type of control parameter (number expected)");
            if (x is long a && y is long b)
            {
                switch (op)
                {
                    case '+': return a + b;
                    case '-': return a - b;
                    case '*': return a * b;
                    default:
                        if (b == 0) throw new HalconException(1407, "Division by zero");
                        return a / b;
                }
            }
            double p = Convert.ToDouble(x), q = Convert.ToDouble(y);
            switch (op)
            {
                case '+': return p + q;
                case '-': return p - q;
                case '*': return p * q;
                default:
                    if (q == 0) throw new HalconException(1407, "Division by zero");
                    return p / q;
            }
        }

        public static HTuple operator +(HTuple a, HTuple b) => Zip(a, b, (x, y) => Arith(x, y, '+'));
        public static HTuple operator -(HTuple a, HTuple b) => Zip(a, b, (x, y) => Arith(x, y, '-'));
        public static HTuple operator *(HTuple a, HTuple b) => Zip(a, b, (x, y) => Arith(x, y, '*'));
        public static HTuple operator /(HTuple a, HTuple b) => Zip(a, b, (x, y) => Arith(x, y, '/'));
        public static HTuple operator -(HTuple a) => Zip(new HTuple(0), a, (x, y) => Arith(x, y, '-'));

        static int Compare(HTuple a, HTuple b)
        {
            for (int i = 0; i < Math.Min(a.Length, b.Length); i++)
            {
                object x = a.Values[i], y = b.Values[i];
                int c = IsNumber(x) && IsNumber(y)
                    ? Convert.ToDouble(x).CompareTo(Convert.ToDouble(y))
                    : string.CompareOrdinal(Convert.ToString(x, CultureInfo.InvariantCulture), Convert.ToString(y, CultureInfo.InvariantCulture));
                if (c != 0) return c;
            }
            return a.Length.CompareTo(b.Length);
        }

        static bool Same(object x, object y)
        {
            if (IsNumber(x) && IsNumber(y)) return Convert.ToDouble(x) == Convert.ToDouble(y);
            return Equals(x, y);
        }

        public static bool operator ==(HTuple a, HTuple b)
        {
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return ReferenceEquals(a, b);
            return a.Length == b.Length && Enumerable.Range(0, a.Length).All(i => Same(a.Values[i], b.Values[i]));
        }
        public static bool operator !=(HTuple a, HTuple b) => !(a == b);
        public static bool operator <(HTuple a, HTuple b) => Compare(a, b) < 0;
        public static bool operator >(HTuple a, HTuple b) => Compare(a, b) > 0;
        public static bool operator <=(HTuple a, HTuple b) => Compare(a, b) <= 0;
        public static bool operator >=(HTuple a, HTuple b) => Compare(a, b) >= 0;
        public override bool Equals(object obj) => obj is HTuple t && this == t;
        public override int GetHashCode() => Length;

        public HTuple TupleConcat(HTuple other) => new HTuple(Values.Concat(other.Values).ToArray());

        public HTuple TupleRemove(HTuple index)
        {
            var drop = index.ToDArr().Select(d => (int)d).ToList();
            return new HTuple(Values.Where((v, i) => !drop.Contains(i)).ToArray());
        }

        public HTuple TupleSelect(HTuple index)
        {
            return new HTuple(index.ToDArr().Select(d =>
            {
                int i = (int)d;
                if (i < 0 || i >= Length) throw new HalconException(1304, "Wrong index in tuple");
                return Values[i];
            }).ToArray());
        }

        public static HTuple TupleGenConst(HTuple length, HTuple value)
        {
            int n = length.I;
            if (n < 0) throw new HalconException(1402, "Wrong value of control parameter 1");
            return new HTuple(Enumerable.Repeat(value.O, n).ToArray());
        }

        public HTuple TupleMin()
        {
            if (Length == 0) throw new HalconException(1402, "Empty input tuple");
            return new HTuple(new[] { Values.OrderBy(Convert.ToDouble).First() });
        }

        public HTuple TupleMax()
        {
            if (Length == 0) throw new HalconException(1402, "Empty input tuple");
            return new HTuple(new[] { Values.OrderBy(Convert.ToDouble).Last() });
        }

        public HTuple TupleSum()
        {
            if (Length == 0) return new HTuple(0);
            return new HTuple(new[] { Values.Aggregate((object)0L, (s, v) => Arith(s, v, '+')) });
        }

        public HTuple TupleRad() => new HTuple(ToDArr().Select(d => d * Math.PI / 180.0).ToArray());

        public HTuple TupleEqual(HTuple other) => new HTuple(this == other);

        public HTuple TupleOr(HTuple other) => Zip(this, other, (x, y) => (Convert.ToDouble(x) != 0 || Convert.ToDouble(y) != 0) ? 1L : 0L);

        internal static HTuple SortIndex(HTuple t)
        {
            int[] idx = Enumerable.Range(0, t.Length).ToArray();
            Array.Sort(idx, (i, j) => Compare(t[i], t[j]) != 0 ? Compare(t[i], t[j]) : i.CompareTo(j));
            return new HTuple(idx);
        }

        public override string ToString() =>
            Length == 1 ? Convert.ToString(Values[0], CultureInfo.InvariantCulture)
                        : "[" + string.Join(",", Values.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture))) + "]";
    }
}
