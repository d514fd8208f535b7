/*
 * Implements a template-matching tool. A model region drawn over the linked input image is
 * cropped, optionally masked with brush strokes, and learned as a scaled shape model or an NCC
 * model. ExeModule then searches each new image for it, sorts the matches, draws them and
 * publishes them as output parameters. GETIMAGE fills standardImage from the job output named by
 * Linkstring, so methods that read standardImage need it to have run first. DrawRegion and
 * DrawSearchRegion fill M_regions and L_regions, which back the ModelRegion and SearchRegion
 * properties. DrawPen, button_drawAndwipe_Click, Work and WorkCreateModel paint brush masks into
 * final_region and final_region111, which CreateModel subtracts from the template when
 * OpendUI_Model is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Windows.Forms;
using HalconDotNet;
using ViewWindow.Model;
using static ZenviNo.SoftwareManage;
namespace ZenviNo
{
    /// <summary>
    /// The tool is stored with binary serialization, so every field not marked NonSerialized is
    /// written with it, including the brush regions, ROI lists and model handles; after loading,
    /// OnDeserializedMethod gives L_result a fresh list.
    /// </summary>
    [Serializable]  
    [Category("检测识别"),DisplayName("模板匹配")]  
    public class CreateShapeModel:ToolBase
    {
        /// <summary>
        /// Its area centre is the anchor that button_drawAndwipe_Click and Work move onto the mouse
        /// position; DrawPen disposes it and replaces it with a newly drawn rectangle or circle.
        /// </summary>
        internal HRegion brush_region = new HRegion();//创建时涂抹到画面中的笔刷区域
        /// <summary>
        /// Starts empty and is subtracted from the crop rectangle in CreateModel, so it is kept in
        /// crop coordinates; the painting loops that grow it draw over imageCopy, which is that
        /// crop.
        /// </summary>
        internal HRegion final_region = new HRegion();//创建时上述画面中所涂抹的所有笔刷区域的合集
        /// <summary>
        /// Brush used only by WorkCreateModel, which paints over the full standardImage; DrawPen
        /// never changes it, so it stays the constructor's circle of radius 12.
        /// </summary>
        internal HRegion brush_region111 = new HRegion();//创建时涂抹到画面中的笔刷区域
        /// <summary>
        /// Union of WorkCreateModel strokes in full-image coordinates; CreateModel moves it by
        /// minus the crop corner before cutting it out of the template domain.
        /// </summary>
        internal HRegion final_region111 = new HRegion();
        /// <summary>
        /// Set only when OpendUI_Model is on: imageCopy with its domain reduced to the crop
        /// rectangle minus both brush masks, which is what the model is then learned from.
        /// </summary>
        HImage template;//按照模板区域裁切的图像
        [NonSerialized]
        internal HXLDCont contour,Ncontour;  //创建的形状模板轮廓
        /// <summary>
        /// Only the handle matching matchMode is created and searched with; ResetTool clears and
        /// nulls both, and ExeModule returns false while the needed one is null.
        /// </summary>
        internal HShapeModel modelID;    //创建的模板ID号，用于后续匹配
        /// <summary>
        /// Filled only by CreateModel in NCC mode; CreateAndShow reports "没有学习到模板" when it is still
        /// null.
        /// </summary>
        internal HNCCModel NmodelID;    //创建的模板ID号，用于后续匹配
        /// <summary>
        /// Assigned only in ExeModule's template display step (from ModelRegion); ClickResultDgv
        /// and the cross and index drawing read it, so they need that step to have run at least
        /// once.
        /// </summary>
        internal HRegion totalRegion;
        /// <summary>
        /// Set by ExeModule only when a search region type is chosen, and then used as the image
        /// searched in place of standardImage.
        /// </summary>
        internal HImage reducedImage;  //裁切后的图像
        /// <summary>
        /// Greediness passed to FindScaledShapeModel in the normal search; it is never assigned in
        /// this class, so it keeps whatever value was stored or set from outside.
        /// </summary>
        internal double m_greediness;
        public HImage imageReduced;  //创建模板的图像
        /// <summary>
        /// Set by CreateModel to the crop of standardImage covered by the bounding box of
        /// ModelRegion; the painting loops, CreateAndShow and DrawPen's display all draw over it.
        /// </summary>
        public HImage imageCopy;  //创建模板的图像
        /// <summary>
        /// Chooses between the scaled shape model and the NCC model in CreateModel, CreateAndShow
        /// and ExeModule; any value other than NccModel is handled as shape matching in ExeModule.
        /// </summary>
        internal MatchMode matchMode = MatchMode.ShapeModel; //匹配模式,默认形状匹配
        /// <summary>
        /// Backing field for SearchRegion; the getter overwrites it from L_regions[0] whenever that
        /// list has entries.
        /// </summary>
        internal HObject _searchRegion;//限制匹配的区域-蓝色
        /// <summary>
        /// Backing field for ModelRegion; the getter overwrites it from M_regions[0] whenever that
        /// list has entries.
        /// </summary>
        internal HObject _modelRegion;//模板区域
        /// <summary>
        /// Lower and upper scale bound used both when learning and when searching the scaled shape
        /// model; the NCC path ignores them, and every NCC result reports scale 1.
        /// </summary>
        internal double minScale = 0.8;//最小缩放值-20%
        internal double maxScale = 1.2;  //最大缩放值20%
        /// <summary>
        /// Filled by GETIMAGE and set to null when that fetch fails, which ExeModule checks before
        /// searching.
        /// </summary>
        HImage standardImage;//输入待匹配图像
        HTuple w, h;  //被裁剪后的图像宽高
        /// <summary>
        /// GETIMAGE passes it, together with the data type chosen in linkControls1, to
        /// job.GetOutPutParamByName to find the image.
        /// </summary>
        internal string Linkstring = string.Empty;//链接的输入图像参数名
        /// <summary>
        /// Besides drawing the found template regions, this flag gates the only assignment of
        /// totalRegion, which the cross and index drawing then rely on.
        /// </summary>
        internal bool showTemplate = true;//是否显示模板区域
        /// <summary>
        /// When either showCross or showIndex is on, ExeModule maps each model-region centre to its
        /// match and, if Solution.starfrom is set, collects a cross per match in Crosslist.
        /// </summary>
        internal bool showCross = false;//是否显示中心十字
        /// <summary>
        /// Used only in shape mode; when off, no match contours are drawn and the "模板特征数组" output
        /// is an empty list.
        /// </summary>
        internal bool showFeature = true;//是否显示特征轮廓
        internal bool showIndex=false;//是否显示索引
        /// <summary>
        /// Checked together with SearchRegion != null, so nothing is drawn when no search region
        /// exists.
        /// </summary>
        internal bool showSearchRegion = true;//是否显示搜索区域
        /// <summary>
        /// starnum and endnum form the two-element pyramid level tuple passed to the shape searches
        /// when Numtype is true; with Numtype false the single value numlevel is passed instead.
        /// </summary>
        internal int starnum = 4;
        internal int endnum = -2;
        internal bool Numtype = false;
        /// <summary>
        /// When true, CreateModel learns from the masked crop and CreateAndShow searches imageCopy
        /// with minScore and the UI windows of the model setup form; when false, the whole crop is
        /// learned and standardImage is searched with a fixed minimum score of 0.3.
        /// </summary>
        internal bool OpendUI_Model = false;
        /// <summary>
        /// RegionType.NULL means no search region, and ExeModule then searches the whole
        /// standardImage.
        /// </summary>
        internal RegionType searchRegionType = RegionType.NULL;  //抠图区域形状,在后续查找时也用到
        internal RegionType ModelRegionType = RegionType.Rectangle1; //模板区域形状,矩形
        internal DROI m_SearchRegion;
        /// <summary>
        /// Sorting uses half this value with integer division, so the default 100 gives a 50-pixel
        /// threshold for treating two matches as being in the same row.
        /// </summary>
        internal int spanPixelNum = 100;//行列间隔像素
        [NonSerialized]
        internal Cthread job;
        internal int Contrast = 10;//对比度
        /// <summary>
        /// CreateModel decides between "auto" and Contrast from the ckb_autoContrast checkbox on
        /// the form, and between "auto" and MinContrast from ckb_autoMinContrast, not from these
        /// two flags.
        /// </summary>
        internal bool AutoContrast = true;//自动对比度
        internal bool AutoMincontrast = true;//自动纹路大小
        internal int MinContrast = 40;//纹路大小
        /// <summary>
        /// Rebuilt on every ExeModule run with one XYU per match, holding row, column and angle;
        /// when nothing is found it holds a single all-zero entry.
        /// </summary>
        public List<XYU> L_result = new List<XYU>();
        /// <summary>
        /// Minimum score and maximum number of matches passed to the searches in ExeModule;
        /// CreateAndShow uses minScore only in its OpendUI_Model branch and always asks for one
        /// match.
        /// </summary>
        internal double minScore = 0.5;//匹配分数
        internal int matchNum = 1;//匹配个数
        internal int startAngle = -30;//起始角度度
        /// <summary>
        /// Every caller passes angleRange - startAngle as the angle extent, so this acts as the end
        /// angle: with -30 and 30 the extent is 60°, covering -30° to +30°.
        /// </summary>
        internal int angleRange = 30;//角度范围
        internal int angleStep = 1; //角度步长度
        /// <summary>
        /// Pyramid levels for model creation and for searches when Numtype is false; the retry in
        /// ExeModule passes 0 instead.
        /// </summary>
        internal int numlevel = 4;   //金字塔层数
        /// <summary>
        /// Maximum overlap between found instances in the normal ExeModule search; the retry uses a
        /// fixed 0.5.
        /// </summary>
        internal double m_maxover= 0.5;
        internal string subpixel = "'least_squares'";
        /// <summary>
        /// Passed as the optimization argument of CreateScaledShapeModel in both learning branches.
        /// </summary>
        internal string Optimization = "auto";
        /// <summary>
        /// Reassigned with a new object for every match in ExeModule, so each entry of ResultsList
        /// is a separate instance.
        /// </summary>
        CommonResult commonResult = new CommonResult();
        /// <summary>
        /// The same list object is registered once in job.ResultsDic and then cleared and refilled
        /// on each run, so the dictionary entry always shows the latest results, or an empty list
        /// after a run without matches.
        /// </summary>
        List<CommonResult> ResultsList = new List<CommonResult>();
        /// <summary>
        /// Lefttotop0 sorts matches by rows then by columns; any other value sorts them by
        /// descending score.
        /// </summary>
        internal SortMode sortMode = SortMode.Lefttotop0;//排序模式
        /// <summary>
        /// Passed as the metric for both shape and NCC model creation.
        /// </summary>
        internal string polarity = "use_polarity";
        /// <summary>
        /// Search-region ROIs created by DrawSearchRegion and shared with the form through its
        /// regions property; only element 0 is read by SearchRegion.
        /// </summary>
        internal List<ROI> L_regions=new List<ROI>();
        /// <summary>
        /// Model-region ROIs created by DrawRegion and shared with the form through Modelregions;
        /// only element 0 is read by ModelRegion.
        /// </summary>
        internal List<ROI> M_regions = new List<ROI>();
        /// <summary>
        /// Used only by button_drawAndwipe_Click to place the brush; Work and WorkCreateModel
        /// create their own local matrix.
        /// </summary>
        private HHomMat2D homMat2D = new HHomMat2D();
        /// <summary>
        /// Work and WorkCreateModel loop while this is true and never change it themselves, so
        /// their painting ends only when other code sets it to false while their loops pump
        /// messages with Application.DoEvents.
        /// </summary>
        public bool drawMode = false;
        /// <summary>
        /// The brush starts as a circle of radius 12 centred at (20,20). final_region starts empty,
        /// meaning nothing is masked. brush_region111 starts as a copy of the same circle.
        /// </summary>
        public CreateShapeModel(){
            HRegion hRegion = new HRegion();
            hRegion.GenCircle(20, 20, 12);
            brush_region = hRegion;
            // GenEmptyRegion leaves an initialized but empty object, so the IsInitialized checks
            // in the erase branches pass and the Difference calls in CreateModel remove nothing.
            final_region.GenEmptyRegion();

            brush_region111 = new HRegion(hRegion);
            final_region111.GenEmptyRegion();
        }
        /// <summary>
        /// Returns the tool to an unconfigured state: empties both brush masks, drops the regions
        /// and ROI lists, clears the learned models and resets the form controls and result grid.
        /// Any exception, including UI_AShapeModel.Instance being null, is only logged, and the
        /// steps after the failing one are skipped.
        /// </summary>
        internal void ResetTool()
        {
            try
            {
                this.final_region.GenEmptyRegion();
                this.final_region111.GenEmptyRegion();
                this.totalRegion = null;
                // The setters write only the backing fields; replacing L_regions and M_regions
                // with empty lists just below keeps the getters from reloading old ROIs, so both
                // properties read null afterwards.
                this.SearchRegion = null;
                this.ModelRegion = null;
                this.reducedImage = null;
                this.searchRegionType = RegionType.NULL;
                this.ModelRegionType = RegionType.Rectangle1;
                L_regions = new List<ROI>();
                M_regions = new List<ROI>();
            
                // Clears the template preview and the main window, then shows standardImage again
                // scaled to fit.
                UI_AShapeModel.Instance.hwc_template.ClearWindow();
                UI_AShapeModel.Instance.hWindow_Final1.getHWindowControl().HalconWindow.ClearWindow();
                UI_AShapeModel.Instance.hWindow_Final1.HobjectToHimage(standardImage);
                UI_AShapeModel.Instance.hWindow_Final1.DispImageFit(UI_AShapeModel.Instance.hWindow_Final1.getHWindowControl());
                // The HALCON model handles are released before the fields are nulled, so
                // CreateAndShow and ExeModule see no model until CreateModel runs again.
                if (modelID!= null)
                {
                    modelID.ClearShapeModel();
                }
                modelID = null;
                if (NmodelID != null)
                {
                    NmodelID.ClearNccModel();            
                }
                NmodelID = null;
           
                UI_AShapeModel.Instance.label25.ForeColor = System.Drawing.Color.Black;
                UI_AShapeModel.Instance.label25.Text = "无";
                UI_AShapeModel.Instance.label23.Text = "0ms";
                UI_AShapeModel.Instance.radioButton1.Checked = true;
                UI_AShapeModel.Instance.nud_minScore.Value = 0.5;
                UI_AShapeModel.Instance.nud_matchNum.Value = 1;
                // An empty search-type text makes DrawSearchRegion return immediately until the
                // user chooses a shape again.
                UI_AShapeModel.Instance.cbx_searchRegionType.TextStr = string.Empty;
                UI_AShapeModel.Instance.dgv_matchResult.Rows.Clear();
            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
            }
        }  
        /// <summary>
        /// The first search ROI wins: while L_regions has entries, each get reloads _searchRegion
        /// from L_regions[0], so a value put in through the setter is only returned while the list
        /// is empty, as on the 多点 polygon path.
        /// </summary>
        internal HObject SearchRegion
        {
            get
            {
                if (L_regions != null && L_regions.Count>0)
                _searchRegion = L_regions[0].getRegion();
                return _searchRegion;
            }
            set
            {
                _searchRegion = value;
            }
        }
        /// <summary>
        /// While M_regions has entries, each get reloads _modelRegion from M_regions[0]; once the
        /// list is cleared, the last region read is still returned from the cache.
        /// </summary>
        internal HObject ModelRegion
        {
            get
            {
                if (M_regions != null && M_regions.Count > 0)
                    _modelRegion = M_regions[0].getRegion();
                return _modelRegion;
            }
            set
            {
                _modelRegion = value;
            }
        }
        /// <summary>
        /// Learns the model through CreateModel and, only when it returns 0, runs one search so the
        /// model can be shown where it is found. Exceptions, such as an empty search result
        /// reaching the translation or the angle cast, are logged and the active ROI is removed
        /// from M_regions.
        /// </summary>
        internal void CreateAndShow()
        {
            try
            {         
                if (CreateModel() == 0)
                {
                    if (matchMode == MatchMode.ShapeModel)
                    {
                        // Contours from pyramid level 1, given relative to the model origin, so
                        // they must be moved to the found position before drawing.
                        contour = modelID.GetShapeModelContours(1);
                        HTuple row, column, angle, score;
                        if (OpendUI_Model)
                        {
                            // Numtype selects the two-level tuple [starnum, endnum] in place of
                            // numlevel as the pyramid levels; both calls look for a single match
                            // in the crop with minScore.
                            if (Numtype)
                            {
                                imageCopy.FindShapeModel(modelID, ((HTuple)startAngle).TupleRad(), ((HTuple)angleRange - startAngle).TupleRad(), minScore, 1, 0.5, "least_squares", new HTuple(starnum).TupleConcat(endnum), 0.9, out row, out column, out angle, out score);
                            }
                            else
                            {
                                imageCopy.FindShapeModel(modelID, ((HTuple)startAngle).TupleRad(), ((HTuple)angleRange - startAngle).TupleRad(), minScore, 1, 0.5, "least_squares", numlevel, 0.9, out row, out column, out angle, out score);
                            }
                        }
                        else
                        {
                            // Without the model setup form, standardImage is searched with a fixed
                            // minimum score of 0.3, and NumLevels 0 makes HALCON use the levels
                            // stored in the model.
                            standardImage.FindShapeModel(modelID, ((HTuple)startAngle).TupleRad(), ((HTuple)angleRange - startAngle).TupleRad(), 0.3, 1, 0.5, "least_squares", 0, 0.9, out row, out column, out angle, out score);
                        }

                        HHomMat2D hHomMat2D = new HHomMat2D();
                        hHomMat2D.HomMat2dIdentity();
                        // Only a translation by the found row and column is applied; the found
                        // angle is not used, so the drawn contour keeps the model's own
                        // orientation.
                        hHomMat2D = hHomMat2D.HomMat2dTranslate(row, column);
                        contour = hHomMat2D.AffineTransContourXld(contour);
                    }
                    else if (matchMode == MatchMode.NccModel)
                    {
                        // An NCC model can be missing here although CreateModel returned 0, so
                        // "没有学习到模板" is shown and the method stops before searching.
                        if (NmodelID == null)
                        {
                            UI_Out.M_instance.Output("没有学习到模板", Color.Red);
                            return;
                        }
                        HTuple row, column, angle, score;
                        if (OpendUI_Model)
                        {
                            // Minimum score 0.3, one match, subpixel "true" and NumLevels 0 in
                            // both NCC branches, regardless of minScore and numlevel.
                            imageCopy.FindNccModel(NmodelID, ((HTuple)startAngle).TupleRad(), ((HTuple)angleRange - startAngle).TupleRad(), 0.3, 1, 0.5, "true",0, out row, out column, out angle, out score);
                        }
                        else
                        {
                            standardImage.FindNccModel(NmodelID, ((HTuple)startAngle).TupleRad(), ((HTuple)angleRange - startAngle).TupleRad(), 0.3, 1, 0.5, "true",0, out row, out column, out angle, out score);
                        }

                        HXLDCont crossContour = new HXLDCont();
                        // The cross is generated at the origin with size 200 and the found angle,
                        // then moved to the match; the cast of angle to double needs exactly one
                        // result.
                        crossContour.GenCrossContourXld(0, 0, 200, (double)angle);
                        HHomMat2D hHomMat2D = new HHomMat2D();
                        hHomMat2D.HomMat2dIdentity();
                        hHomMat2D = hHomMat2D.HomMat2dTranslate(row, column);

                        Ncontour = hHomMat2D.AffineTransContourXld(crossContour);
                    }
                    // Graphics flushing is turned off so the window redraws below build up before
                    // they are shown, and turned back on after them.
                    HOperatorSet.SetSystem("flush_graphic", "false");
                    if (OpendUI_Model)
                    {
                        // With the model setup form open, the crop and the green contour go to
                        // that form's window and to the template preview; NCC mode shows no
                        // contour there.
                        UI_ModelSet.Instance.hWindow_Final1.ClearWindow();
                        UI_ModelSet.Instance.hWindow_Final1.HobjectToHimage(imageCopy);//显示图像
                        UI_AShapeModel.Instance.hwc_template.ClearWindow();
                        UI_AShapeModel.Instance.hwc_template.HobjectToHimage(imageCopy);//显示图像
                        if (matchMode == MatchMode.ShapeModel)
                        {
                            UI_ModelSet.Instance.hWindow_Final1.DispObj(contour, "green");//显示化区域
                            UI_AShapeModel.Instance.hwc_template.DispObj(contour, "green");
                        }
                    }
                    else
                    {
                        // Without the setup form, the crop goes to the template preview and the
                        // full image with the contour, or the NCC cross, goes to the main window.
                        UI_AShapeModel.Instance.hwc_template.ClearWindow();
                        UI_AShapeModel.Instance.hwc_template.HobjectToHimage(imageCopy);//显示图像
                        UI_AShapeModel.Instance.hWindow_Final1.ClearWindow();
                        UI_AShapeModel.Instance.hWindow_Final1.HobjectToHimage(standardImage);//显示图像
                        if (matchMode == MatchMode.ShapeModel)
                        {
                            UI_AShapeModel.Instance.hWindow_Final1.DispObj(contour, "green");//显示化区域
                        }
                        else
                        {
                            UI_AShapeModel.Instance.hWindow_Final1.DispObj(Ncontour, "green");//显示化区域
                        }
                    }
                    HOperatorSet.SetSystem("flush_graphic", "true");
                }
            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
                UI_AShapeModel.Instance.hWindow_Final1.viewWindow.removeActiveROI(ref M_regions);
            }
        }
        /// <summary>
        /// Returns 0 when a model was learned, 1 when learning threw (label25 then shows why), and
        /// -1 when there is no model region or any other step fails, including a missing
        /// standardImage or a region that is not an HRegion. A new model handle replaces modelID or
        /// NmodelID.
        /// </summary>
        internal int CreateModel()//创建模板
        {
            try
            {
                HRegion hRegion2 = new HRegion();
                HRegion hRegion3 = new HRegion();
                // Reads the property, so M_regions[0] from DrawRegion is used when present,
                // otherwise the cached region.
                if (ModelRegion == null)
                    return -1;

                hRegion3 = (HRegion)ModelRegion; //模板区域
                int row1 = 0,
                    column1 = 0,
                    row2 = 0,
                    column2 = 0;
                // Example: the default rectangle from DrawRegion spans rows 100-400 and columns
                // 100-600, giving a 301 by 501 pixel crop whose corner (100,100) is the offset
                // between image and crop coordinates.
                hRegion3.SmallestRectangle1(out row1, out column1, out row2, out column2);
                // imageCopy is replaced on every call, so the painting loops and CreateAndShow
                // always work on the latest crop.
                imageCopy = standardImage.CropRectangle1(row1, column1, row2, column2);


                if (hRegion3 == null)
                {
                    hRegion3.GenEmptyObj();
                }
                try
                {
                    if (matchMode == MatchMode.ShapeModel)
                    {
                        if (OpendUI_Model)
                        {
                            //创建外形模板,imageReduce图像归一化，即区域裁剪图像
                            imageCopy.GetImageSize(out w, out h);
                            // The full crop rectangle is the starting domain. Brush strokes in
                            // final_region, and in final_region111 (painted on the full image, so
                            // moved into the crop), are then cut out of it, so painted pixels take
                            // no part in the model.
                            hRegion2.GenRectangle1(0, 0, h, w);
                            try
                            {
                                // If a difference fails, the rectangle as masked so far is kept
                                // and learning still goes ahead.
                                if (final_region!=null)
                                hRegion2 = hRegion2.Difference(final_region);
                                if (final_region111 != null)
                                hRegion2 = hRegion2.Difference(final_region111.MoveRegion(-row1, -column1));
                            }
                            catch { }
                            template = imageCopy.ReduceDomain(hRegion2);
                            // startAngle and angleRange (the end angle) are given in degrees and
                            // converted to radians. With the defaults -30 and 30, the model covers
                            // -30° to +30°, as the search does.
                            modelID = template.CreateScaledShapeModel(numlevel, ((HTuple)startAngle).TupleRad(), ((HTuple)angleRange - startAngle).TupleRad(), "auto", minScale, maxScale, "auto", Optimization, polarity, UI_AShapeModel.Instance.ckb_autoContrast.Checked ? (HTuple)"auto" : (HTuple)Contrast, UI_AShapeModel.Instance.ckb_autoMinContrast.Checked ? (HTuple)"auto" : (HTuple)MinContrast);
                        }
                        else
                        {
                            // Without the model setup form, the whole rectangular crop is learned
                            // and both brush masks are ignored.
                            modelID = imageCopy.CreateScaledShapeModel(numlevel, ((HTuple)startAngle).TupleRad(), ((HTuple)angleRange - startAngle).TupleRad(), "auto", minScale, maxScale, "auto", Optimization, polarity, UI_AShapeModel.Instance.ckb_autoContrast.Checked ? (HTuple)"auto" : (HTuple)Contrast, UI_AShapeModel.Instance.ckb_autoMinContrast.Checked ? (HTuple)"auto" : (HTuple)MinContrast);
                        }
                    }
                    else if (matchMode == MatchMode.NccModel)
                    {
                        if (OpendUI_Model)
                        {
                            //创建外形模板,imageReduce图像归一化，即区域裁剪图像
                            imageCopy.GetImageSize(out w, out h);
                            // Same masking as the shape branch: crop rectangle minus final_region
                            // minus the shifted final_region111, with failures in the differences
                            // ignored.
                            hRegion2.GenRectangle1(0, 0, h, w);
                            try
                            {
                                if (final_region != null)
                                    hRegion2 = hRegion2.Difference(final_region);
                                if (final_region111 != null)
                                    hRegion2 = hRegion2.Difference(final_region111.MoveRegion(-row1, -column1));
                            }
                            catch { }
                            template = imageCopy.ReduceDomain(hRegion2);
                            // The NCC model takes numlevel, the same angle range, an "auto" angle
                            // step and polarity as its metric.
                            NmodelID = template.CreateNccModel(numlevel, ((HTuple)startAngle).TupleRad(), ((HTuple)angleRange - startAngle).TupleRad(), "auto", polarity);
                        }
                        else
                        {
                            NmodelID = imageCopy.CreateNccModel(numlevel, ((HTuple)startAngle).TupleRad(), ((HTuple)angleRange - startAngle).TupleRad(), "auto", polarity);
                        }
                    }
          
                }
                catch (Exception ex)
                {
                    // A HALCON error whose message contains that code gets the label text "特征过少";
                    // every other learning error gets "学习模板失败". Both also print "学习模板失败" in the
                    // output panel and return 1.
                    if (ex.Message.Contains("#8510:"))
                    {
                        UI_AShapeModel.Instance.label25.Text = "特征过少";
                    }
                    else
                    {
                        UI_AShapeModel.Instance.label25.Text = "学习模板失败";
                    }
                    UI_Out.M_instance.Output("学习模板失败", Color.Red);
                    return 1;
                }
                return 0;
            }
            catch (Exception ex)
            {
                // Failures outside the learning calls, for example a null standardImage in the
                // crop, are logged and return -1, which CreateAndShow treats as nothing learned.
                Log.SaveError(ex);
                return -1;
            }
           
        }
        /// <summary>
        /// Shows standardImage and replaces M_regions with a single rectangle ROI: the bounding box
        /// of the current model region, or a default box from (100,100) to (400,600). The list is
        /// handed to the form as Modelregions, where the user edits it.
        /// </summary>
        internal void DrawRegion()
        {
            try
            {
                UI_AShapeModel.Instance.hWindow_Final1.getHWindowControl().HalconWindow.SetLineStyle(new HTuple());
                UI_AShapeModel.Instance.hWindow_Final1.Focus();
                UI_AShapeModel.Instance.hWindow_Final1.getHWindowControl().HalconWindow.SetColor("blue");
                UI_AShapeModel.Instance.hWindow_Final1.getHWindowControl().HalconWindow.SetDraw("margin");
                UI_AShapeModel.Instance.hWindow_Final1.getHWindowControl().HalconWindow.ClearWindow();
                UI_AShapeModel.Instance.hWindow_Final1.getHWindowControl().HalconWindow.DispImage(standardImage);
                // DrawModel is switched on only while the ROI is being created and off again at
                // the end.
                UI_AShapeModel.Instance.hWindow_Final1.DrawModel = true;
                M_regions.Clear();
                // ModelRegion is read after M_regions.Clear, so the getter returns the cached
                // _modelRegion from its last read, which keeps the previous model box across
                // calls.
                if (ModelRegion != null)
                {
                    HRegion Region = (HRegion)ModelRegion;
                    int row1, column1, row2, column2;
                    Region.SmallestRectangle1(out row1, out column1, out row2, out column2);
                    UI_AShapeModel.Instance.hWindow_Final1.viewWindow.genRect1(row1, column1, row2, column2, ref M_regions);

                }
                else
                    UI_AShapeModel.Instance.hWindow_Final1.viewWindow.genRect1(100, 100, 400, 600, ref M_regions);
                UI_AShapeModel.Instance.Modelregions = M_regions;
                UI_AShapeModel.Instance.hWindow_Final1.DrawModel = false;
            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
            }
        }
        /// <summary>
        /// Creates or shows the search region for the shape named in cbx_searchRegionType,
        /// accepting both the Chinese and the English names. Choosing the current shape again only
        /// redisplays the existing ROIs; a new shape replaces L_regions with a default one. An
        /// unknown text removes the search region.
        /// </summary>
        internal void DrawSearchRegion()
        {
            try
            {
                // With no shape chosen nothing is drawn and searchRegionType keeps its value.
                if (UI_AShapeModel.Instance.cbx_searchRegionType.TextStr == string.Empty)
                    return;
                UI_AShapeModel.Instance.hWindow_Final1.getHWindowControl().HalconWindow.SetLineStyle(new HTuple());
                UI_AShapeModel.Instance.hWindow_Final1.Focus();
                UI_AShapeModel.Instance.hWindow_Final1.getHWindowControl().HalconWindow.SetColor("blue");
                UI_AShapeModel.Instance.hWindow_Final1.getHWindowControl().HalconWindow.SetDraw("margin");
                UI_AShapeModel.Instance.hWindow_Final1.getHWindowControl().HalconWindow.ClearWindow();
                UI_AShapeModel.Instance.hWindow_Final1.getHWindowControl().HalconWindow.DispImage(standardImage);
                UI_AShapeModel.Instance.hWindow_Final1.DrawModel = true;
                switch (UI_AShapeModel.Instance.cbx_searchRegionType.TextStr)
                {
                    case "矩形":
                    case "Rectangle1":
                        if (searchRegionType == RegionType.Rectangle1)
                            UI_AShapeModel.Instance.hWindow_Final1.viewWindow.displayROI(L_regions);
                        else
                        {
                            L_regions.Clear();
                            // Default rectangle from (200,200) to (600,800) in image coordinates.
                            UI_AShapeModel.Instance.hWindow_Final1.viewWindow.genRect1(200,200, 600, 800, ref L_regions);
                        }

                        searchRegionType = RegionType.Rectangle1;
                        break;
                    case "仿射矩形":
                    case "Rectangle2":
                        if (searchRegionType == RegionType.Rectangle2)
                            UI_AShapeModel.Instance.hWindow_Final1.viewWindow.displayROI(L_regions);
                        else
                        {
                            L_regions.Clear();
                            // Default rotated rectangle centred at (400,500), angle 0,
                            // half-lengths 300 and 200.
                            UI_AShapeModel.Instance.hWindow_Final1.viewWindow.genRect2(400.0, 500.0, 0.0, 300.0, 200.0, ref L_regions);
                        }
                        searchRegionType = RegionType.Rectangle2;
                        break;
                    case "圆":
                    case "Circle":
                        if (searchRegionType == RegionType.CIRCLE)
                            UI_AShapeModel.Instance.hWindow_Final1.viewWindow.displayROI(L_regions);
                        else
                        {
                            L_regions.Clear();
                            // Default circle centred at (400,500) with radius 200.
                            UI_AShapeModel.Instance.hWindow_Final1.viewWindow.genCircle(400.0, 500.0, 200.0, ref L_regions);
                        }
                       
                        searchRegionType = RegionType.CIRCLE;
                        break;
                    case "多点":
                    case "Circxxle":
                        HTuple hv_R1, hv_C1, hv_R2, hv_C2;
                        HOperatorSet.GetPart(UI_AShapeModel.Instance.hWindow_Final1.HWindowHalconID, out hv_R1, out hv_C1, out hv_R2, out hv_C2);
                        // The hint is placed one thirtieth into the visible part: with rows 0-1200
                        // and columns 0-1500 visible it appears at (40,50).
                        DispMessage(UI_AShapeModel.Instance.hWindow_Final1.HWindowHalconID, "提示：请在图像窗口中左击绘制多点区域，右击绘制结束", 12,(hv_R1 + ((hv_R2 - hv_R1)/30)), (hv_C1 + ((hv_C2 - hv_C1) / 30)), "blue", "false");							
                        if (searchRegionType == RegionType.POLYGON)
                            UI_AShapeModel.Instance.hWindow_Final1.viewWindow.displayROI(L_regions);
                        else
                        {
                            L_regions.Clear();
                            // The drawn polygon becomes the search region. L_regions stays empty, so
                            // SearchRegion returns _searchRegion.
                            HOperatorSet.DrawNurbs(out HObject _, UI_AShapeModel.Instance.hWindow_Final1.HWindowHalconID,"true","true","true","true",3,out HTuple rows, out HTuple cols, out HTuple coords);
                            HRegion polygon = new HRegion();
                            // The filled polygon uses the control-point rows and columns returned
                            // by DrawNurbs, not the drawn curve output, which is discarded.
                            polygon.GenRegionPolygonFilled(rows, cols);
                            SearchRegion = polygon;
                        }
                        // Shown as a region because the polygon has no ROI that displayROI could
                        // draw.
                        UI_AShapeModel.Instance.hWindow_Final1.DispObj(SearchRegion, "blue");
                        searchRegionType = RegionType.POLYGON;
                        break;
                   default:
                        L_regions.Clear();
                        // Clearing L_regions and nulling the field makes SearchRegion null, and
                        // RegionType.NULL makes ExeModule search the full image.
                        SearchRegion = null;
                        searchRegionType = RegionType.NULL;
                        break;
                }             
                // The form receives the same list object, so ROI edits made there change what
                // SearchRegion returns.
                UI_AShapeModel.Instance.regions = L_regions;
                UI_AShapeModel.Instance.hWindow_Final1.DrawModel = false;
            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
            }
        }
        /// <summary>
        /// Refreshes job and standardImage from the linked job output. When the form has not been
        /// created it returns right after refreshing job, leaving standardImage as it was. The
        /// image is also shown, but only while the form is visible and its job is the one in the
        /// selected job tab.
        /// </summary>
        public void GETIMAGE()   //获取图像
        {
            try
            {
                job = GetJob();
                if (UI_AShapeModel.Instance == null)
                    return;
                LinkControls linkControls = UI_AShapeModel.Instance.linkControls1;
                DataType currentDataType = linkControls.DataType;
                // A failed lookup or cast reaches the catch, which logs "获取图像失败" and clears
                // standardImage, so no earlier image is matched.
                standardImage = (HImage)job.GetOutPutParamByName(this.Linkstring, currentDataType);//找到指向的相机拍照保存的图像
                if (UI_AShapeModel.Instance.Visible)
                {
                    if (job.jobName == Cthread.FindJobByName(UI_Job.M_instance.tbc_jobs.SelectedTab.Text).jobName)
                    {
                        UI_AShapeModel.Instance.hWindow_Final1.HobjectToHimage(standardImage);
                    }
                }
            }
            catch
            {
                standardImage = null;
                UI_Out.M_instance.Output("获取图像失败", Color.Red);
            }
        }
        /// <summary>
        /// Redraws one grid row's match on the fresh standardImage: the model region turned by the
        /// row's angle with its centre put on the row's position, a 20-pixel cross, and in shape
        /// mode the model contours in orange. Header clicks (row -1) are ignored.
        /// </summary>
        internal void ClickResultDgv(DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex==-1)
                {
                    return;
                }
                UI_AShapeModel.Instance.hWindow_Final1.HobjectToHimage(standardImage);
                int index = e.RowIndex;
                // Cells 2, 3 and 4 hold row, column and angle as ExeModule wrote them; the angle
                // is in radians as the search returned it, which is what the rotations below
                // expect.
                string num = UI_AShapeModel.Instance.dgv_matchResult.Rows[index].Cells[0].Value.ToString();
                double r = Convert.ToDouble(UI_AShapeModel.Instance.dgv_matchResult.Rows[index].Cells[2].Value);
                double c = Convert.ToDouble(UI_AShapeModel.Instance.dgv_matchResult.Rows[index].Cells[3].Value);
                double angle = Convert.ToDouble(UI_AShapeModel.Instance.dgv_matchResult.Rows[index].Cells[4].Value);
                HHomMat2D hHomMat2D = new HHomMat2D();
                hHomMat2D.HomMat2dIdentity();
                totalRegion.AreaCenter(out HTuple row, out HTuple col);
                // Example: region centre (250,350) and a match at (400,600) with angle 0 shift the
                // region by (+150,+250); a non-zero angle first turns it about its own centre.
                hHomMat2D = hHomMat2D.HomMat2dTranslate(-row, -col);
                hHomMat2D = hHomMat2D.HomMat2dRotate(angle, 0, 0);
                hHomMat2D = hHomMat2D.HomMat2dTranslate(r, c);
                HRegion Contour= totalRegion.AffineTransRegion(hHomMat2D, "nearest_neighbor");
                UI_AShapeModel.Instance.hWindow_Final1.DispObj(Contour, "green");
                UI_AShapeModel.Instance.hWindow_Final1.getHWindowControl().HalconWindow.SetLineWidth(1);
                HOperatorSet.GenCrossContourXld(out HObject cross, r, c, 20, angle);
                UI_AShapeModel.Instance.hWindow_Final1.DispObj(cross,"blue");
                if (matchMode == MatchMode.ShapeModel)
                {
                    HXLDCont Contour0 = modelID.GetShapeModelContours(1);
                    hHomMat2D.HomMat2dIdentity();
                    // The rigid transform moves the model origin (0,0) to (r,c) with the row's
                    // angle, which is how the origin-relative contours are placed.
                    hHomMat2D.VectorAngleToRigid(0, 0, 0, r, c, angle);//根据匹配位置和角度计算 2D 刚体变换矩阵
                    HXLDCont Contour1 = hHomMat2D.AffineTransContourXld(Contour0);
                    UI_AShapeModel.Instance.hWindow_Final1.DispObj(Contour1, "orange");
                }
            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
            }
        }
        /// <summary>
        /// Runs one search on the current image and publishes the results. When ModuleParam.IsUse
        /// is false nothing happens and true is returned. Otherwise it returns false for a missing
        /// form, image or model, for no match or for any exception, and true after writing all
        /// outputs.
        /// </summary>
        public override Boolean ExeModule()
        {
            try
            {
                if (ModuleParam.IsUse)
                {
                    if (UI_AShapeModel.Instance == null)
                    {
                        UI_Out.M_instance.Output("未实例，需要重新配置参数", Color.Red);
                        return false;
                    }
                    // GETIMAGE also refreshes job, which the ResultsDic steps below need.
                    GETIMAGE();
                    if (standardImage == null)
                    {
                        UI_Out.M_instance.Output("未输入指定图像", Color.Red);
                        return false;
                    }
                    HImage processedImage;//模板前的图像
                    // With a search region, the searched image is standardImage with its domain
                    // reduced to SearchRegion, so matches outside it are not found.
                    if (searchRegionType == RegionType.NULL)
                    {
                        processedImage = standardImage;
                    }
                    else
                    {
                        reducedImage = standardImage.ReduceDomain((HRegion)SearchRegion);//如果存在搜索区域,那么对原标定图像进行区域缩减,获得模板前的图像
                        processedImage = reducedImage;
                    }


                    List<ShapeModelResult> L_ShaperesultsList = new List<ShapeModelResult>();  //存储匹配结果数据
                    // The same ResultsList is registered once under the module name and cleared
                    // here, so after a run without matches the dictionary holds an empty list.
                    if (ResultsList==null)
                    {
                        ResultsList = new List<CommonResult>();
                    }
                    if (ResultsList.Count>0)
                    {
                        ResultsList.Clear();
                    }
                    if (job.ResultsDic==null)
                    {
                        job.ResultsDic = new Dictionary<string, List<CommonResult>>();
                    }
                    if (!job.ResultsDic.ContainsKey(ModuleParam.ModuleName))
                    {
                        job.ResultsDic.Add(ModuleParam.ModuleName, ResultsList);

                    } 
                    List<HXLD> Targetlist = new List<HXLD>();
                    List<HXLD> Crosslist = new List<HXLD>();
                    List<HRegion> Regionlist = new List<HRegion>();
                    HTuple row, column, angle, score;
                    // Starts as 1; the shape search overwrites it with per-match scales and the
                    // NCC path replaces it below.
                    HTuple scale = 1;
                    try
                    {
                        if (matchMode == MatchMode.ShapeModel)
                        {
                            if (modelID==null)
                                return false;
                            if (Numtype==false)
                            {
                                // Numtype chooses between numlevel and the [starnum, endnum] tuple
                                // as pyramid levels; all other arguments are the same in both
                                // calls.
                                modelID.FindScaledShapeModel(processedImage, ((HTuple)startAngle).TupleRad(), ((HTuple)angleRange - startAngle).TupleRad(), minScale, maxScale, minScore, matchNum, m_maxover, "least_squares", numlevel, m_greediness, out row, out column, out angle, out scale, out score);
                            }
                            else
                            {
                                modelID.FindScaledShapeModel(processedImage, ((HTuple)startAngle).TupleRad(), ((HTuple)angleRange - startAngle).TupleRad(), minScale, maxScale, minScore, matchNum, m_maxover, "least_squares", new HTuple(starnum).TupleConcat(endnum), m_greediness, out row, out column, out angle, out scale, out score);
                            }
                        }
                        else
                        {
                            if (NmodelID == null)
                                return false;
                            // The NCC search has no scale output, so every NCC result reports a
                            // scale of 1 (set after the search).
                            NmodelID.FindNccModel(processedImage, ((HTuple)startAngle).TupleRad(), ((HTuple)angleRange - startAngle).TupleRad(), minScore, matchNum, m_maxover, "true", numlevel, out row, out column, out angle, out score);
                        }
                       
                    }
                    // A failed search is logged and tried once more with the trained model and
                    // fixed values; the model is not learned again from this image.
                    catch (Exception ex)
                    {
                        Log.SaveError(ex);
                        if (matchMode == MatchMode.ShapeModel)
                        {
                            // Retry with NumLevels 0 (the model's own levels), greediness 0.9 and
                            // maximum overlap 0.5; an exception here reaches the outer catch,
                            // which logs and returns false.
                            modelID.FindScaledShapeModel(processedImage, ((HTuple)startAngle).TupleRad(), ((HTuple)angleRange - startAngle).TupleRad(), minScale, maxScale, minScore, matchNum, 0.5, "least_squares", 0, 0.9, out row, out column, out angle, out scale, out score);
                        }
                        else
                        {
                            NmodelID.FindNccModel(processedImage, ((HTuple)startAngle).TupleRad(), ((HTuple)angleRange - startAngle).TupleRad(), minScore, matchNum, 0.5,"true",0, out row, out column, out angle, out score);
                        }

                    }
                    if (matchMode == MatchMode.NccModel)
                        scale = HTuple.TupleGenConst(row.Length, 1);
                    // When Runtool is set the form window is repainted and the grid emptied before
                    // new results are drawn.
                    if (Runtool)
                    {
                        UI_AShapeModel.Instance.hWindow_Final1.HobjectToHimage(standardImage);
                        UI_AShapeModel.Instance.dgv_matchResult.Rows.Clear();
                    }
                    if (row.TupleLength() > 0)
                    {
                        for (int i = 0; i < row.TupleLength(); i++)
                        {
                            ShapeModelResult shapeModelResult=new ShapeModelResult();
                            // Row, column, angle, score and scale are rounded to three decimals
                            // before sorting and output.
                            shapeModelResult.Row =Math.Round( row[i],3);
                            shapeModelResult.Col = Math.Round(column[i],3);
                            shapeModelResult.Angle = Math.Round(angle[i], 3);
                            shapeModelResult.Score = Math.Round(score[i],3);
                            shapeModelResult.Scale = Math.Round(scale[i],3);
                            L_ShaperesultsList.Add(shapeModelResult);
                        }
                        // Row-then-column ordering. Example with threshold 50 and matches
                        // (300,100), (100,500), (110,200): the first pass gives (100,500),
                        // (110,200), (300,100); the second swaps the first two because they share
                        // a row and 500-200 > 50, giving (110,200), (100,500), (300,100).
                        if (sortMode == SortMode.Lefttotop0)
                        {
                            for (int i = 0; i < L_ShaperesultsList.Count; i++)
                            {
                                for (int j = i+1; j < L_ShaperesultsList.Count; j++)
                                {
                                    //先按行排序,行差超过间隔一半时交换
                                    if (L_ShaperesultsList[i].Row - L_ShaperesultsList[j].Row> spanPixelNum/2)
                                    {
                                        ShapeModelResult x = L_ShaperesultsList[i];
                                        L_ShaperesultsList[i] = L_ShaperesultsList[j];
                                        L_ShaperesultsList[j] = x;
                                    }
                                }
                            }
                            for (int i = 0; i < L_ShaperesultsList.Count; i++)
                            {
                                for (int j = i + 1; j < L_ShaperesultsList.Count; j++)
                                {
                                    //同一行内再按列排序
                                    if (L_ShaperesultsList[i].Col- L_ShaperesultsList[j].Col> spanPixelNum/2 
                                        && Math.Abs(L_ShaperesultsList[i].Row- L_ShaperesultsList[j].Row)< spanPixelNum/2)
                                    {
                                        //合理分配前面每行数据的数量才能排序正确
                                        ShapeModelResult x = L_ShaperesultsList[i];
                                        L_ShaperesultsList[i] = L_ShaperesultsList[j];
                                        L_ShaperesultsList[j] = x;
                                    }
                                }
                            }

                        }
                        else
                        {
                            // Any other sort mode orders by descending score, swapping each
                            // earlier entry with any later one that scores higher.
                            for (int i = 0; i < L_ShaperesultsList.Count - 1; i++)
                            {
                                for (int j = i + 1; j < L_ShaperesultsList.Count; j++)
                                {
                                    if (L_ShaperesultsList[i].Score < L_ShaperesultsList[j].Score)
                                    {
                                        ShapeModelResult x = L_ShaperesultsList[i];
                                        L_ShaperesultsList[i] = L_ShaperesultsList[j];
                                        L_ShaperesultsList[j] = x;

                                    }
                                }
                            }
                        }
                    }


                    // L_result is rebuilt from the sorted list; Point.X holds the row and Point.Y
                    // the column.
                    if (L_result.Count != 0)//PointList集合没有被释放
                        L_result.Clear();
                    for (int i = 0; i < L_ShaperesultsList.Count; i++)
                    {                       
                        XYU pointListResult = new XYU();
                        pointListResult.Point.X = Math.Round(L_ShaperesultsList[i].Row, 3);
                        pointListResult.Point.Y = Math.Round(L_ShaperesultsList[i].Col, 3);
                        pointListResult.U = Math.Round(L_ShaperesultsList[i].Angle, 3);
                        L_result.Add(pointListResult);
                    }
                    // The search region is drawn only when one exists and showSearchRegion is on;
                    // without Runtool it goes to the tool image window only when Solution.starfrom
                    // is set.
                    if (SearchRegion != null && showSearchRegion)
                    {
                        if (Runtool)
                        {
                            
                            GetImageWindowControl().hwc_imageWindow.getHWindowControl().HalconWindow.SetColor("blue");
                            // The ROIs are redrawn in the form window; for the 多点 polygon the
                            // region itself is drawn.
                            UI_AShapeModel.Instance.hWindow_Final1.viewWindow.displayROI(L_regions);
                            // A 多点 polygon has no ROI in L_regions: it is shown as a region.
                            if (searchRegionType == RegionType.POLYGON)
                                UI_AShapeModel.Instance.hWindow_Final1.DispObj(SearchRegion, "blue");
                        }                          
                        else
                        {
                            if (Solution.starfrom)
                            {
                                GetImageWindowControl().hwc_imageWindow.DispObj(SearchRegion, "blue");
                            }
                        }                         
                    }
                    for (int i = 0; i < L_ShaperesultsList.Count; i++)
                    {                     
                        
                        UI_AShapeModel.Instance.hWindow_Final1.getHWindowControl().HalconWindow.SetLineStyle(new HTuple());
                        if (showFeature && matchMode==MatchMode.ShapeModel)//绘制匹配成功的特征轮廓,仅轮廓匹配时
                        {
                            // Contours relative to the model origin; translating to the match and
                            // then rotating about that point equals rotating about the origin and
                            // then translating.
                            HXLDCont Contour0 = modelID.GetShapeModelContours(1);
                            HHomMat2D hHomMat2D = new HHomMat2D();
                            hHomMat2D.HomMat2dIdentity();                          
                            hHomMat2D = hHomMat2D.HomMat2dTranslate(L_ShaperesultsList[i].Row, L_ShaperesultsList[i].Col);
                            hHomMat2D = hHomMat2D.HomMat2dRotate(L_ShaperesultsList[i].Angle, L_ShaperesultsList[i].Row, L_ShaperesultsList[i].Col);
                            HXLDCont Contour1 = Contour0.AffineTransContourXld(hHomMat2D);
                            if (Runtool)
                                UI_AShapeModel.Instance.hWindow_Final1.DispObj(Contour1, "red");
                            else
                            {
                                if (Solution.starfrom)
                                {
                                    GetImageWindowControl().hwc_imageWindow.DispObj(Contour1, "red");
                                }
                            }                                
                            // The form window gets the red contour whenever it is visible, on top
                            // of the Runtool or Solution.starfrom drawing.
                            if (UI_AShapeModel.Instance.Visible)
                                UI_AShapeModel.Instance.hWindow_Final1.DispObj(Contour1, "red");
                            HXLD hXLD = new HXLD(Contour1);
                            // Targetlist collects a contour only when showFeature is on in shape
                            // mode.
                            Targetlist.Add(hXLD);//存储目标区域轮廓
                        }
                        if (UI_AShapeModel.Instance.Visible)//dgv的显示
                        {
                            // Grid columns are index from 1, score, row, column and angle;
                            // ClickResultDgv reads cells 2 to 4 back. DoEvents lets the grid
                            // repaint during the loop.
                            int index = UI_AShapeModel.Instance.dgv_matchResult.Rows.Add();
                            UI_AShapeModel.Instance.dgv_matchResult.Rows[index].Cells[0].Value = i + 1;
                            UI_AShapeModel.Instance.dgv_matchResult.Rows[index].Cells[1].Value = Math.Round(L_ShaperesultsList[i].Score, 3);
                            UI_AShapeModel.Instance.dgv_matchResult.Rows[index].Cells[2].Value = Math.Round(L_ShaperesultsList[i].Row, 3);
                            UI_AShapeModel.Instance.dgv_matchResult.Rows[index].Cells[3].Value = Math.Round(L_ShaperesultsList[i].Col, 3);
                            UI_AShapeModel.Instance.dgv_matchResult.Rows[index].Cells[4].Value = Math.Round(L_ShaperesultsList[i].Angle, 3);
                            Application.DoEvents();
                        }
                        if (showTemplate)
                        {
                            // totalRegion is reloaded from ModelRegion for every match, and the
                            // cross step below reuses it.
                            totalRegion = (HRegion)ModelRegion;
                            totalRegion.AreaCenter(out HTuple row1, out HTuple col1);
                            HHomMat2D hHomMat2D = new HHomMat2D();
                            hHomMat2D.HomMat2dIdentity();
                            // Same placement as in ClickResultDgv: the region centre is moved to
                            // the origin, turned by the match angle and moved to the match
                            // position.
                            hHomMat2D = hHomMat2D.HomMat2dTranslate(-row1, -col1);
                            double a = Math.Round(L_ShaperesultsList[i].Angle, 3);
                            //旋转回原区域
                            hHomMat2D = hHomMat2D.HomMat2dRotate(a, 0, 0);
                            hHomMat2D = hHomMat2D.HomMat2dTranslate(L_ShaperesultsList[i].Row, L_ShaperesultsList[i].Col);
                            HRegion Region = totalRegion.AffineTransRegion(hHomMat2D, "nearest_neighbor");
                            // Regionlist gets one placed model region per match while showTemplate
                            // is on.
                            Regionlist.Add(Region);
                            if (Runtool)
                            {
                                UI_AShapeModel.Instance.hWindow_Final1.getHWindowControl().HalconWindow.SetDraw("margin");
                                UI_AShapeModel.Instance.hWindow_Final1.viewWindow.displayHobject(Region, "green");
                            }
                            else
                            {
                                if (Solution.starfrom)
                                {
                                    try
                                    {
                                        // Display errors in the tool image window are ignored so
                                        // the remaining matches are still processed.
                                        GetImageWindowControl().hwc_imageWindow.DispObj(Region, "green");
                                    }
                                    catch { }
                          
                                }
                            }
                               
                            if (UI_AShapeModel.Instance.Visible)
                            {
                                HOperatorSet.SetDraw(UI_AShapeModel.Instance.hWindow_Final1.getHWindowControl().HalconWindow, "margin");
                                UI_AShapeModel.Instance.hWindow_Final1.viewWindow.displayHobject(Region, "green");
                            }
                               
                        }
                        // Needs totalRegion, which the template step above sets only when
                        // showTemplate is on, or which an earlier run left set.
                        if (showCross||showIndex)
                        {
                            totalRegion.AreaCenter(out HTuple row1, out HTuple col1);
                            HHomMat2D hHomMat2D = new HHomMat2D();
                            hHomMat2D.HomMat2dIdentity();
                            hHomMat2D = hHomMat2D.HomMat2dTranslate(-row1, -col1);
                            double a = Math.Round(L_ShaperesultsList[i].Angle, 3);
                            //旋转回原区域
                            hHomMat2D = hHomMat2D.HomMat2dRotate(a, 0, 0);
                            hHomMat2D = hHomMat2D.HomMat2dTranslate(L_ShaperesultsList[i].Row, L_ShaperesultsList[i].Col);
                            //十字点写索引都由区域中心决定
                            SetColor(jobName, "blue");
                            // Because the matrix first subtracts the region centre, the centre
                            // always maps to exactly (Row, Col), so the cross and index sit on the
                            // match point.
                            row1 = hHomMat2D.AffineTransPoint2d(row1, col1, out col1);
                            // Crosses are built and collected only while Solution.starfrom is set;
                            // otherwise Crosslist stays empty and only the grid shows the matches.
                            if (Solution.starfrom)
                            {
                                GetImageWindowControl().hwc_imageWindow.getHWindowControl().HalconWindow.SetLineStyle(1);
                                HXLDCont hXLDCont = new HXLDCont();
                                HOperatorSet.GetPart(GetImageWindowControl().hwc_imageWindow.getHWindowControl().HalconWindow, out HTuple r1, out HTuple c1, out HTuple r2, out HTuple c2);
                                // Cross size follows the visible height: with rows 0-899 shown it
                                // is 899/90 + 1, about 11 pixels.
                                hXLDCont.GenCrossContourXld(row1, col1, (r2 - r1) / 90.0 + 1, 0);
                                HXLD hXLD = new HXLD(hXLDCont);
                                Crosslist.Add(hXLD);
                                if (Runtool)
                                {
                                    if (showCross) UI_AShapeModel.Instance.hWindow_Final1.DispObj(hXLDCont, "blue");
                                    if (showIndex)
                                    {
                                        HalconTool.set_display_font(UI_AShapeModel.Instance.hWindow_Final1.getHWindowControl().HalconWindow, 10, "sans", "true", "false");
                                        // The index number is written 20 pixels below and to the
                                        // right of the cross.
                                        HalconTool.disp_message(UI_AShapeModel.Instance.hWindow_Final1.getHWindowControl().HalconWindow, i + 1, "image", row1 + 20, col1 + 20, "blue", "true");
                                    }

                                }
                                else
                                {
                                    if (Solution.starfrom)
                                    {
                                        if (showCross) GetImageWindowControl().hwc_imageWindow.DispObj(hXLDCont, "blue");

                                    }

                                    if (UI_AShapeModel.Instance.Visible) UI_AShapeModel.Instance.hWindow_Final1.DispObj(hXLDCont, "blue");
                                    if (showIndex)
                                    {
                                        DispMessage(GetImageWindowControl().hwc_imageWindow.getHWindowControl().HalconWindow, i + 1, 12, row1 + 20, col1 + 20, "blue", "true");
                                    }
                                    if (UI_AShapeModel.Instance.Visible)
                                    {
                                        HalconTool.set_display_font(UI_AShapeModel.Instance.hWindow_Final1.getHWindowControl().HalconWindow, 10, "sans", "true", "false");
                                        DispMessage(UI_AShapeModel.Instance.hWindow_Final1.getHWindowControl().HalconWindow, i + 1, 12, row1 + 20, col1 + 20, "blue", "true");
                                    }
                                }
                                    

                            }
                                
                        }
                    }

                    // With no match, L_result gets one all-zero point and the method returns false
                    // before any output parameter is written in this run.
                    if (L_result.Count == 0 )
                    {
                        XYU pointListResult = new XYU();
                        pointListResult.Point.X = 0;
                        pointListResult.Point.Y = 0;
                        pointListResult.U = 0;                      
                        L_result.Add(pointListResult);
                        return false;
                    }
                    // The scalar outputs come from the first entry after sorting, so the sort mode
                    // decides which match they describe.
                    AddOutPutParam("X坐标", DataType.Double.ToString(), L_ShaperesultsList[0].Row);
                    AddOutPutParam("Y坐标", DataType.Double.ToString(), L_ShaperesultsList[0].Col);
                    AddOutPutParam("角度Deg", DataType.Double.ToString(), L_ShaperesultsList[0].Angle);
                    AddOutPutParam("分数", DataType.Double.ToString(), L_ShaperesultsList[0].Score);
                    AddOutPutParam("个数", DataType.Int.ToString(), L_ShaperesultsList.Count);
                    // Arrays in the sorted order, one element per match, written out as the array
                    // outputs below.
                    double[] resultR = new double[L_ShaperesultsList.Count()];         
                    double[] resultC = new double[L_ShaperesultsList.Count()];         
                    double[] resultA= new double[L_ShaperesultsList.Count()];         
                    double[] resultScore= new double[L_ShaperesultsList.Count()];         
                    double[] resultScale= new double[L_ShaperesultsList.Count()];         

                    for (int i = 0; i < L_ShaperesultsList.Count; i++)
                    {
                        commonResult = new CommonResult();
                        resultR[i] = L_ShaperesultsList[i].Row;
                        resultC[i] = L_ShaperesultsList[i].Col;
                        resultA[i] = L_ShaperesultsList[i].Angle;
                        resultScore[i] = L_ShaperesultsList[i].Score;
                        resultScale[i] = L_ShaperesultsList[i].Scale;

                        commonResult.ProjectId = ModuleParam.ProjectID;
                        commonResult.Tooltype = ModuleParam.tooltype;
                        commonResult.Q_X = L_ShaperesultsList[i].Row;
                        commonResult.Q_Y = L_ShaperesultsList[i].Col;
                        commonResult.Q_Angle = L_ShaperesultsList[i].Angle;
                        commonResult.Q_Socre = L_ShaperesultsList[i].Score;
                        commonResult.Q_Scale = L_ShaperesultsList[i].Scale;
                        ResultsList.Add(commonResult);
                    }     
                    // Writes the list back under the module name, which matters when the key
                    // existed before with another list object.
                    job.ResultsDic[ModuleParam.ModuleName] = ResultsList;

                    AddOutPutParam("X数组", DataType.DoubleArr.ToString(), resultR);
                    AddOutPutParam("Y数组", DataType.DoubleArr.ToString(), resultC);
                    AddOutPutParam("Deg数组", DataType.DoubleArr.ToString(), resultA);
                    AddOutPutParam("分数数组", DataType.DoubleArr.ToString(), resultScore);
                    AddOutPutParam("比例数组", DataType.DoubleArr.ToString(), resultScale);
                    AddOutPutParam("点位置", DataType.Point.ToString(), L_result[0]);
                    // The whole L_result list is passed with the same Point data type as the
                    // single point above.
                    AddOutPutParam("点位置集合", DataType.Point.ToString(), L_result);
                    AddOutPutParam("模板特征数组", DataType.HXLDObject.ToString(), Targetlist);
                    AddOutPutParam("模板识别重心", DataType.HXLDObject.ToString(), Crosslist);
                    AddOutPutParam("模板识别区域", DataType.HObject.ToString(), Regionlist);
                    return true;

                }

            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
                return false;
            }
            // Reached only when ModuleParam.IsUse is false, so a disabled tool reports success
            // without searching.
            return true;
        }
      
        /// <summary>
        /// Lets the user draw a new brush on the model setup window: sender "button9" draws a
        /// rectangle, any other button a circle. A valid drawing replaces brush_region, never
        /// brush_region111. The drawn shape is then shown in yellow for one second over
        /// standardImage. Any exception is logged.
        /// </summary>
        internal void DrawPen(object sender)
        {
            try
            {//涂抹模板
                string k = ((Button)sender).Name;
                if (k.Equals("button9"))
                    k = "矩形笔刷";
                else
                    k = "圆形笔刷";
                double x1, y1, x2, y2, r; //接收创建笔刷区域的左上角和右下角的坐标以及半径
                HRegion hreg_temp = new HRegion(); //笔刷区域临时接收
                try
                {
                    UI_ModelSet.Instance.hWindow_Final1.DrawModel = true;
                    UI_ModelSet.Instance.hWindow_Final1.Focus();
                    HalconTool.set_display_font(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, 15, "sans", "true", "false");
                    HalconTool.disp_message(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, "在窗口画出" + k + ",点击右键结束", "window", 20, 20, "blue", "false");

                    UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow.SetColor("green");
                    switch (k)
                    {
                        case "矩形笔刷":
                            UI_ModelSet.Instance.hWindow_Final1.DrawModel = true;
                            UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow.DrawRectangle1(out x1, out y1, out x2, out y2);
                            hreg_temp.GenRectangle1(x1, y1, x2, y2);
                            // x1 is the top row, or the circle's centre row; a shape starting at
                            // row 0 counts as not drawn and the old brush is kept.
                            if (x1 != 0)
                            {
                                //销毁上次生成的笔刷区域，换作为本次更新后的笔刷
                                brush_region.Dispose();
                                brush_region = hreg_temp;
                            }
                            else
                            {
                                HalconTool.set_display_font(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, 20, "sans", "true", "false");
                                HalconTool.disp_message(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, "未画出有效区域", "window", 20, 20, "red", "false");
                            }
                            break;
                        case "圆形笔刷":
                            UI_ModelSet.Instance.hWindow_Final1.DrawModel = true;
                            UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow.DrawCircle(out x1, out y1, out r);
                            hreg_temp.GenCircle(x1, y1, r);
                            if (x1 != 0)
                            {
                                brush_region.Dispose();
                                brush_region = hreg_temp;
                            }
                            else
                            {
                                HalconTool.set_display_font(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, 20, "sans", "true", "false");
                                HalconTool.disp_message(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, "未画出有效区域", "window", 20, 20, "red", "false");
                            }
                            break;
                        default:
                            MessageBox.Show("错误指令");
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Rethrown so the finally block redraws the window first and the outer catch
                    // then logs the error.
                    throw ex;
                }
                finally
                {
                    //display the brush region
                    UI_ModelSet.Instance.hWindow_Final1.HobjectToHimage(standardImage);
                    HalconTool.set_display_font(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, 15, "sans", "true", "false");
                    HalconTool.disp_message(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, k + " 笔刷创建成果", "window", 20, 20, "blue", "false");
                    UI_ModelSet.Instance.hWindow_Final1.DispObj(hreg_temp, "yellow");
                    UI_ModelSet.Instance.hWindow_Final1.DrawModel = false;
                    // Blocks the thread for 1000 ms so the yellow shape stays visible before the
                    // window is redrawn.
                    System.Threading.Thread.Sleep(1000);
                    UI_ModelSet.Instance.hWindow_Final1.HobjectToHimage(standardImage);

                }
            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
            }
            
        }
        //在界面上 删减模板
        public void button_drawAndwipe_Click(object sender)
        {
            string str = ((RadioButton)sender).Name;
            UI_ModelSet.Instance.hWindow_Final1.DrawModel = true;
            UI_ModelSet.Instance.hWindow_Final1.Focus();
            HTuple button = null, mouse_row = null, mouse_column = null;
            HTuple eye_area, eye_row, eye_column;
            HRegion draw_region = new HRegion();
            HObject image = new HObject(imageCopy);
            try
            {
                if (!brush_region.IsInitialized())
                {
                    MessageBox.Show("请先设置笔刷");
                    return;
                }
                // The brush's area centre is the point that is moved onto the mouse, so the brush
                // stays centred on the cursor.
                HOperatorSet.AreaCenter(brush_region, out eye_area, out eye_row, out eye_column);
                UI_ModelSet.Instance.hWindow_Final1.HobjectToHimage(imageCopy);
                UI_ModelSet.Instance.hWindow_Final1.DispObj(final_region);
                switch (str)
                {
                    case "radioButton2":
                        {
                            HOperatorSet.SetColor(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, "blue");
                            break;
                        }
                    case "radioButton3":
                        {
                            HOperatorSet.SetColor(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, "red");
                            if (!final_region.IsInitialized())
                            {
                                MessageBox.Show("请先使用画出合适区域,在使用擦除功能");
                                return;
                            }
                            break;
                        }
                    default:
                        {
                            MessageBox.Show("设置错误");
                            return;
                        }
                }
                button = 0;
                // Exits only when GetMposition reports the right button; a failed read sets button
                // to 0 and keeps the loop going.
                while (button != 4)//按键不是右键时
                {
                    Application.DoEvents();
                    mouse_row = -1;
                    mouse_column = -1;
                    try
                    {
                        HOperatorSet.GetMposition(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, out mouse_row, out mouse_column, out button);
                    }
                    catch (HalconException)
                    {
                        button = 0;
                    }
                    // Flushing stays off while image, mask and brush are redrawn and is switched
                    // back on only in the inside-window branch, so the frame appears at once.
                    HOperatorSet.SetSystem("flush_graphic", "false");
                    HOperatorSet.DispObj(image, UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow);
                    if (final_region.IsInitialized())
                    {
                        // Fill colour with alpha 100 of 255, so the image stays visible under the
                        // mask.
                        UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow.SetRgba(100, 50, 80, (100));//颜色 R  G B 透明度
                        HOperatorSet.DispObj(final_region, UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow);
                    }
               
                    if (mouse_row >= 0 && mouse_column >= 0)
                    {
                        // Example: with the brush centred at (20,20) and the mouse at (150,300),
                        // the brush is shifted by (+130,+280) with no rotation.
                        homMat2D.VectorAngleToRigid(eye_row, eye_column, 0,mouse_row,mouse_column, 0);
                        draw_region.Dispose();
                        draw_region = brush_region.AffineTransRegion(homMat2D, "nearest_neighbor");//完成最近邻插值后初始化图像ROI
                        UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow.SetRgba(100, 50, 80, (100));//颜色 R  G B 透明度
                        HOperatorSet.DispObj(draw_region, UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow);//绘出ROI区域
                        HOperatorSet.SetSystem("flush_graphic", "true");
                        if (button == 1)
                        {
                            switch (str)
                            {
                                case "radioButton2":
                                    {
                                        if (final_region.IsInitialized())
                                        {
                                            // Union2 of the mask and the placed brush replaces
                                            // final_region, and the old region is disposed
                                            // afterwards.
                                            HRegion hRegion = final_region.Union2(draw_region);//合并2个区域
                                            final_region.Dispose();
                                            final_region = hRegion;
                                        }
                                        else
                                        {
                                            final_region = new HRegion(draw_region);
                                        }
                                        break;
                                    }
                                case "radioButton3":
                                    {
                                        HRegion hRegion = final_region.Difference(draw_region);
                                        final_region.Dispose();
                                        final_region = hRegion;
                                        break;
                                    }
                                default:
                                    {
                                        MessageBox.Show("设置错误");
                                        return;
                                    }
                            }
                        }
                    }
                    //不是移动到区域时
                    else
                    {
                        HalconTool.set_display_font(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, 20, "mono", "true", "false");
                        HalconTool.disp_message(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, "请将鼠标移动到窗口内部", "window", 20, 20, "red", "false");
                    }

                }
            }
            catch (HalconException ex)
            {
                throw ex;
            }
            finally
            {
                UI_ModelSet.Instance.hWindow_Final1.HobjectToHimage(imageCopy);//拆分结果的完整显示
                UI_ModelSet.Instance.hWindow_Final1.DispObj(final_region,"blue");
                UI_ModelSet.Instance.hWindow_Final1.DrawModel = false;

            }
            
        }
        //在界面上 删减模板
        internal void Work(object sender)
        {
            try
            {
                string str = ((RadioButton)sender).Name;
                UI_ModelSet.Instance.hWindow_Final1.DrawModel = true;
                UI_ModelSet.Instance.hWindow_Final1.Focus();
                int button, mouse_row, mouse_column;
                HTuple eye_row, eye_column;
                HHomMat2D homMat2D = new HHomMat2D();
                HRegion draw_region = new HRegion();
                // The loop draws from a separate HImage built from imageCopy, so imageCopy can be
                // shown again in the finally block.
                HImage image = new HImage(imageCopy);
                try
                {
                    if (!brush_region.IsInitialized())
                    {
                        MessageBox.Show("请先设置笔刷");
                        return;
                    }
                    // The brush's area centre is the anchor moved onto the mouse position, as in
                    // the other painting loops.
                    brush_region.AreaCenter(out eye_row, out eye_column);
                    UI_ModelSet.Instance.hWindow_Final1.HobjectToHimage(imageCopy);
                    UI_ModelSet.Instance.hWindow_Final1.DispObj(final_region);
                    UI_ModelSet.Instance.hWindow_Final1.DispObj(contour);
                    System.Windows.Forms.Application.DoEvents();
                    switch (str)
                    {
                        case "radioButton2":
                            {
                                UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow.SetColor("blue");
                                break;
                            }
                        case "radioButton3":
                            {
                                UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow.SetColor("red");
                                if (!final_region.IsInitialized())
                                {
                                    MessageBox.Show("请先使用画出合适区域,再使用擦除功能");
                                    return;
                                }
                                break;
                            }
                        default:
                            {
                                MessageBox.Show("设置错误");
                                return;
                            }
                    }
                    button = 0;
                    while (drawMode)
                    {

                        Application.DoEvents();
                        //移动区域时的行列值
                        mouse_row = -1;
                        mouse_column = -1;
                        try
                        {
                            // A failed mouse read, such as with the cursor outside the window,
                            // only redraws mask and contour.
                            UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow.GetMposition(out mouse_row, out mouse_column, out button);
                        }
                        catch (HalconException)
                        {
                            try
                            {
                                UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow.SetColor("yellow");
                                UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow.DispObj(final_region);
                                UI_ModelSet.Instance.hWindow_Final1.DispObj(contour, "green");

                            }catch{ }
                        }
                        HOperatorSet.SetSystem("flush_graphic", "false");
                        HOperatorSet.DispObj(image, UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow);
                        if (final_region.IsInitialized())
                        {
                            try
                            {
                                UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow.SetColor("yellow");
                                UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow.DispObj(final_region);
                                UI_ModelSet.Instance.hWindow_Final1.DispObj(contour, "green");

                            }
                            catch { }

                        }
                        if (mouse_row >= 0 && mouse_column >= 0)
                        {
                            // Moves the brush centre onto the mouse with angle 0, so the brush is
                            // only shifted, never turned.
                            homMat2D.VectorAngleToRigid(eye_row, eye_column, 0, mouse_row, mouse_column, 0);
                            // The brush placed at the previous position is released first.
                            draw_region.Dispose();
                            draw_region = brush_region.AffineTransRegion(homMat2D, "nearest_neighbor");//完成最近邻插值后初始化图像ROI
                            UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow.SetColor("yellow");
                            UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow.SetLineStyle(new HTuple());
                            UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow.DispObj(draw_region);//绘出ROI区域
                            HOperatorSet.SetSystem("flush_graphic", "true");
                            HalconTool.set_display_font(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, 15, "sans", "true", "false");
                            HalconTool.disp_message(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, "按下鼠标左键开始涂抹", "window", 20, 20, "blue", "false");
                            if (button == 1)//鼠标左键按下了
                            {
                                switch (str)
                                {
                                    case "radioButton2":
                                        {
                                            // The first stroke copies the brush into final_region
                                            // when it is not initialized; later strokes are united
                                            // with it.
                                            if (final_region.IsInitialized())
                                            {
                                                //使用区域则进行合并
                                                HRegion hRegion = final_region.Union2(draw_region);//合并2个区域
                                                final_region.Dispose();
                                                final_region = hRegion;
                                            }
                                            else
                                            {
                                                final_region = new HRegion(draw_region);
                                            }
                                            break;
                                        }
                                    case "radioButton3":
                                        {
                                            // Erasing subtracts the placed brush from the mask;
                                            // CreateModel only uses the change the next time it
                                            // runs.
                                            HRegion hRegion = final_region.Difference(draw_region);
                                            final_region.Dispose();
                                            final_region = hRegion;
                                            break;
                                        }
                                    default:
                                        {
                                            MessageBox.Show("设置错误");
                                            return;
                                        }
                                }
                            }

                        }
                        else
                        {
                            //display mouse message in the window graphics context
                            HalconTool.set_display_font(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, 15, "sans", "true", "false");
                            HalconTool.disp_message(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, "请将鼠标移动到窗口内部", "window", 20, 20, "blue", "false");
                        }
                    }
                }
                catch (HalconException ex)
                {
                    throw ex;
                }
                finally
                {
                    UI_ModelSet.Instance.hWindow_Final1.HobjectToHimage(imageCopy);//拆分结果的完整显示
                    UI_ModelSet.Instance.hWindow_Final1.DispObj(final_region,"blue");
                    UI_ModelSet.Instance.hWindow_Final1.DrawModel = false;
                }
            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
            }
           
        }
        /// <summary>
        /// Paints final_region111 over the full standardImage with brush_region111 while drawMode
        /// is true: "radioButton4" adds and "radioButton3" erases. The mask is in image coordinates
        /// and takes effect only when CreateModel runs again, as the "涂抹结束后请重新学习" hint says.
        /// HalconExceptions are rethrown and logged by the outer catch.
        /// </summary>
        internal void WorkCreateModel(object sender)//创建出来的模板的修改
        {
            try
            {
                string str = ((RadioButton)sender).Name;
                UI_ModelSet.Instance.hWindow_Final1.DrawModel = true;
                UI_ModelSet.Instance.hWindow_Final1.Focus();
                int button, mouse_row, mouse_column;
                HTuple eye_row, eye_column;
                HHomMat2D homMat2D = new HHomMat2D();
                HRegion draw_region = new HRegion();
                // Works on a separate HImage built from standardImage, so the strokes are in
                // full-image coordinates, unlike Work's strokes on the crop.
                HImage image = new HImage(standardImage);
                try
                {
                    if (!brush_region111.IsInitialized())
                    {
                        MessageBox.Show("请先设置笔刷");
                        return;
                    }
                    brush_region111.AreaCenter(out eye_row, out eye_column);
                    System.Windows.Forms.Application.DoEvents();
                    switch (str)
                    {
                        case "radioButton4":
                            {
                                UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow.SetColor("blue");
                                break;
                            }
                        case "radioButton3":
                            {
                                UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow.SetColor("red");
                                if (!final_region111.IsInitialized())
                                {
                                    MessageBox.Show("请先使用画出合适区域,在使用擦除功能");
                                    return;
                                }
                                break;
                            }
                        default:
                            {
                                MessageBox.Show("设置错误");
                                return;
                            }
                    }
                    button = 0;
                    while (drawMode)
                    {
                        
                        Application.DoEvents();
                        //移动区域时的行列值
                        mouse_row = -1;
                        mouse_column = -1;
                        try
                        {
                            UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow.GetMposition(out mouse_row, out mouse_column, out button);
                        }
                        catch (HalconException)
                        {
                            try
                            {
                                // A failed mouse read resets button to 0, so no stroke is added
                                // while the position is unknown.
                                button = 0;
                                UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow.SetColor("yellow");
                                final_region111.DispObj(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow);
                                HalconTool.disp_message(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, "涂抹结束后请重新学习", "window", 20, 20, "blue", "false");

                            }
                            catch{ }
                        }
                        HOperatorSet.SetSystem("flush_graphic", "false");
                        HOperatorSet.DispObj(image, UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow);

                        if (final_region111.IsInitialized())
                        {
                            try
                            {
                                HOperatorSet.SetColor(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, "yellow");
                                HOperatorSet.DispObj(final_region111, UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow);
                            }
                            catch { }
                        }
           
                        if (mouse_row >= 0 && mouse_column >= 0)
                        {
                            // Example: the constructor's brush centred at (20,20) with the mouse
                            // at (500,700) is shifted by (+480,+680).
                            homMat2D.VectorAngleToRigid(eye_row, eye_column, 0, mouse_row, mouse_column, 0);
                            draw_region.Dispose();
                            draw_region = brush_region111.AffineTransRegion(homMat2D, "nearest_neighbor");//完成最近邻插值后初始化图像ROI
                            HOperatorSet.SetColor(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, "yellow");
                            HOperatorSet.SetLineStyle(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, new HTuple());
                            HOperatorSet.DispObj(draw_region, UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow);//绘出ROI区域
                            HOperatorSet.SetSystem("flush_graphic", "true");
                            HalconTool.set_display_font(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, 15, "sans", "true", "false");
                            HalconTool.disp_message(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, "按下鼠标左键开始涂抹", "window", 20, 20, "blue", "false");
                            if (button == 1)//鼠标左键按下了
                            {
                                switch (str)
                                {
                                    case "radioButton4":
                                        {
                                            // The first stroke copies the brush into
                                            // final_region111 when it is not initialized; later
                                            // strokes are united with it.
                                            if (final_region111.IsInitialized())
                                            {
                                                //使用区域则进行合并
                                                HRegion hRegion = final_region111.Union2(draw_region);//合并2个区域
                                                final_region111.Dispose();
                                                final_region111 = hRegion;
                                            }
                                            else
                                            {
                                                final_region111 = new HRegion(draw_region);
                                            }
                                            break;
                                        }
                                    case "radioButton3":
                                        {
                                            HRegion hRegion = final_region111.Difference(draw_region);
                                            final_region111.Dispose();
                                            final_region111 = hRegion;
                                            break;
                                        }
                                    default:
                                        {
                                            MessageBox.Show("设置错误");
                                            return;
                                        }
                                }
                            }

                        }
                        else
                        {
                            //display mouse message in the window graphics context
                            HalconTool.set_display_font(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, 15, "sans", "true", "false");
                            HalconTool.disp_message(UI_ModelSet.Instance.hWindow_Final1.getHWindowControl().HalconWindow, "请将鼠标移动到窗口内部", "window", 20, 20, "blue", "false");
                        }
                    }
                }
                catch (HalconException ex)
                {
                    throw ex;
                }
                finally
                {
                    // Only the mask is drawn over the last frame, in blue; the image is not
                    // redrawn here, unlike in Work.
                    UI_ModelSet.Instance.hWindow_Final1.DispObj(final_region111,"blue");
                    UI_ModelSet.Instance.hWindow_Final1.DrawModel = false;
                }
            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
            }
            
        }
        /// <summary>
        /// After loading, L_result is replaced by a new empty list, so results that were stored
        /// with the tool are not carried over.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            L_result = new List<XYU>();
        }
    }
}
