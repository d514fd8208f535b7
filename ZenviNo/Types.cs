/*
 * Enums and plain data holders shared by the job, its tools and their forms; the classes marked
 * Serializable can be included in binary serialization.
 */
using System;

namespace ZenviNo
{
    /// <summary>
    /// Cthread stores and matches outputs by ToString() of these names, so renaming a member breaks
    /// links to outputs of that type.
    /// </summary>
    public enum DataType { HImage, Double, Int, DoubleArr, Point, HXLDObject, HObject }
    public enum MatchMode { ShapeModel, NccModel }
    public enum RegionType { NULL, Rectangle1, Rectangle2, CIRCLE, POLYGON }
    public enum SortMode { Lefttotop0 }
    public enum TipType { Error }
    public enum EControlType { ComboBox }

    [Serializable]
    public class PointXY
    {
        public double X;
        public double Y;
    }

    /// <summary>A found place: Point.X is the row, Point.Y the column, U the angle.</summary>
    [Serializable]
    public class XYU
    {
        public PointXY Point = new PointXY();
        public double U;
    }

    [Serializable]
    public class CommonResult
    {
        public int ProjectId;
        public string Tooltype;
        public double Q_X;
        public double Q_Y;
        public double Q_Angle;
        public double Q_Socre;
        public double Q_Scale;
    }

    public class ShapeModelResult
    {
        public double Row;
        public double Col;
        public double Angle;
        public double Score;
        public double Scale;
    }

    [Serializable]
    public class DROI
    {
    }
}
