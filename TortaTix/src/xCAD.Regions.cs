/*
 * Connects to a running AutoCAD over COM, lets the user pick profile regions on screen, saves the
 * selection as a block file and a WMF picture, and computes a section value into valIx along with
 * the section area. Both public entry points call ConnectCAD first; it clears the shared result
 * fields and sets acApp, and a false return ends the call. RegionTxt handles one region.
 * RegionTxt2 handles three stacked regions: it sorts them top to bottom, adds temporary centre
 * lines and dimensions for the export, then combines the parts' inertia values. Both work through
 * a selection set named "SelectREG" and delete it before the closing message, except in the
 * last-resort handlers.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;

using System.Data.SQLite;
using Microsoft.VisualBasic;

namespace TortaTix
{
    public partial class xCAD
    {
        /// <summary>
        /// Returns true only after acApp holds a live AutoCAD object. It tries the plain progID,
        /// then the versioned IDs progID.15 through progID.29, then the plain ID once more. Only
        /// that last attempt can reach the error branch, because each attempt inside the loop
        /// swallows its own failure.
        /// </summary>
        private bool ConnectCAD(IntPtr hWnd)
        {
            // Results are zeroed first, so a failed or cancelled pick leaves zeros rather than the
            // previous section's values.
            valIx = 0;
            valIy = 0;

            valWx1 = 0;
            valWx2 = 0;
            valWy1 = 0;
            valWy2 = 0;

            valSx = 0;
            valSy = 0;

            area = 0; perimeter = 0;
            // A handle from an earlier call may point to an AutoCAD that has since closed.
            acApp = null;

            try
            {
                acApp = Marshal.GetActiveObject(progID);
            }
            catch
            {
                try
                {
                    // The first versioned ID that answers wins, and break stops the search there.
                    for (int i = 15; i < 30; i++)
                    {
                        try
                        {
                            //12对应cad2004的版本号。以此类推，其他版本cad可以搜索“AutoCAD的progID”
                            acApp = Marshal.GetActiveObject(progID + "." + i);
                            break;
                        }
                        catch { }
                    }

                    if (acApp == null)
                    {
                        //以后期绑定的方式打开Cad图形，隔省去了查找Cad的麻烦。
                        acApp = Marshal.GetActiveObject(progID);
                    }

                }
                catch
                {
                    // The caller's window is brought back to the front so the message is seen
                    // above other windows.
                    SetForegroundWindow(hWnd);
                    System.Windows.MessageBox.Show("请先启动AutoCAD！");
                  
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Expects exactly three regions, a top part, a middle part and a bottom part, stacked
        /// along Y; any other count only shows a message. WindowState 3 maximises AutoCAD for the
        /// pick, and 2 minimises it again on every exit.
        /// </summary>
        public void RegionTxt2(IntPtr hWnd, string pathstr)
        {
            if (!ConnectCAD(hWnd))
                return;

            if (acApp != null)
            {
                acApp.Visible = true;
                acApp.WindowState = 3;

                Interaction.AppActivate(acApp.Caption);
                AcadDoc = acApp.ActiveDocument;


                try
                {

                    // DXF group code 0 filters by entity type, and "*" matches any type, so the
                    // on-screen pick accepts every kind of entity.
                    short[] gpCode = new short[1];
                    object[] dataValue = new object[1];

                    gpCode[0] = 0;
                    dataValue[0] = "*";

                    //将信息存储在选择集中，以方便我们对信息进行操作
                    dynamic Aset = AcadDoc.SelectionSets.Add("SelectREG");

                    //添加一组过滤规则，通过再选取的是面域还是getpoint                   
                    Aset.SelectOnScreen(gpCode, dataValue);


                    if (Aset.Count == 3)
                    {

                        dynamic[] regions = new dynamic[3];
                        double[] centroidY = new double[3];
                        for (int i = 0; i < 3; ++i)
                        {
                            regions[i] = Aset.Item(i);
                            // Centroid returns a coordinate array, and element 1 is its Y value,
                            // which the sort below uses.
                            centroidY[i] = ((double[])regions[i].Centroid)[1];
                        }

                        // Two bubble passes sort the regions by centroid Y, highest first, and
                        // move each region with its Y value. Example: Y values 10, 50, 30 become
                        // 50, 30, 10, so regions[0] is the top part and regions[2] the bottom
                        // part.
                        for (int i = 0; i < 2; ++i)
                        {
                            for (int j = 0; j < 2 - i; ++j)
                            {
                                if (centroidY[j] < centroidY[j + 1])
                                {
                                    double swapper = centroidY[j];
                                    centroidY[j] = centroidY[j + 1];
                                    centroidY[j + 1] = swapper;
                                    object tmpInfo = regions[j];
                                    regions[j] = regions[j + 1];
                                    regions[j + 1] = tmpInfo;
                                }
                            }
                        }

                        // Areas are divided by 100 here and multiplied by 100 again for the
                        // reported area further down.
                        double a1 = regions[0].Area / 100.0;

                        //下宽
                        double a3 = regions[2].Area / 100.0;

                        double a2 = regions[1].Area / 100.0;

                        double elasticModulus = 70000;

                        // The calculations work on copies, so the user's regions stay untouched.
                        // The union below merges midCopy and lowCopy into allRegion, which then
                        // spans the whole section.
                        dynamic insRegion = regions[0].Copy();
                        dynamic outRegion = regions[2].Copy();
                        dynamic allRegion = regions[0].Copy();
                        dynamic midCopy = regions[1].Copy();
                        dynamic lowCopy = regions[2].Copy();

                        //0 为并集
                        allRegion.Boolean(0, midCopy);
                        allRegion.Boolean(0, lowCopy);

                        // The centroid of the whole section places the centre lines and sets the
                        // reference for the lever arms below.
                        double[] cenPt = (double[])allRegion.Centroid;

                        object minPt, maxPt;
                        allRegion.GetBoundingBox(out minPt, out maxPt);
                        double[] inCorner = (double[])minPt;
                        double[] outCorner = (double[])maxPt;

                        // The zoom window is the bounding box widened by 10 units on the left, 3
                        // at the bottom and 15 at the top, so the lines and dimensions drawn
                        // outside the box stay in view.
                        double[] ptLower = new double[3] { inCorner[0] - 10, inCorner[1] - 3, 0 };
                        double[] ptHigher = new double[3] { outCorner[0], outCorner[1] + 15, 0 };

                        // The horizontal centre line runs through the combined centroid and
                        // reaches 15 units past each side of the box.
                        var hStart = new double[3] { inCorner[0] - 15, cenPt[1], 0 };
                        var hEnd = new double[3] { outCorner[0] + 15, cenPt[1], 0 };
                        var lineH = AcadDoc.ModelSpace.AddLine(hStart, hEnd);

                        var vStart = new double[3] { cenPt[0], outCorner[1] + 10, 0 };
                        var vEnd = new double[3] { cenPt[0], inCorner[1] - 10, 0 };
                        var lineV = AcadDoc.ModelSpace.AddLine(vStart, vEnd);

                        // dim1 and dim2 split the top edge at the centroid's X, and both share the
                        // text point topText.
                        var topLeft = new double[3] { inCorner[0], outCorner[1], 0 };
                        var topCen = new double[3] { cenPt[0], outCorner[1], 0 };
                        var topText = new double[3] { 0, outCorner[1] + 2, 0 };

                        var dim1 = AcadDoc.ModelSpace.AddDimAligned(topLeft, topCen, topText);

                        var dim2 = AcadDoc.ModelSpace.AddDimAligned(topCen, outCorner, topText);

                        // dim3 and dim4 split the left edge at the centroid's Y, from the top
                        // corner down to the bottom corner.
                        var leftText = new double[3] { inCorner[0] - 6, cenPt[1], 0 };
                        var leftCen = new double[3] { inCorner[0], cenPt[1], 0 };

                        var dim3 = AcadDoc.ModelSpace.AddDimAligned(topLeft, leftCen, leftText);

                        var dim4 = AcadDoc.ModelSpace.AddDimAligned(leftCen, inCorner, leftText);

                        // The temporary lines and dimensions join the selection, so the block and
                        // the WMF include them. They are deleted right after the export, and the
                        // region copies too when the export fails.
                        stdole.IDispatch[] tempEntities = new stdole.IDispatch[] { lineH, lineV, dim1, dim2, dim3, dim4 };
                        Aset.AddItems(tempEntities);

                        try
                        {
                            // The zoom comes before Wblock and Export, so the WMF shows the framed
                            // view.
                            Aset.Application.ZoomWindow(ptLower, ptHigher);
                            AcadDoc.Wblock(pathstr, Aset);
                            AcadDoc.Export(wmfPath, "wmf", Aset);
                        }
                        catch
                        {
                            // The copies are removed before rethrowing, and the outer catch then
                            // shows the regions message.
                            insRegion.Delete();
                            outRegion.Delete();
                            allRegion.Delete();
                            throw;
                        }
                        finally
                        {
                            lineH.Delete();
                            lineV.Delete();
                            dim1.Delete();
                            dim2.Delete();
                            dim3.Delete();
                            dim4.Delete();

                            // ZoomPrevious undoes the ZoomWindow above; being in finally, it runs
                            // on success and on failure.
                            Aset.Application.ZoomPrevious();
                        }

                        // Lever arms from the combined centroid to each outer part's centroid,
                        // scaled by 1/10. Example: part centroid Y 60 and combined centroid Y 30
                        // give topArm = 3.
                        double topArm = (centroidY[0] - cenPt[1]) / 10.0;
                        double bottomArm = (cenPt[1] - centroidY[2]) / 10.0;
                        // armSpan is the distance between the centroids of the top and bottom
                        // parts, on the same 1/10 scale.
                        double armSpan = (topArm + bottomArm);

                        double insInertia = cadI(insRegion, 0) / 10000.0;
                        double outInertia = cadI(outRegion, 0) / 10000.0;
                        // Parallel-axis sum: the outer parts' own inertia values plus each area
                        // times its squared lever arm. The middle part adds nothing here.
                        double rigidInertia = insInertia + outInertia + a1 * Math.Pow(topArm, 2.0) + a3 * Math.Pow(bottomArm, 2.0);
                        // leverShare is the fraction of rigidInertia that comes from the lever-arm
                        // terms, between 0 and 1 for positive areas and inertia values.
                        double leverShare = (a1 * Math.Pow(topArm, 2.0) + a3 * Math.Pow(bottomArm, 2.0)) / rigidInertia;
                        // c and L come from outside this code. This term also divides by
                        // leverShare and by 1 − leverShare.
                        double slenderTerm = c * Math.Pow(armSpan, 2.0) * Math.Pow(L / 10.0, 2.0) / elasticModulus / rigidInertia / leverShare / (1.0 - leverShare);
                        // A non-negative slenderTerm maps into the range 0 to just under 1.
                        // Example: slenderTerm = 3.14² gives 0.5.
                        double reduceFactor = slenderTerm / (Math.Pow(3.14, 2.0) + slenderTerm);

                        //实际面域面积，上下两部分加中间部分
                        area = Math.Round((a1 + a3 + a2) * 100.0, 3);

                        // Blends between the two limits. reduceFactor 0 gives rigidInertia*(1 −
                        // leverShare), the parts' own inertia only. reduceFactor 1 gives the full
                        // rigidInertia.
                        double ssw = rigidInertia * (1.0 - leverShare) / (1.0 - leverShare * reduceFactor);

                        cadWS(allRegion, ssw);
                        valIx = Math.Round(ssw, 3);

                        // Removing the set by name releases "SelectREG", because the next pick
                        // adds a set under that same name.
                        AcadDoc.SelectionSets.Item("SelectREG").Delete();
                        acApp.WindowState = 2;

                        SetForegroundWindow(hWnd);
                        System.Windows.MessageBox.Show("获取成功！");

                    }
                    else
                    {
                        AcadDoc.SelectionSets.Item("SelectREG").Delete();
                        acApp.WindowState = 2;

                        SetForegroundWindow(hWnd);
                        System.Windows.MessageBox.Show("选取面域不等于3，请将隔热条及两侧型材做成3个独立面域再一次性选取！");
                    }

                }
                catch
                {
                    // The inner try covers the case where the set itself cannot be found. The
                    // fallback then only minimises AutoCAD and reports a general fault.
                    try 
                    {
                        
                        AcadDoc.SelectionSets.Item("SelectREG").Delete();
                        acApp.WindowState = 2;
                        
                        SetForegroundWindow(hWnd);
                        System.Windows.MessageBox.Show("请将隔热条及两侧型材做成3个独立面域再一次性选取！");

                    }
                    catch 
                    {
                        acApp.WindowState = 2;
                        SetForegroundWindow(hWnd);
                        System.Windows.MessageBox.Show("程序异常，AutoCAD中是否有未结束的命令行或会话窗口！");
                    }
                    
                }

            }
        }

        /// <summary>
        /// Single-region path: exactly one picked entity is exported and measured, and the
        /// temporary lines, dimensions and zoom of RegionTxt2 are not used.
        /// </summary>
        public void RegionTxt(IntPtr hWnd, string pathstr)
        {
            if (!ConnectCAD(hWnd))
                return;

            acApp.Visible = true;
            acApp.WindowState = 3;
            Interaction.AppActivate(acApp.Caption);
            AcadDoc = acApp.ActiveDocument;

            try
            {
                short[] gpCode = new short[1] { 0 };
                object[] dataValue = new object[1] { "*" };
                dynamic Aset = AcadDoc.SelectionSets.Add("SelectREG");
                Aset.SelectOnScreen(gpCode, dataValue);
                // The plain section is drawn as exactly one region.
                if (Aset.Count == 1)
                {
                    dynamic reg = Aset.Item(0);
                    AcadDoc.Wblock(pathstr, Aset);
                    // The export comes before the calculation, so a failure here skips the results
                    // and reaches the catch with the set still in place.
                    AcadDoc.Export(wmfPath, "wmf", Aset);
                    // cadI and cadWS each get their own copy of the region. Unlike RegionTxt2, no
                    // lever-arm terms are added here.
                    double ssw = cadI(reg.Copy(), 0) / 10000.0;
                    cadWS(reg.Copy(), ssw);
                    valIx = Math.Round(ssw, 3);
                    // This area is not divided by 100, so it matches the summed area that
                    // RegionTxt2 reports.
                    area = Math.Round(reg.Area, 3);
                    CloseCAD(hWnd, "获取成功！");
                }
                else
                {
                    CloseCAD(hWnd, "选取面域不等于1，请将截面做成1个面域再选取！");
                }
            }
            catch
            {
                try
                {
                    CloseCAD(hWnd, "请将截面做成1个面域再选取！");
                }
                catch
                {
                    acApp.WindowState = 2;
                    SetForegroundWindow(hWnd);
                    System.Windows.MessageBox.Show("程序异常，AutoCAD中是否有未结束的命令行或会话窗口！");
                }
            }
        }

        // Deletes the named set, so the next Add("SelectREG") succeeds, and hands the screen back
        // to the window with the message.
        private void CloseCAD(IntPtr hWnd, string message)
        {
            AcadDoc.SelectionSets.Item("SelectREG").Delete();
            acApp.WindowState = 2;
            SetForegroundWindow(hWnd);
            System.Windows.MessageBox.Show(message);
        }
    }
}
