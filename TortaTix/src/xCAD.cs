/*
 * Connects to a running AutoCAD instance over COM and brings its window forward, maximized. It
 * then asks the user for an insertion point and inserts the given drawing file as a block in model
 * space. Finally it shifts the block so the lower corner of its bounding box lands on the picked
 * point. openCAD sets the instance fields acApp and AcadDoc, which hold the connection for later
 * calls on this object.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using System.Windows;
namespace TortaTix
{
    public partial class xCAD
    {
        #region 属性
        //数据库
        public static string dbPath;

        public static string dwgPath01;
        public static string wmfPath;
        //主形心矩
        public static double valIx;
        public static double valIy;
        //主坐标
        public static double valWx1;
        public static double valWx2;
        public static double valWy1;
        public static double valWy2;
        //截面面积
        public static double valSx;
        public static double valSy;
        public static double area;
        public static double perimeter;
        public static string dbPassword;
        public static double[] pMoments;
        public static double[] momInertia;
        public static double[] radiiGyration;
        //斜弯计算长度
        public static double L;
        public static string txtBlockName;
        public static string txtBlockId;
        #endregion
        private dynamic acApp;
        private dynamic AcadDoc;
        private double tmpIy;
        [DllImport("user32.dll")]
        public static extern int SetForegroundWindow(IntPtr hwnd);

        public void openCAD(string CADpath)
        {
            //连接AutoCAD
            acApp = null;
            try
            {
                // The plain ProgID is tried first; only if it fails are versioned IDs tried.
                acApp = Marshal.GetActiveObject(progID);
            }
            catch
            {
                int i;
                try
                {
                    // Each suffix from .15 through .29 is tried in turn, and the loop stops at the
                    // first that returns a running object.
                    for (i = 15; i < 30; i++)
                    {
                        try
                        {
                            acApp = Marshal.GetActiveObject(progID + "." + i);
                            break;
                        }
                        catch { }
                    }
                    //如果没有找到连接到AutoCAD应用程序不用v15以较高的
                    if (acApp == null)
                    {
                        // If no versioned ID matched, the plain ID is tried once more so that its
                        // failure reaches the outer catch and shows the message.
                        acApp = Marshal.GetActiveObject(progID);
                    }
                }
                catch
                {
                    MessageBox.Show("请先启动AutoCAD！");
                    return;
                }
            }
            if (acApp != null)
            {
                acApp.Visible = true;
                // 3 maximizes the AutoCAD window.
                acApp.WindowState = 3;
                Interaction.AppActivate(acApp.Caption);
                AcadDoc = acApp.ActiveDocument;

                object missing = Type.Missing;
                double[] pt = new double[3];
                try
                {
                    pt = (double[])AcadDoc.Utility.GetPoint(missing, "插入位置");
                }
                catch
                {
                    // Escape at the point prompt cancels the insertion.
                    return;
                }
                // The block is inserted at scale 1 on all three axes with rotation 0.
                dynamic blockReference = AcadDoc.ModelSpace.InsertBlock(pt, CADpath, 1, 1, 1, 0, missing);
                object pt1, pt2;
                blockReference.GetBoundingBox(out pt1, out pt2);
                double[] disPt = (double[])pt1;
                // The block moves by pt minus its minimum corner, so a corner at (5,2,0) with pt
                // (10,10,0) shifts it by (5,8,0).
                blockReference.Move(disPt, pt);
            }
        }
    }
}
