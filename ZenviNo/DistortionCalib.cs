/*
 * Calibrates a pixel-to-physical scale from an image of a grid of circular marks. Getimage pulls
 * the linked image from the owning job, and the Draw methods let the user set a detection
 * rectangle and an excluded region. ExeModule searches the detection area minus the excluded
 * region, fits circles to the marks, sorts them and gives each one a grid position relative to the
 * first mark. The scale is summed physical distance over summed pixel distance from that mark.
 * intputImage, detectRegion, disableRegion and xldMark are shared by the drawing, execution and
 * PaintMetrology display steps.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using HalconDotNet;
using System.Drawing;
using ViewWindow.Model;

namespace ZenviNo
{
    [Serializable]
    [Category("坐标转换")]
    [DisplayName("测量标定")]
    public class DistortionCalib : ToolBase
    {
        /// <summary>
        /// Name of the job output that Getimage reads the input image from.
        /// </summary>
        internal string Linkstring = string.Empty;

        /// <summary>
        /// Physical pitch between adjacent marks; grid indices are multiplied by it to give
        /// reference coordinates.
        /// </summary>
        internal double cNumericwuli = 128;
        /// <summary>
        /// Gray threshold passed to ThresholdSubPix when extracting mark contours.
        /// </summary>
        internal int cNumerithre = 128;
        /// <summary>
        /// Selects the calibration mode; ExeModule only does detection when it equals the
        /// hole-plate string, and otherwise the scale stays 1.
        /// </summary>
        internal string Modelcalibration = "孔板模式";
        /// <summary>
        /// The first ROI, if any, supplies ModelRegion.
        /// </summary>
        internal List<ROI> regions = new List<ROI>();
        public double Distance
        {
            get;set;
        }
        public double ScaleX
        {
            get; set;
        }
        public double ScaleY
        {
            get; set;
        }
        /// <summary>
        /// Pixel rows of the fitted mark centers, in the order set by SortPairs.
        /// </summary>
        public HTuple BoardRow
        {
            get;set;
        }
        public HTuple BoardCol
        {
            get;set;
        }
        /// <summary>
        /// Reference X coordinates for every mark, including the first, after rotation and
        /// translation in ExeModule.
        /// </summary>
        public HTuple BoardX
        {
            get;set;
        }
        public HTuple BoardY
        {
            get;set;
        }

        /// <summary>
        /// Set by Getimage and null after a failed fetch; later steps test it before use.
        /// </summary>
        HImage intputImage;
        HImage outputImage;

        public void Getimage()
        {
            try
            {
                // The image is only shown when the UI is visible and this job is the one on the
                // selected job tab.
                Cthread cthread = GetJob();
                DataType dataType = UI_DistortionCalib.Instance.linkControls1.DataType;
                // The result is cast to HImage. If the linked output is not an image, the cast
                // throws and the catch reports the failure and clears the image.
                intputImage = (HImage)cthread.GetOutPutParamByName(this.Linkstring, dataType);
                if (UI_DistortionCalib.Instance.Visible)
                {
                    if (cthread.jobName == Cthread.FindJobByName(UI_Job.M_instance.tbc_jobs.SelectedTab.Text).jobName)
                    {
                        UI_DistortionCalib.Instance.hWindow_Final1.HobjectToHimage(intputImage);
                    }
                }
            }
            catch
            {
                intputImage = null;
                UI_Out.M_instance.Output("获取对象失败", System.Drawing.Color.Red);
            }
        }

        HObject _modelRegion;
        /// <summary>
        /// Field initializers do not run on deserialization, so this is null afterwards; ExeModule
        /// recreates it before use.
        /// </summary>
        [NonSerialized]
        private HXLDCont xldMark = new HXLDCont();
        /// <summary>
        /// The getter refreshes the cached region from the first ROI whenever the list is
        /// non-empty; otherwise it returns the last value set.
        /// </summary>
        internal HObject ModelRegion
        {
            get
            {
                if (regions != null && regions.Count > 0) _modelRegion = regions[0].getRegion();
                return _modelRegion;
            }
            set
            {
                _modelRegion = value;
            }
        }
        HRegion detectRegion = new HRegion();
        /// <summary>
        /// DrawModel is true only while the interactive rectangle is drawn. The region is
        /// regenerated in place, and then the image is repainted with the excluded region in yellow
        /// and the new rectangle in green.
        /// </summary>
        internal void Drawregion()
        {
            UI_DistortionCalib.Instance.hWindow_Final1.Focus();
            UI_DistortionCalib.Instance.hWindow_Final1.getHWindowControl().HalconWindow.SetColor("green");
            UI_DistortionCalib.Instance.hWindow_Final1.DrawModel = true;
            double row1, column1, row2, column2;
            UI_DistortionCalib.Instance.hWindow_Final1.getHWindowControl().HalconWindow.DrawRectangle1(out row1, out column1, out row2, out column2);
            detectRegion.GenRectangle1(row1, column1, row2, column2);
            UI_DistortionCalib.Instance.hWindow_Final1.ClearWindow();
            UI_DistortionCalib.Instance.hWindow_Final1.HobjectToHimage(intputImage);
            if (disableRegion != null)
            {
                UI_DistortionCalib.Instance.hWindow_Final1.DispObj(disableRegion, "yellow");
            }
            UI_DistortionCalib.Instance.hWindow_Final1.DispObj(detectRegion, "green");

            UI_DistortionCalib.Instance.hWindow_Final1.DrawModel = false;
        }
        /// <summary>
        /// Returns true when the module is disabled, after a successful calibration, and false on a
        /// missing UI, a missing image, too few marks or any exception, which is logged.
        /// </summary>
        public override bool ExeModule()
        {
            try
            {
                if (ModuleParam.IsUse)
                {
                    if (UI_DistortionCalib.Instance == null)
                    {
                        UI_Out.M_instance.Output("未实例，需要重新配置参数", System.Drawing.Color.Red);
                        return false;
                    }
                    Getimage();
                    double scale = 1;
                    double scaleX = 0, scaleY = 0;
                    HTuple hv_BoardRow = new HTuple(), hv_BoardCol = new HTuple();
                    HTuple hv_BoardX = new HTuple(), hv_BoardY = new HTuple();
                    HHomMat2D hv_HomMat2D = new HHomMat2D();
                    HTuple hv_PosRefX = new HTuple(), hv_PosRefY = new HTuple();
                    HTuple hv_OutDatasX = new HTuple(), hv_OutDatasY = new HTuple();

                    if (intputImage != null && intputImage.IsInitialized())
                    {
                        // Without an initialized excluded region, the whole detection rectangle is
                        // searched.
                        HRegion hreg = detectRegion;
                        if (disableRegion != null && disableRegion.IsInitialized())
                            hreg = detectRegion.Difference(disableRegion);
                        HImage first = intputImage.ReduceDomain(hreg);
                        int num1 = 0;
                        if (Modelcalibration == "孔板模式")
                        {
                            HXLDCont hXLDCont = first.ThresholdSubPix(new HTuple(cNumerithre));
                            HTuple hTuple = hXLDCont.LengthXld();
                            // Keeps only the longest 20% of contours to estimate a mark's
                            // perimeter. With 10 contours, num = 8 and the 2 longest are averaged.
                            // With no contours, Average throws and the catch returns false.
                            int num = (int)(hTuple.Length * 0.8);
                            List<double> Dis = new List<double>(hTuple.ToDArr());
                            Dis.Sort();
                            Dis.RemoveRange(0, num);
                            HTuple numC = new HTuple();
                            HTuple hv_Angle = new HTuple();
                            HTuple startPhi = new HTuple();
                            HTuple EndPhi = new HTuple();
                            double calcLength = Dis.Average();
                            // Keeps contours within 70–130% of that average length and then
                            // near-circular ones, dropping noise and partial marks.
                            hXLDCont = hXLDCont.SelectShapeXld("contlength", "and", 0.7 * calcLength, 1.3 * calcLength);
                            hXLDCont = hXLDCont.SelectShapeXld("circularity", "and", 0.8, 1.0);

                            hXLDCont.FitCircleContourXld("algebraic", -1, 0.0, 0, 3, 2, out hv_BoardRow, out hv_BoardCol, out numC, out hv_Angle, out startPhi, out EndPhi);
                            if (hv_BoardRow == null || hv_BoardRow.Length < 1)
                            {
                                UI_MessageBox.Instance.MessageBoxShow("标志点查找失败,请检查设置", TipType.Error);
                                return false;
                            }
                            if (xldMark == null)
                            {
                                xldMark = new HXLDCont();
                            }
                            // The display mark is rebuilt from the fitted circles, with a center
                            // cross appended.
                            xldMark.GenCircleContourXld(hv_BoardRow, hv_BoardCol, numC, hv_Angle, startPhi, EndPhi, 1.0);
                            HXLDCont crossContourXld = new HXLDCont();
                            crossContourXld.GenCrossContourXld(hv_BoardRow, hv_BoardCol, 3, 0);
                            xldMark = xldMark.ConcatObj(crossContourXld);
                            num1 = 0;
                            // Sorting puts the reference mark (index num1 = 0) at the low end of
                            // the axis with the larger spread.
                            SortPairs(ref hv_BoardRow, ref hv_BoardCol);
                            // Constant tuples of the reference position, one per other mark, so
                            // DistancePp yields the distance from the reference to each mark.
                            HTuple hv_PosX = HTuple.TupleGenConst(hv_BoardRow.Length - 1, hv_BoardRow[num1]);
                            HTuple hv_PosY = HTuple.TupleGenConst(hv_BoardCol.Length - 1, hv_BoardCol[num1]);
                            hv_BoardX = hv_BoardRow.TupleRemove(num1);
                            hv_BoardY = hv_BoardCol.TupleRemove(num1);
                            // With only one mark found, these tuples are empty.
                            if (!(hv_PosX.Length > 0))
                            {
                                UI_Out.M_instance.Output("识别点不足", System.Drawing.Color.Red);
                                return false;
                            }
                            // The smallest reference-to-mark distance is taken as one grid step in
                            // pixels.
                            double min_DisPose = HMisc.DistancePp(hv_PosX, hv_PosY, hv_BoardX, hv_BoardY).TupleMin().D;
                            scale = cNumericwuli / min_DisPose;
                            for (int z = 0; z < hv_BoardRow.Length; z++)
                            {
                                if (z == num1)
                                {
                                    hv_PosRefX = hv_PosRefX.TupleConcat(0.0);
                                    hv_PosRefY = hv_PosRefY.TupleConcat(0.0);
                                }
                                else
                                {
                                    // Rounds the pixel offset to the nearest whole grid step, away
                                    // from zero. With a 100 px step, +205 gives (int)2.55 = 2,
                                    // −195 gives (int)(−2.45) = −2, and 0 gives (int)(−0.5) = 0.
                                    int x = (int)((hv_BoardRow[z].D - hv_BoardRow[num1].D) / min_DisPose + (hv_BoardRow[z].D - hv_BoardRow[num1].D > 0 ? 1 : -1) * 0.5);
                                    int y = (int)((hv_BoardCol[z].D - hv_BoardCol[num1].D) / min_DisPose + (hv_BoardCol[z].D - hv_BoardCol[num1].D > 0 ? 1 : -1) * 0.5);
                                    // X is built from the column offset and Y from the row offset,
                                    // so X follows image columns.
                                    hv_PosRefX = hv_PosRefX.TupleConcat(y * cNumericwuli);
                                    hv_PosRefY = hv_PosRefY.TupleConcat(x * cNumericwuli);
                                }
                            }
                            // The reference entry is 0.0, so these are zero tuples and the
                            // distances below are measured from the origin.
                            HTuple row = HTuple.TupleGenConst(hv_PosRefX.Length - 1, hv_PosRefX[num1]);
                            HTuple Col = HTuple.TupleGenConst(hv_PosRefY.Length - 1, hv_PosRefY[num1]);
                            hv_OutDatasX = hv_PosRefX.TupleRemove(num1);
                            hv_OutDatasY = hv_PosRefY.TupleRemove(num1);
                            double DIS_X = HMisc.DistancePp(hv_PosX, hv_PosY, hv_BoardX, hv_BoardY).TupleSum().D;
                            double DIS_Y = HMisc.DistancePp(Col, row, hv_OutDatasY, hv_OutDatasX).TupleSum().D;
                            // Physical units per pixel. Marks at 100 px and 200 px with pitch 5
                            // give 15 / 300 = 0.05.
                            scale = DIS_Y / DIS_X;
                            // Maps reference (X, Y) to image (column, row); only the rotation
                            // angle phi is used from the decomposition.
                            hv_HomMat2D.VectorToHomMat2d(hv_PosRefX, hv_PosRefY, hv_BoardCol, hv_BoardRow);
                            double sx = hv_HomMat2D.HomMat2dToAffinePar(out double sy, out double phi, out double theta, out double tx, out double ty);
                            HHomMat2D homMat2D = new HHomMat2D();
                            homMat2D = homMat2D.HomMat2dRotate(phi, 0, 0);
                            // After rotation, the reference grid is shifted so the first mark sits
                            // at its pixel position multiplied by the scale.
                            homMat2D = homMat2D.HomMat2dTranslate(scale * hv_BoardCol[num1].D, scale * hv_BoardRow[num1].D);
                            hv_PosRefX = homMat2D.AffineTransPoint2d(hv_PosRefX, hv_PosRefY, out hv_PosRefY);
                        }

                        scaleX = scale;
                        scaleY = scale;
                        this.BoardRow = hv_BoardRow;
                        this.BoardCol = hv_BoardCol;
                        this.BoardX = hv_PosRefX;
                        this.BoardY = hv_PosRefY;
                        // Shows the scale with six decimals.
                        UI_DistortionCalib.Instance.cNumeric1.Value = scaleX.ToString("#0.000000");
                        PaintMetrology();
                    }
                    else
                    {
                        UI_Out.M_instance.Output("未输入指定图像", System.Drawing.Color.Red);
                        return false;
                    }
                    return true;

                }
            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets the detection rectangle through the window wrapper, replacing the region object
        /// without repainting.
        /// </summary>
        internal void Drawregion1()
        {
            double row1, column1, row2, column2;
            UI_DistortionCalib.Instance.hWindow_Final1.DrawRectangle1("green", out row1, out column1, out row2, out column2);
            detectRegion = new HRegion(row1, column1, row2, column2);
        }
        HRegion disableRegion;
        internal void DrawDisableRegion()
        {
            try
            {
                // SetROI gets an initialized region to edit and returns the new excluded region;
                // failures are only logged.
                if (disableRegion == null || !disableRegion.IsInitialized())
                {
                    disableRegion = new HRegion();
                }
                disableRegion = UI_DistortionCalib.Instance.hWindow_Final1.SetROI(disableRegion);
            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
            }
        }
        /// <summary>
        /// Reorders both tuples together by ascending values of whichever tuple has the larger
        /// range; on a tie the second tuple decides. Only "1" or "2" is ever assigned to hv_Sorted,
        /// so exactly one branch runs.
        /// </summary>
        public void SortPairs(ref HTuple hv_T1, ref HTuple hv_T2)
        {
            HTuple hv_T1S = new HTuple();
            HTuple hv_T2S = new HTuple();
            HTuple hv_Sorted = new HTuple();
            HTuple hv_Indices = new HTuple();
            HTuple hv_Indices2 = new HTuple();
            if (hv_T1.TupleMax().D - hv_T1.TupleMin().D > hv_T2.TupleMax().D - hv_T2.TupleMin().D)
                hv_Sorted = new HTuple("1");
            else
                hv_Sorted = new HTuple("2");
            if (((int)(new HTuple(hv_Sorted.TupleEqual((HTuple)"1")).TupleOr(
                new HTuple(hv_Sorted.TupleEqual((HTuple)1))))) != 0)
            {
                HOperatorSet.TupleSortIndex(hv_T1, out hv_Indices);
                hv_T1S = hv_T1.TupleSelect(hv_Indices);
                hv_T2S = hv_T2.TupleSelect(hv_Indices);
            }
            else if (((int)(new HTuple(new HTuple(hv_Sorted.TupleEqual((HTuple)"column")).TupleOr(
                new HTuple(hv_Sorted.TupleEqual((HTuple)"2")))).TupleOr(
                new HTuple(hv_Sorted.TupleEqual((HTuple)2))))) != 0)
            {
                HOperatorSet.TupleSortIndex(hv_T2, out hv_Indices2);
                hv_T1S = hv_T1.TupleSelect(hv_Indices2);
                hv_T2S = hv_T2.TupleSelect(hv_Indices2);
            }
            hv_T1 = hv_T1S;
            hv_T2 = hv_T2S;
        }
        /// <summary>
        /// Repaints the image, then the marks in blue, the excluded region in yellow and the
        /// detection region in green, so later layers draw over earlier ones.
        /// </summary>
        protected void PaintMetrology()
        {
            UI_DistortionCalib.Instance.hWindow_Final1.ClearWindow();
            UI_DistortionCalib.Instance.hWindow_Final1.HobjectToHimage(intputImage);
            if (xldMark.IsInitialized())
            {
                UI_DistortionCalib.Instance.hWindow_Final1.DispObj(xldMark, "blue");
            }
            if (disableRegion != null && disableRegion.IsInitialized())
            {
                UI_DistortionCalib.Instance.hWindow_Final1.DispObj(disableRegion, "yellow");
            }
            if (detectRegion != null && detectRegion.IsInitialized())
            {
                UI_DistortionCalib.Instance.hWindow_Final1.DispObj(detectRegion, "green");
            }
        }
    }
}
