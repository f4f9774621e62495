/*
 * Reads section properties of planar regions picked in a running AutoCAD instance and stores them
 * in the class's result fields. ConnectCAD clears those fields and attaches to AutoCAD, and each
 * public entry point calls it first. RegionTxt handles one region. RegionTxt2 handles a
 * three-region composite: it sorts the regions by height, exports an annotated WMF picture and
 * combines the two outer regions' inertias into an effective Ix. Both build a selection set named
 * "SelectREG", which must be deleted on every exit, or the next Add with that name fails.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;


namespace wcad
{
    public partial class webcad
    {

        /// <summary>
        /// Returns false only when no AutoCAD instance can be attached. A previously held acApp is
        /// kept if every lookup fails.
        /// </summary>
        private bool ConnectCAD()
        {
            // Results are reset before connecting, so a failed or cancelled pick never leaves the
            // values from an earlier section behind.
            valIx = 0;
            valIy = 0;
            valWx1 = 0;
            valWx2 = 0;
            valWy1 = 0;
            valWy2 = 0;
            valSx = 0;
            valSy = 0;
            area = 0;
            perimeter = 0;

            int i;
            try
            {
                // The plain ProgID is tried first. Only if it throws are the numbered forms
                // progID.15 through progID.29 tried in order, and the loop stops at the first one
                // that attaches.
                acApp = Marshal.GetActiveObject(progID);
            }
            catch
            {
                for (i = 15; i < 30; i++)
                {
                    try
                    {
                        acApp = Marshal.GetActiveObject(progID + "." + i);
                        break;
                    }
                    catch
                    {
                    }
                }

                // A last retry of the plain ProgID is made when no numbered form attached. If that
                // fails too, the user gets a message asking them to start AutoCAD, and false is
                // returned.
                if (acApp == null)
                {
                    try
                    {
                        acApp = Marshal.GetActiveObject(progID);
                    }
                    catch
                    {
                        IEtop();
                        MessageBox.Show("请先启动AutoCAD！");
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Computes an effective moment of inertia for a section made of three regions, using the
        /// member length L and the factor c. The exported picture shows the combined centroid and
        /// its offsets from the bounding box.
        /// </summary>
        public void RegionTxt2(double L, double c)
        {
            if (!ConnectCAD())
                return;

            int i = 0;

            // ConnectCAD has just returned true, so this check only matters if acApp is still null
            // after a successful return. WindowState 3 maximises AutoCAD so the user can pick on
            // screen.
            if (!Equals(acApp, null))
            {
                acApp.Visible = true;
                acApp.WindowState = 3;
                Interaction.AppActivate(acApp.Caption);
                AcadDoc = acApp.ActiveDocument;

                try
                {
                    // A DXF filter with group code 0 (entity type) and the value "*" accepts any
                    // entity type. Only the count of picked objects is validated afterwards.
                    short[] GroupCode = new short[1];
                    object[] DataValue = new object[1];
                    GroupCode[0] = 0;
                    DataValue[0] = "*";
                    // Add throws if a set with this name already exists. That exception lands in
                    // the catch below, which deletes the set so the next attempt can succeed.
                    dynamic SelectionSet = AcadDoc.SelectionSets.Add("SelectREG");
                    SelectionSet.SelectOnScreen(GroupCode, DataValue);
                    // The help message in the else branch expects an insulating strip with one
                    // profile on each side, as three separate regions.
                    if (SelectionSet.Count == 3)
                    {

                        {
                            dynamic[] regions;
                            double[] centroidY;
                            regions = new dynamic[3];
                            centroidY = new double[3];
                            // SelectionSet.Item is zero-based.
                            for (i = 0; i < 3; i++)
                            {
                                regions[i] = SelectionSet.Item(i);
                                centroidY[i] = ((double[])regions[i].Centroid)[1];
                            }
                            {
                                // Two bubble-sort passes order the three regions by centroid Y,
                                // highest first, so regions[0] is the top profile, [1] the strip
                                // and [2] the bottom profile. For Y values of 5, 30 and -10, the
                                // first pass gives 30, 5, -10, and the second pass changes
                                // nothing.
                                for (i = 0; i < 2; i++)
                                {
                                    for (int j = 0; j < 2 - i; j++)
                                    {
                                        if (centroidY[j] < centroidY[j + 1])
                                        {
                                            double disTemp = centroidY[j];
                                            centroidY[j] = centroidY[j + 1];
                                            centroidY[j + 1] = disTemp;
                                            dynamic swapTemp = regions[j];
                                            regions[j] = regions[j + 1];
                                            regions[j + 1] = swapTemp;
                                        }
                                    }
                                }
                            }

                            // Areas are divided by 100 here and multiplied back by 100 when the
                            // total is stored. The middle region adds to the total area and the
                            // union, but not to PP.
                            double A1 = regions[0].Area / 100;
                            double A2 = regions[2].Area / 100;
                            double A3 = regions[1].Area / 100;
                            double elasticModulus = 70000;

                            // The code works on copies, so the union below merges duplicates
                            // rather than the user's three regions.
                            dynamic regTop = regions[0].Copy();
                            dynamic regBottom = regions[2].Copy();
                            dynamic regAll = regions[0].Copy();
                            dynamic regMid = regions[1].Copy();
                            dynamic regLow = regions[2].Copy();
                            // Boolean type 0 is a union, so regAll becomes one region. Its
                            // centroid is the neutral axis used for the arms below.
                            regAll.Boolean(0, regMid);
                            regAll.Boolean(0, regLow);
                            double[] cen = (double[])regAll.Centroid;

                            object minObj;
                            object maxObj;
                            regAll.GetBoundingBox(out minObj, out maxObj);
                            double[] minPt = (double[])minObj;
                            double[] maxPt = (double[])maxObj;

                            // B0 and B1 are the zoom window. They are the bounding box widened by
                            // 10 on the left, 3 below and 15 above, so the helper lines and
                            // dimension text fit in view.
                            double[] B0 = new double[3];
                            B0[0] = minPt[0] - 10;
                            B0[1] = minPt[1] - 3;
                            B0[2] = 0;
                            double[] B1 = new double[3];
                            B1[0] = maxPt[0];
                            B1[1] = maxPt[1] + 15;
                            B1[2] = 0;

                            // A horizontal line through the combined centroid, reaching 15 past
                            // the box on each side.
                            double[] hStart = new double[3];
                            double[] hEnd = new double[3];
                            hStart[0] = minPt[0] - 15;
                            hStart[1] = cen[1];
                            hStart[2] = 0;
                            hEnd[0] = maxPt[0] + 15;
                            hEnd[1] = cen[1];
                            hEnd[2] = 0;
                            dynamic lineH = AcadDoc.ModelSpace.AddLine(hStart, hEnd);

                            // A vertical line through the centroid X, reaching 10 above and below
                            // the box.
                            double[] vStart = new double[3];
                            double[] vEnd = new double[3];
                            vStart[0] = cen[0];
                            vStart[1] = maxPt[1] + 10;
                            vStart[2] = 0;
                            vEnd[0] = cen[0];
                            vEnd[1] = minPt[1] - 10;
                            vEnd[2] = 0;
                            dynamic lineV = AcadDoc.ModelSpace.AddLine(vStart, vEnd);

                            // The color object's ProgID needs AutoCAD's major version. The major
                            // version is the part of acApp.Version before the first dot.
                            string[] version = acApp.Version.Split('.');
                            dynamic color = acApp.Application.GetInterfaceObject("AutoCAD.AcCmColor." + version[0]);
                            color.SetRGB(255, 0, 0);

                            // dim1 runs from the box's left edge to the centroid X, and dim2 from
                            // there to the right edge, both along the top. Together they locate
                            // the centroid horizontally. Unset coordinates stay 0.
                            double[] topLeft = new double[3];
                            topLeft[0] = minPt[0];
                            topLeft[1] = maxPt[1];
                            double[] topCen = new double[3];
                            topCen[0] = cen[0];
                            topCen[1] = maxPt[1];
                            double[] topText = new double[3];
                            topText[1] = maxPt[1] + 2;
                            dynamic dim1 = AcadDoc.ModelSpace.AddDimAligned(topLeft, topCen, topText);
                            dynamic dim2 = AcadDoc.ModelSpace.AddDimAligned(topCen, maxPt, topText);

                            // dim3 and dim4 split the left edge at the centroid height, from the
                            // top down to the axis and from the axis down to minPt.
                            double[] leftText = new double[3];
                            leftText[0] = minPt[0] - 6;
                            leftText[1] = cen[1];
                            double[] leftCen = new double[3];
                            leftCen[0] = minPt[0];
                            leftCen[1] = cen[1];
                            dynamic dim3 = AcadDoc.ModelSpace.AddDimAligned(topLeft, leftCen, leftText);
                            dynamic dim4 = AcadDoc.ModelSpace.AddDimAligned(leftCen, minPt, leftText);

                            dim1.TrueColor = color;
                            dim2.TrueColor = color;
                            dim3.TrueColor = color;
                            dim4.TrueColor = color;

                            {
                                // The helper lines and dimensions are added to the selection set,
                                // so the WMF export includes them along with the three regions.
                                stdole.IDispatch[] setreg = new stdole.IDispatch[6];
                                setreg[0] = lineH;
                                setreg[1] = lineV;
                                setreg[2] = dim1;
                                setreg[3] = dim2;
                                setreg[4] = dim3;
                                setreg[5] = dim4;
                                SelectionSet.AddItems(setreg);
                            }

                            // The view is framed to B0 and B1 before the export. ZoomPrevious
                            // afterwards restores the user's view once the helpers are deleted.
                            SelectionSet.Application.ZoomWindow(B0, B1);

                            AcadDoc.Export(wmfPath, "wmf", SelectionSet);
                            lineH.Delete();
                            lineV.Delete();
                            dim1.Delete();
                            dim2.Delete();
                            dim3.Delete();
                            dim4.Delete();
                            SelectionSet.Application.ZoomPrevious();

                            // Lever arms from each outer profile's centroid to the neutral axis.
                            // With a top centroid at 50, a combined one at 20 and a bottom one at
                            // -10, topArm = 3 and bottomArm = 3, so armSpan = 6.
                            double topArm = (centroidY[0] - cen[1]) / 10;
                            double bottomArm = (cen[1] - centroidY[2]) / 10;
                            double armSpan = topArm + bottomArm;
                            // Each outer profile's own inertia about its centroid, as returned by
                            // cadI with argument 0, divided by 10000.
                            double pA1 = cadI(regTop, 0) / 10000.0;
                            double pA3 = cadI(regBottom, 0) / 10000.0;
                            // PP is the fully composite inertia: the own inertias plus the
                            // parallel-axis terms of the two outer areas. Example: with pA1 + pA3
                            // = 20 and Steiner terms of 80, PP = 100 and W = 0.8.
                            double PP = pA1 + pA3 + A1 * Math.Pow(topArm, 2) + A2 * Math.Pow(bottomArm, 2);
                            double W = (A1 * Math.Pow(topArm, 2) + A2 * Math.Pow(bottomArm, 2)) / PP;
                            // E scales with c, the square of the arm span and the square of L/10.
                            // It is divided by the modulus of 70000 and by PP·W·(1−W).
                            double E = c * Math.Pow(armSpan, 2) * Math.Pow(L / 10, 2) / elasticModulus / PP / W / (1 - W);
                            // R maps E into the range 0 to 1, with 3.14 standing for π. When E ≈
                            // 9.87, R ≈ 0.5.
                            double R = E / (Math.Pow(3.14, 2) + E);
                            area = Math.Round((A1 + A2 + A3) * 100, 3);
                            // Ix blends between the two limits. When c is 0, R is 0 and Ix =
                            // PP(1−W), which is only pA1 + pA3. As R nears 1, Ix nears PP. With PP
                            // = 100, W = 0.8 and R = 0.5, Ix = 20 / 0.6 ≈ 33.33.
                            double Ix = PP * (1 - W) / (1 - W * R);
                            cadWS(regAll, Ix);
                            valIx = Math.Round(Ix, 3);
                            // The set is deleted by name so the next call can add "SelectREG"
                            // again. WindowState 2 minimises AutoCAD before the success message.
                            AcadDoc.SelectionSets.Item("SelectREG").Delete();

                            acApp.WindowState = 2;
                            IEtop();
                            MessageBox.Show("获取成功！");
                        }
                    }
                    else
                    {
                        AcadDoc.SelectionSets.Item("SelectREG").Delete();

                        acApp.WindowState = 2;
                        IEtop();
                        MessageBox.Show("选取面域不等于3，请将隔热条及两侧型材做成3个独立面域再一次性选取！详情查看帮助文件！");
                        return;
                    }
                }
                catch
                {
                    // Any failure in the try lands here, including a wrong pick or a leftover set.
                    // If deleting the set also throws, the fallback message includes that second
                    // exception's text.
                    try
                    {
                        AcadDoc.SelectionSets.Item("SelectREG").Delete();

                        acApp.WindowState = 2;
                        IEtop();
                        MessageBox.Show("请将隔热条及两侧型材做成3个独立面域再一次性选取！详情查看帮助文件！");
                        return;
                    }
                    catch (Exception ex)
                    {
                        acApp.WindowState = 2;
                        IEtop();
                        MessageBox.Show("可能存在问题：" + "\n" + "1. AutoCAD中是否有未结束的命令行或会话窗口！" + "\n" + "2. " + ex.Message);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Single-region variant. The WMF is exported straight from the picked region, with no
        /// helper lines or dimensions.
        /// </summary>
        public void RegionTxt()
        {
            if (!ConnectCAD())
                return;

            acApp.Visible = true;
            acApp.WindowState = 3;
            Interaction.AppActivate(acApp.Caption);
            AcadDoc = acApp.ActiveDocument;

            try
            {
                short[] GroupCode = new short[1] { 0 };
                object[] DataValue = new object[1] { "*" };
                dynamic SelectionSet = AcadDoc.SelectionSets.Add("SelectREG");
                SelectionSet.SelectOnScreen(GroupCode, DataValue);
                // The plain section is drawn as exactly one region.
                if (SelectionSet.Count == 1)
                {
                    dynamic reg = SelectionSet.Item(0);
                    AcadDoc.Export(wmfPath, "wmf", SelectionSet);
                    // cadI and cadWS each get their own copy of the region. The area is stored
                    // unscaled, unlike the composite path, which divides by 100 and multiplies
                    // back.
                    double Ix = cadI(reg.Copy(), 0) / 10000.0;
                    cadWS(reg.Copy(), Ix);
                    valIx = Math.Round(Ix, 3);
                    area = Math.Round(reg.Area, 3);
                    CloseCAD("获取成功！");
                }
                else
                {
                    CloseCAD("选取面域不等于1，请将截面做成1个面域再选取！详情查看帮助文件！");
                }
            }
            catch
            {
                // CloseCAD can itself throw, for example if no "SelectREG" set exists. The inner
                // catch then shows the problem text without trying to delete the set.
                try
                {
                    CloseCAD("请将截面做成1个面域再选取！详情查看帮助文件！");
                }
                catch (Exception ex)
                {
                    acApp.WindowState = 2;
                    IEtop();
                    MessageBox.Show("可能存在问题：" + "\n" + "1. AutoCAD中是否有未结束的命令行或会话窗口！" + "\n" + "2. " + ex.Message);
                }
            }
        }

        // Deletes the named set, so the next Add("SelectREG") succeeds, and hands the screen back
        // to the browser with the message.
        private void CloseCAD(string message)
        {
            AcadDoc.SelectionSets.Item("SelectREG").Delete();
            acApp.WindowState = 2;
            IEtop();
            MessageBox.Show(message);
        }
    }
}
