/*
 * Runs a WPF dialog that keeps a local SQLite catalogue of section profiles (aluminium and steel
 * columns and beams) and regional design parameters, and hands the chosen values back to its
 * caller. Window_Loaded must run first: it reads the database path from config.ini and sets the
 * password and temp paths on xCAD that every later database and file call uses. Picking a category
 * in lsbLeft sets leftFL and makes lsvLoad fill both dts and the right-hand list from table LZXC
 * or HLXC, filtered by dxd_id. Hovering an item sets iNum and xcName; clicking it makes
 * ReadDataClick copy that dts row into the text boxes, str64 and dwg1. btnCADr_Click fills the
 * same fields from xCAD after a CADsm dialog. Saves go through InsertPart, and the OK buttons pack
 * the fields into cadVALUE before closing.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.Data;
using System.Data.SQLite;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.Windows.Documents;
using System.Windows.Media.TextFormatting;

namespace TortaTix
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        //cad命令
        [DllImport("user32.dll", SetLastError = false)]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        public static extern Int32 SetForegroundWindow(IntPtr hwnd2);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Result for whoever opened this window: btnOK_Click or btnOK2_Click fills it with
        /// ♣-separated values just before setting DialogResult. Being static, it can still be read
        /// after the window has closed.
        /// </summary>
        public static string cadVALUE;
        /// <summary>
        /// btnCADr_Click sets this to false before showing CADsm and reads CAD values only if it is
        /// true once the dialog returns. Some code running while that dialog is open has to set it.
        /// </summary>
        public static bool ckjs = false;

        /// <summary>
        /// In btnCADr_Click, false picks RegionTxt and true picks RegionTxt2. For beams, true also
        /// swaps the x and y values as they are written into the text boxes.
        /// </summary>
        public static bool dr = false;

        /// <summary>
        /// SQL pair for saving a profile: strsql2 is the update used to overwrite an existing row,
        /// and strsql is the insert tried first.
        /// </summary>
        string strsql2 = string.Empty;
        string strsql = string.Empty;
        /// <summary>
        /// Category name set by lsbLeft_SelectionChanged for indexes 0–3; btnCADr_Click,
        /// btnSAVE_Click and delcad switch on it. Picking the region panel (index 4) leaves it at
        /// the last profile category.
        /// </summary>
        string leftFL = string.Empty;
        /// <summary>
        /// Drawing file stored as a string of '0'/'1' characters. While it is empty, the
        /// open-in-CAD, save and delete buttons do nothing.
        /// </summary>
        string dwg1 = string.Empty;

        /// <summary>
        /// Rows from the last lsvLoad query. Row i belongs to the i-th item in lsvRight, which lets
        /// ReadDataClick index it with iNum.
        /// </summary>
        DataTable dts = default(DataTable);
        /// <summary>
        /// Index of the list item under the mouse, set by item_MouseEnter and used by ReadDataClick
        /// as the dts row number.
        /// </summary>
        int iNum;
        /// <summary>
        /// Base64 text of the WMF preview image. It is shown through wmfBitmap and stored in the
        /// dxd_wmf column.
        /// </summary>
        string str64 = string.Empty;
        /// <summary>
        /// Profile name used as the delete key. item_MouseEnter sets it to the hovered item, and
        /// btnDEL_Click resets it to dataName.
        /// </summary>
        string xcName = string.Empty;
        /// <summary>
        /// Name of the item last loaded by ReadDataClick. Hovering other items does not change it.
        /// </summary>
        string dataName = string.Empty;

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 读取BLOB字段的二进制位
        /// </summary>
        /// <param name="strPath">文件名</param>
        /// <returns>二进制位字符串</returns>
        public static string BytStrW(string strPath)
        {
            // Reads the whole file into memory at once. The file must already exist, because
            // FileMode.Open throws otherwise.
            FileStream fs1 = new FileStream(strPath, FileMode.Open);
            byte[] Bytes = new byte[fs1.Length];
            fs1.Read(Bytes, 0, Bytes.Length);
            fs1.Close();
            // Each byte becomes exactly eight characters, so the capacity is set to eight per
            // byte.
            StringBuilder sb = new StringBuilder(Bytes.Length * 8);
            foreach (byte b in Bytes)
            {
                // Convert.ToString(b, 2) drops leading zeros, and PadLeft restores a fixed width
                // so BytCadW can split the text back into 8-character groups: byte 5 gives "101",
                // which becomes "00000101".
                sb.Append(Convert.ToString(b, 2).PadLeft(8, '0'));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 本地cad读取选中图层图元参数
        /// </summary>
        private void btnCADr_Click(object sender, RoutedEventArgs e)
        {

            // Clearing the flag first keeps a true left over from an earlier run from causing
            // values to be read when the CAD step was not confirmed this time.
            ckjs = false;
            CADsm w1 = new CADsm();
            // Modal call: the code below runs only after CADsm closes.
            w1.ShowDialog();
            // The window in front after the dialog closes is taken as the CAD window and passed to
            // the region routine.
            var wpCAD = GetForegroundWindow();
            if (ckjs != false)
            {
                // Columns and beams fill different field sets. Any other leftFL value, such as the
                // region panel, falls through and does nothing.
                switch (leftFL)
                {
                    case "铝立柱":
                    case "钢立柱":
                        // dr decides whether RegionTxt or RegionTxt2 processes the drawing at
                        // dwgPath01 before the values are read back from xCAD.
                        if (dr == false)
                        {
                            new xCAD().RegionTxt(wpCAD, xCAD.dwgPath01);
                        }
                        else
                            new xCAD().RegionTxt2(wpCAD, xCAD.dwgPath01);
                        // Column fields: the name gets a placeholder code, Wnx1 takes valWx2 and
                        // Wnx2 takes valWx1, and wall thickness and web thickness start at 0 for
                        // the user to fill in.
                        txtXH.Text = "DORTEVEL-Lz-00";
                        txtIx.Text = xCAD.valIx.ToString();
                        txtIy.Text = xCAD.valIy.ToString();
                        txtWnx1.Text = xCAD.valWx2.ToString();
                        txtWnx2.Text = xCAD.valWx1.ToString();
                        txtT.Text = "0";
                        // Area is rounded to three decimals, so 12.34567 becomes 12.346.
                        txtAn.Text = Math.Round(xCAD.area, 3).ToString();
                        txtSx.Text = xCAD.valSx.ToString();
                        txtTx.Text = "0";
                        // Columns have no y-axis section modulus, static moment or web thickness.
                        // These boxes are disabled and show "-", and LzParams leaves them out.
                        txtWny1.IsEnabled = false;
                        txtWny1.Text = "-";
                        txtWny2.IsEnabled = false;
                        txtWny2.Text = "-";
                        txtSy.IsEnabled = false;
                        txtSy.Text = "-";
                        txtTy.IsEnabled = false;
                        txtTy.Text = "-";
                        // Both branches build the same preview. Only when valIx is 0 is a failure
                        // caught, and the handler then returns early, leaving dwg1 as it was.
                        if (xCAD.valIx != 0)
                        {
                            // ImgToBase64 reads the exported WMF or falls back to a built-in
                            // image. wmfBitmap then fits it into 272×164 for the large preview.
                            str64 = ImgToBase64();
                            imgBig.Source = wmfBitmap(str64, 272, 164);

                        }
                        else
                        {
                            try
                            {
                                str64 = ImgToBase64();
                                imgBig.Source = wmfBitmap(str64, 272, 164);
                            }
                            catch { return; }

                        }
                        // The drawing is stored only when valIx is non-zero. Otherwise dwg1
                        // becomes empty, and save, delete and open stay inactive.
                        dwg1 = xCAD.valIx != 0 ? BytStrW(xCAD.dwgPath01) : "";
                        break;
                    case "铝横梁":
                    case "钢横梁":
                        if (dr == false)
                        {
                            // Beam values are taken with their x and y axes as RegionTxt reports
                            // them.
                            new xCAD().RegionTxt(wpCAD, xCAD.dwgPath01);

                            txtXH.Text = "DORTEVEL-HL-00";
                            txtIx.Text = xCAD.valIx.ToString();
                            txtIy.Text = xCAD.valIy.ToString();
                            txtWnx1.Text = xCAD.valWx2.ToString();
                            txtWnx2.Text = xCAD.valWx1.ToString();
                            txtWny1.Text = xCAD.valWy1.ToString();
                            txtWny2.Text = xCAD.valWy2.ToString();
                            txtT.Text = "0";
                            txtAn.Text = Math.Round(xCAD.area, 3).ToString();
                            txtSx.Text = xCAD.valSx.ToString();
                            txtSy.Text = xCAD.valSy.ToString();
                            txtTx.Text = "0";
                            txtTy.Text = "0";
                            txtWny1.IsEnabled = true;
                            txtWny2.IsEnabled = true;
                            txtSy.IsEnabled = true;
                            txtTy.IsEnabled = true;
                        }
                        else
                        {
                            // With RegionTxt2 the axes are swapped on display: Ix shows valIy,
                            // Wnx1/Wnx2 show valWy2/valWy1, Wny1/Wny2 show valWx2/valWx1, and Sx
                            // and Sy trade places.
                            new xCAD().RegionTxt2(wpCAD, xCAD.dwgPath01);

                            txtXH.Text = "HL-00";
                            txtIx.Text = xCAD.valIy.ToString();
                            txtIy.Text = xCAD.valIx.ToString();
                            txtWnx1.Text = xCAD.valWy2.ToString();
                            txtWnx2.Text = xCAD.valWy1.ToString();
                            txtWny1.Text = xCAD.valWx2.ToString();
                            txtWny2.Text = xCAD.valWx1.ToString();
                            txtT.Text = "0";
                            txtAn.Text = Math.Round(xCAD.area, 3).ToString();
                            txtSx.Text = xCAD.valSy.ToString();
                            txtSy.Text = xCAD.valSx.ToString();
                            txtTx.Text = "0";
                            txtTy.Text = "0";
                            txtWny1.IsEnabled = true;
                            txtWny2.IsEnabled = true;
                            txtSy.IsEnabled = true;
                            txtTy.IsEnabled = true;
                        }

                        // Same preview handling as for columns: only the valIx == 0 path is
                        // guarded, and it returns on failure.
                        if (xCAD.valIx != 0)
                        {
                            str64 = ImgToBase64();
                            imgBig.Source = wmfBitmap(str64, 272, 164);

                        }
                        else
                        {
                            try
                            {
                                str64 = ImgToBase64();
                                imgBig.Source = wmfBitmap(str64, 272, 164);
                            }
                            catch { return; }

                        }
                        // Same rule as for columns: when valIx is 0, no drawing is kept.
                        dwg1 = xCAD.valIx != 0 ? BytStrW(xCAD.dwgPath01) : "";
                        break;
                }
            }
        }
        /// <summary>
        /// 本地cad写入图元参数，并打开图形
        /// </summary>
        private void btnCADw_Click(object sender, RoutedEventArgs e)
        {
            // Opens the file at dwgPath01 only when a drawing is held. That file was written by
            // BytCadW or used by the region routines.
            if (dwg1 != "")
                new xCAD().openCAD(xCAD.dwgPath01);
        }

        //右侧按钮
        public void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Joins 15 values in a fixed order with ♣: name, Ix, Iy, Wnx1, Wnx2, Wny1, Wny2, Sx,
            // Sy, An, T, Tx, Ty, remarks and the base64 preview.
            cadVALUE = txtXH.Text + "♣" + txtIx.Text + "♣" + txtIy.Text + "♣" + txtWnx1.Text + "♣" + txtWnx2.Text + "♣" + txtWny1.Text + "♣" + txtWny2.Text + "♣" + txtSx.Text + "♣" + txtSy.Text + "♣" + txtAn.Text + "♣" + txtT.Text + "♣" + txtTx.Text + "♣" + txtTy.Text + "♣" + txtSm.Text + "♣" + str64;
            // Setting DialogResult closes the window and makes ShowDialog return true to its
            // caller.
            DialogResult = true;
        }
        /// <summary>
        /// 截面图形及数据保存
        /// </summary>
        private void btnSAVE_Click(object sender, RoutedEventArgs e)
        {
            // Without a drawing (dwg1 empty) nothing is saved.
            if (dwg1 != "")
            {
                switch (leftFL)
                {
                    case "铝立柱":
                        // Aluminium rows use dxd_id '2' and steel rows '1' in the same table. The
                        // update looks up the row by name (dxd_dh) and runs only if InsertPart's
                        // insert hits a constraint conflict and the user agrees to overwrite.
                        strsql2 = "update LZXC set dxd_id='2',dxd_dh=@dh,dxd_ix=@ix,dxd_iy=@iy,dxd_wx1=@wx1,dxd_wx2=@wx2,dxd_bh=@bh,dxd_mj=@mj,dxd_mjj=@mjj,dxd_tx=@tx,dxd_sm=@sm,dxd_wmf=@wmf,dxd_cad=@cad where dxd_dh=@dh";
                        strsql = "insert into LZXC(dxd_id,dxd_dh,dxd_ix,dxd_iy,dxd_wx1,dxd_wx2,dxd_bh,dxd_mj,dxd_mjj,dxd_tx,dxd_sm,dxd_wmf,dxd_cad) " + "Values('2',@dh,@ix,@iy,@wx1,@wx2,@bh,@mj,@mjj,@tx,@sm,@wmf,@cad)";
                        // For columns the Sx value goes into column dxd_mjj, through the @mjj
                        // entry built by LzParams.
                        InsertPart(strsql, strsql2, LzParams());
                        // Reloading rebuilds dts and the list together, so row indexes and item
                        // positions stay matched after the change.
                        lsvLoad("select * from LZXC where dxd_id='2'", "立柱");
                        break;
                    case "钢立柱":
                        strsql2 = "update LZXC set dxd_id='1',dxd_dh=@dh,dxd_ix=@ix,dxd_iy=@iy,dxd_wx1=@wx1,dxd_wx2=@wx2,dxd_bh=@bh,dxd_mj=@mj,dxd_mjj=@mjj,dxd_tx=@tx,dxd_sm=@sm,dxd_wmf=@wmf,dxd_cad=@cad where dxd_dh=@dh";
                        strsql = "insert into LZXC(dxd_id,dxd_dh,dxd_ix,dxd_iy,dxd_wx1,dxd_wx2,dxd_bh,dxd_mj,dxd_mjj,dxd_tx,dxd_sm,dxd_wmf,dxd_cad) " + "Values('1',@dh,@ix,@iy,@wx1,@wx2,@bh,@mj,@mjj,@tx,@sm,@wmf,@cad)";
                        InsertPart(strsql, strsql2, LzParams());
                        lsvLoad("select * from LZXC where dxd_id='1'", "立柱");
                        break;
                    case "铝横梁":
                        // Beam rows add the y-axis fields (wy1, wy2, sy, ty) and keep Sx in dxd_sx
                        // instead of dxd_mjj.
                        strsql2 = "update HLXC set dxd_id='2',dxd_dh=@dh,dxd_ix=@ix,dxd_iy=@iy,dxd_wx1=@wx1,dxd_wx2=@wx2,dxd_wy1=@wy1,dxd_wy2=@wy2,dxd_bh=@bh,dxd_mj=@mj,dxd_sx=@sx,dxd_sy=@sy,dxd_tx=@tx,dxd_ty=@ty,dxd_sm=@sm,dxd_wmf=@wmf,dxd_cad=@cad where dxd_dh=@dh";
                        strsql = "insert into HLXC(dxd_id,dxd_dh,dxd_ix,dxd_iy,dxd_wx1,dxd_wx2,dxd_wy1,dxd_wy2,dxd_bh,dxd_mj,dxd_sx,dxd_sy,dxd_tx,dxd_ty,dxd_sm,dxd_wmf,dxd_cad) " + "Values('2',@dh,@ix,@iy,@wx1,@wx2,@wy1,@wy2,@bh,@mj,@sx,@sy,@tx,@ty,@sm,@wmf,@cad)";
                        InsertPart(strsql, strsql2, HlParams());
                        lsvLoad("select * from HLXC where dxd_id='2'", "横梁");
                        break;
                    case "钢横梁":
                        strsql2 = "update HLXC set dxd_id='1',dxd_dh=@dh,dxd_ix=@ix,dxd_iy=@iy,dxd_wx1=@wx1,dxd_wx2=@wx2,dxd_wy1=@wy1,dxd_wy2=@wy2,dxd_bh=@bh,dxd_mj=@mj,dxd_sx=@sx,dxd_sy=@sy,dxd_tx=@tx,dxd_ty=@ty,dxd_sm=@sm,dxd_wmf=@wmf,dxd_cad=@cad where dxd_dh=@dh";
                        strsql = "insert into HLXC(dxd_id,dxd_dh,dxd_ix,dxd_iy,dxd_wx1,dxd_wx2,dxd_wy1,dxd_wy2,dxd_bh,dxd_mj,dxd_sx,dxd_sy,dxd_tx,dxd_ty,dxd_sm,dxd_wmf,dxd_cad) " + "Values('1',@dh,@ix,@iy,@wx1,@wx2,@wy1,@wy2,@bh,@mj,@sx,@sy,@tx,@ty,@sm,@wmf,@cad)";
                        InsertPart(strsql, strsql2, HlParams());
                        lsvLoad("select * from HLXC where dxd_id='1'", "横梁");
                        break;
                }
            }
        }
        /// <summary>
        /// 立柱截面参数
        /// </summary>
        private Dictionary<string, object> LzParams()
        {
            // Keys must match the @ placeholders in the column SQL. Values are passed as the raw
            // text box strings, with no number parsing.
            return new Dictionary<string, object>
            {
                { "@dh", txtXH.Text },
                { "@ix", txtIx.Text },
                { "@iy", txtIy.Text },
                { "@wx1", txtWnx1.Text },
                { "@wx2", txtWnx2.Text },
                { "@bh", txtT.Text },
                { "@mj", txtAn.Text },
                { "@mjj", txtSx.Text },
                { "@tx", txtTx.Text },
                { "@sm", txtSm.Text },
                { "@wmf", str64 },
                { "@cad", dwg1 }
            };
        }
        /// <summary>
        /// 横梁截面参数
        /// </summary>
        private Dictionary<string, object> HlParams()
        {
            // The beam set has 16 entries against the 12 for columns, adding the y-axis moduli, Sy
            // and Ty.
            return new Dictionary<string, object>
            {
                { "@dh", txtXH.Text },
                { "@ix", txtIx.Text },
                { "@iy", txtIy.Text },
                { "@wx1", txtWnx1.Text },
                { "@wx2", txtWnx2.Text },
                { "@wy1", txtWny1.Text },
                { "@wy2", txtWny2.Text },
                { "@bh", txtT.Text },
                { "@mj", txtAn.Text },
                { "@sx", txtSx.Text },
                { "@sy", txtSy.Text },
                { "@tx", txtTx.Text },
                { "@ty", txtTy.Text },
                { "@sm", txtSm.Text },
                { "@wmf", str64 },
                { "@cad", dwg1 }
            };
        }
        /// <summary>
        /// 截面图形及数据删除
        /// </summary>
        private void btnDEL_Click(object sender, RoutedEventArgs e)
        {
            if (dwg1 != "")
            {
                //删除部分：已载入的条目
                xcName = dataName;
                delcad();
            }
        }
        /// <summary>
        /// Shared by the delete button and the item context menu. The row removed is the one named
        /// by xcName at call time.
        /// </summary>
        public void delcad()
        {
            // Each branch asks for confirmation, deletes by name only, then reloads the list for
            // the current category.
            switch (leftFL)
            {
                case "铝立柱":
                    // The prompt says the deletion cannot be undone and names xcName. Anything
                    // other than OK leaves the data untouched.
                    if (MessageBox.Show("本次删除操作将不可恢复。\n是否继续删除“" + xcName + "”？", "注意！", MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                    {
                        // The delete matches dxd_dh alone, so it removes a row with that name in
                        // LZXC whatever its dxd_id.
                        delSqldata("delete from LZXC where dxd_dh=@dh", new Dictionary<string, object> { { "@dh", xcName } });
                        MessageBox.Show("已删除。");
                        // Reloading refreshes the list and dts so later item indexes point to the
                        // right rows.
                        lsvLoad("select * from LZXC where dxd_id='2'", "立柱");
                    }
                    break;
                case "钢立柱":
                    if (MessageBox.Show("本次删除操作将不可恢复。\n是否继续删除“" + xcName + "”？", "注意！", MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                    {
                        delSqldata("delete from LZXC where dxd_dh=@dh", new Dictionary<string, object> { { "@dh", xcName } });
                        MessageBox.Show("已删除。");
                        lsvLoad("select * from LZXC where dxd_id='1'", "立柱");
                    }
                    break;
                case "铝横梁":
                    if (MessageBox.Show("本次删除操作将不可恢复。\n是否继续删除“" + xcName + "”？", "注意！", MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                    {
                        delSqldata("delete from HLXC where dxd_dh=@dh", new Dictionary<string, object> { { "@dh", xcName } });
                        MessageBox.Show("已删除。");
                        lsvLoad("select * from HLXC where dxd_id='2'", "横梁");
                    }
                    break;
                case "钢横梁":
                    if (MessageBox.Show("本次删除操作将不可恢复。\n是否继续删除“" + xcName + "”？", "注意！", MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                    {
                        delSqldata("delete from HLXC where dxd_dh=@dh", new Dictionary<string, object> { { "@dh", xcName } });
                        MessageBox.Show("已删除。");
                        lsvLoad("select * from HLXC where dxd_id='1'", "横梁");
                    }
                    break;
            }
        }
        /// <summary>
        /// 数据复制到剪贴板
        /// </summary>
        private void btnCOPY_Click(object sender, RoutedEventArgs e)
        {
            //粘贴板复制
            System.Windows.Clipboard.SetDataObject("================截面参数====================\r\n型材名称：       " + txtXH.Text + "\r\n惯性矩Ix：       " + txtIx.Text + "cm^4\r\n惯性矩Iy：       " + txtIy.Text + "cm^4\r\n抵抗矩Wx1：      " + txtWnx1.Text + "cm^3\r\n抵抗矩Wx2：      " + txtWnx2.Text + "cm^3\r\n抵抗矩Wy1：      " + txtWny1.Text + "cm^3\r\n抵抗矩Wy2：      " + txtWny2.Text + "cm^3\r\n面积矩Sx：       " + txtSx.Text + "cm^3\r\n面积矩Sy：       " + txtSy.Text + "cm^3\r\n面积A：          " + txtAn.Text + "mm^2\r\n腹板总厚度tx：   " + txtTx.Text + "mm\r\n腹板总厚度ty：   " + txtTy.Text + "mm\r\n壁厚t：          " + txtT.Text + "mm\r\n============================================", true);
            // Text fields are copied as they are, with units (cm^4, cm^3, mm^2, mm) added in the
            // clipboard text only.
            MessageBox.Show("复制成功!");
        }
        /// <summary>
        /// 右侧条目拥有焦点
        /// </summary>
        private void item_MouseEnter(object sender, MouseEventArgs e)
        {
            // Selection follows the mouse, so SelectedIndex gives the dts row of the hovered item.
            // lsvLoad adds items in row order.
            ListBoxItem a = sender as ListBoxItem;
            lsvRight.SelectedItem = a;
            iNum = lsvRight.SelectedIndex;//序号
            // The name comes from the template's lsvItem TextBlock, whose binding shows the row's
            // column 1 (dxd_dh).
            xcName = ((a.Content as Border).FindName("lsvItem") as TextBlock).Text;
            ((a.Content as Border).FindName("stp") as StackPanel).Background = Brushes.LightBlue;
        }
        /// <summary>
        /// 右侧条目失去焦点
        /// </summary>
        private void item_MouseLeave(object sender, MouseEventArgs e)
        {
            ((((lsvRight.SelectedItem as ListBoxItem).Content as Border).FindName("stp")) as StackPanel).Background = Brushes.Lavender;
        }

        /// <summary>
        /// 数据加载
        /// </summary>
        /// <param name="text">sql类型</param>
        /// <param name="text2">截面类型</param>
        private void lsvLoad(string text, string text2)
        {
            // Clearing the items first keeps list positions starting at 0 so they line up with the
            // new dts rows.
            lsvRight.Items.Clear();
            dts = new DataTable();
            dts.Clear();
            // Each query opens its own connection to the path from config.ini. SetPassword has to
            // be called before Open.
            using (var sqlite3 = new SQLiteConnection("Data Source =" + xCAD.dbPath))
            {
                sqlite3.SetPassword(xCAD.dbPassword);
                sqlite3.Open();
                var cmds = new SQLiteCommand(sqlite3);
                cmds.CommandText = text;
                var adpts = new SQLiteDataAdapter() { SelectCommand = cmds };
                // select * fills dts with the table's columns; ReadDataClick and the loop below
                // read them by position.
                adpts.Fill(dts);
            }
            for (int i = 0; i < dts.Rows.Count; i++)
            {
                ListViewItem a = new ListViewItem();
                string str = string.Empty;
                string str2 = string.Empty;
                // The preview column is index 11 for columns and 15 for beams, and the name is
                // index 1. These are dxd_wmf and dxd_dh when columns come back in the order the
                // insert statements list them.
                switch (text2)
                {
                    case "立柱": { str = dts.Rows[i][11].ToString(); str2 = dts.Rows[i][1].ToString(); } break;
                    case "横梁": { str = dts.Rows[i][15].ToString(); str2 = dts.Rows[i][1].ToString(); } break;
                }
                // The template is parsed from XAML text for every row, and LoadContent returns a
                // new Border. Its named parts (stp, image1, rMenu, lsvItem) are then found with
                // FindName.
                var b = ((DataTemplate)XamlReader.Load(new XmlTextReader(new StringReader("<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"> \r\n                <Border CornerRadius=\"0\" >\r\n                <StackPanel  Name=\"stp\" Margin=\"1,0,1,0\" Width=\"131\" Background=\"Lavender\"> \r\n                   <Image HorizontalAlignment=\"Center\" RenderOptions.BitmapScalingMode=\"NearestNeighbor\" Height=\"80\" UseLayoutRounding=\"True\" Name=\"image1\" VerticalAlignment=\"Center\" >   \r\n                <Image.ContextMenu>\r\n                    <ContextMenu>\r\n                        <MenuItem Header=\"删除\" Name=\"rMenu\"/>\r\n                    </ContextMenu>\r\n                </Image.ContextMenu>\r\n                </Image>                       \r\n                   <TextBlock Text=\"{Binding}\" TextTrimming=\"CharacterEllipsis\" Height=\"20\" TextWrapping=\"Wrap\" HorizontalAlignment=\"Center\" Name=\"lsvItem\" Margin=\"1,10,1,8\" MaxWidth=\"124\"/>                   \r\n                </StackPanel> \r\n                </Border></DataTemplate>")))).LoadContent();
                var bItem = b as Border;
                // The row name set as DataContext is what the {Binding} text in the template
                // shows.
                bItem.DataContext = str2;
                a.Content = bItem;
                a.ToolTip = str2;
                a.Cursor = Cursors.Hand;
                // The preview is scaled to 131×100. A click on the panel loads the row, and the
                // context menu deletes it.
                if (bItem != null)
                {
                    (bItem.FindName("image1") as Image).Source = wmfBitmap(str, 131, 100);

                    (bItem.FindName("stp") as StackPanel).MouseLeftButtonDown += (s, ex) =>
                    {
                        // Marking the click handled keeps the event from travelling further up the
                        // element tree once the row has been loaded.
                        ex.Handled = true;
                        // The lambda captures text2, so the click loads the row with the layout of
                        // the category that was active when the list was built.
                        ReadDataClick(text2);
                };
                    (bItem.FindName("rMenu") as MenuItem).Click += (s, ex) =>
                    {
                        // The context menu deletes by xcName, which item_MouseEnter set when the
                        // mouse entered the item.
                        ex.Handled = true;
                        rMenuClick();
                    };
                }
                lsvRight.Items.Add(a);

            }
        }
        /// <summary>
        /// 读取右侧条目数据
        /// </summary>
        /// <param name="text">截面类型</param>
        private void ReadDataClick(string text)
        {
            // Reads row iNum of dts, so the item must have been hovered (item_MouseEnter) before
            // it was clicked.
            switch (text)
            {
                case "立柱":
                    {
                        // Columns have no y-axis values, so these boxes are disabled and show "-",
                        // as after a CAD read.
                        txtWny1.IsEnabled = false;
                        txtWny1.Text = "-";
                        txtWny2.IsEnabled = false;
                        txtWny2.Text = "-";
                        txtSy.IsEnabled = false;
                        txtSy.Text = "-";
                        txtTy.IsEnabled = false;
                        txtTy.Text = "-";
                        // Column rows map by position: 1 name, 2 Ix, 3 Iy, 4–5 Wx1/Wx2, 6
                        // thickness, 7 area, 8 Sx, 9 Tx, 10 remarks, 11 preview, 12 drawing bits.
                        txtXH.Text = dts.Rows[iNum][1].ToString();
                        txtIx.Text = dts.Rows[iNum][2].ToString();
                        txtIy.Text = dts.Rows[iNum][3].ToString();
                        txtWnx1.Text = dts.Rows[iNum][4].ToString();
                        txtWnx2.Text = dts.Rows[iNum][5].ToString();
                        txtT.Text = dts.Rows[iNum][6].ToString();
                        txtAn.Text = dts.Rows[iNum][7].ToString();
                        txtSx.Text = dts.Rows[iNum][8].ToString();
                        txtTx.Text = dts.Rows[iNum][9].ToString();
                        txtSm.Text = dts.Rows[iNum][10].ToString();
                        str64 = dts.Rows[iNum][11].ToString();
                        dwg1 = dts.Rows[iNum][12].ToString();
                        imgBig.Source = wmfBitmap(str64, 272, 164);
                        // Writes the stored drawing back to dwgPath01 so the open-in-CAD button
                        // shows this profile.
                        BytCadW(dwg1, xCAD.dwgPath01);
                    }
                    break;
                case "横梁":
                    {
                        // Beam rows have the y-axis values, so these boxes are turned back on.
                        txtWny1.IsEnabled = true;
                        txtWny2.IsEnabled = true;
                        txtSy.IsEnabled = true;
                        txtTy.IsEnabled = true;
                        // Beam rows map by position: 1 name, 2 Ix, 3 Iy, 4–5 Wx, 6–7 Wy, 8
                        // thickness, 9 area, 10 Sx, 11 Sy, 12 Tx, 13 Ty, 14 remarks, 15 preview,
                        // 16 drawing bits.
                        txtXH.Text = dts.Rows[iNum][1].ToString();
                        txtIx.Text = dts.Rows[iNum][2].ToString();
                        txtIy.Text = dts.Rows[iNum][3].ToString();
                        txtWnx1.Text = dts.Rows[iNum][4].ToString();
                        txtWnx2.Text = dts.Rows[iNum][5].ToString();
                        txtWny1.Text = dts.Rows[iNum][6].ToString();
                        txtWny2.Text = dts.Rows[iNum][7].ToString();
                        txtT.Text = dts.Rows[iNum][8].ToString();
                        txtAn.Text = dts.Rows[iNum][9].ToString();
                        txtSx.Text = dts.Rows[iNum][10].ToString();
                        txtSy.Text = dts.Rows[iNum][11].ToString();
                        txtTx.Text = dts.Rows[iNum][12].ToString();
                        txtTy.Text = dts.Rows[iNum][13].ToString();
                        txtSm.Text = dts.Rows[iNum][14].ToString();
                        str64 = dts.Rows[iNum][15].ToString();
                        dwg1 = dts.Rows[iNum][16].ToString();

                        imgBig.Source = wmfBitmap(str64, 272, 164);
                        BytCadW(dwg1, xCAD.dwgPath01);
                    }
                    break;
            }
            // Records the loaded name. btnDEL_Click deletes this one even after the mouse has
            // moved to other items.
            dataName = xcName;
            ((((lsvRight.SelectedItem as ListBoxItem).Content as Border).FindName("stp")) as StackPanel).Background = Brushes.DodgerBlue;
        }
        /// <summary>
        /// 二进制位字符串写出为图形文件。
        /// </summary>
        /// <param name="text">图形二进制值</param>
        /// <param name="strPath">文件名</param>
        public static void BytCadW(string text, string strPath)
        {
            try
            {
                // The regex takes the first run of whole 8-character groups, and Captures keeps
                // every repeat: "0000010111111111" gives "00000101" and "11111111", which become
                // bytes 5 and 255. Characters after the last complete group are dropped.
                CaptureCollection cs = Regex.Match(text, @"([01]{8})+").Groups[1].Captures;
                // If no group is found, the array is empty and a zero-byte file is written.
                byte[] data = new byte[cs.Count];
                for (int i = 0; i < cs.Count; i++)
                {
                    data[i] = Convert.ToByte(cs[i].Value, 2);
                }
                // FileMode.Create replaces any file already at the path.
                FileStream fs2 = new FileStream(strPath, FileMode.Create);
                int count = data.Length;
                fs2.Write(data, 0, count);
                fs2.Close();
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing folder, is shown in a message box and not passed
                // on, so the caller carries on.
                MessageBox.Show("该本地功能需要配合桌面版使用，可在易云交流群文件下载最新版，QQ群：123456789\n" + ex.Message);
            }

        }
        /// <summary>
        /// The context menu entry goes through the same confirm-and-delete path as the delete
        /// button.
        /// </summary>
        private void rMenuClick()
        {
            delcad();
        }
        /// <summary>
        /// 图形转为base64码
        /// </summary>
        public static string ImgToBase64()
        {
            try
            {
                // Reads the WMF that the CAD step exports at wmfPath with ".wmf" added.
                FileStream filestream = new FileStream(xCAD.wmfPath + ".wmf", FileMode.Open);
                byte[] arr = new byte[filestream.Length];
                filestream.Read(arr, 0, (int)filestream.Length);
                filestream.Close();
                String base64 = Convert.ToBase64String(arr);
                // The file is deleted after reading, so a second call with no new export fails to
                // open it and returns the fallback image.
                File.Delete(xCAD.wmfPath + ".wmf");
                return base64;
            }
            catch
            {
                // Any failure to open, read or delete the file returns this built-in base64 image
                // instead, so callers always get text that wmfBitmap can decode.
                return "183GmgAAAAAAAPh/9EqAOgAAAACdWAEACQAAA/sDAAAEAAUCAAAAAAQAAAADAQgABQAAAAsCAAAAAAUAAAAMAvRK+H8FAgAA9wAAAwABAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAQAAAA0AgAAAwAAADUABAAAADQCAAADAAAANQAFAAAABAENAAAABQAAAAIBAQAAAAgAAAD6AgAAAAAAAAAAAAAEAAAALQEBAAcAAAD8AgEAAAAAAAAABAAAAC0BAgAOAAAAJAMFAIIc8AfdZ/AH3WeeQIIcnkCCHPAHBwAAAPwCAAD///8AAAAEAAAALQEDAAgAAAAlAwIA3WeeQN1n8AcOAAAAJQMFAIst4CIWLpcloC7gIisvlyW1L+AiDgAAACUDBQCFMOAiDzGXJZkx4CIkMpclrjLgIg4AAAAlAwUAfjPgIgg0lyWTNOAiHTWXJag14CIMAAAAJQMEAJo2NCV3NmUlmjaXJb02ZSUKAAAAJQMDANE3lyXRN4UhkzmFIQgAAAAlAwIA0Td1I+Y4dSMKAAAAJQMDAEA6lyVVO4UhajyXJQgAAAAlAwIAqDo8JAI8PCQoAAAAJQMSAEE/fSIePxoi2T63IZQ+hSEJPoUhxD23IX89GiJcPX0iOj0SIzo9CiRcPZ8kfz0CJcQ9ZSUJPpcllD6XJdk+ZSUePwIlQT+fJAoAAAAlAwMAEECXJSVBhSE6QpclCAAAACUDAgB4QDwk0kE8JAQAAAAtAQIAHgAAACQDDQAKQ5clCkOFIfxDhSFkRLchqUQaIsxEfSLuRBIj7kQKJMxEnySpRAIlZERlJfxDlyUKQ5clBAAAAC0BAwAKAAAAJQMDAOFFlyXhRYUhokeFIQgAAAAlAwIA4UV1I/VGdSMIAAAAJQMCAOFFlyWiR5clDAAAACUDBACVSDQlckhlJZVIlyW3SGUlKAAAACUDEgDTS30isUsaImtLtyEmS4UhnEqFIVdKtyERShoi70l9IsxJEiPMSQok70mfJBFKAiVXSmUlnEqXJSZLlyVrS2UlsUsCJdNLnyQEAAAALQECAC4AAAAkAxUAc02FIS1NtyHoTBoixkx9IqNMEiOjTAokxkyfJOhMAiUtTWUlc02XJf1NlyVCTmUlh04CJapOnyTNTgokzU4SI6pOfSKHThoiQk63If1NhSFzTYUhBAAAAC0BAwAOAAAAJQMFAJxPlyWcT4UhsVCXJcZRhSHGUZclDAAAACUDBAD9UjQl21JlJf1SlyUgU2UlKAAAACUDEgA8Vn0iGVYaItRVtyGPVYUhBVWFIb9UtyF6VBoiWFR9IjVUEiM1VAokWFSfJHpUAiW/VGUlBVWXJY9VlyXUVWUlGVYCJTxWnyQMAAAAJQMEAAxXlyUMV4Uh8FiXJfBYhSEDAAAAAAA=";
            }
        }
        /// <summary>
        /// 图形数据转为照片
        /// </summary>
        /// <param name="text">二进制数据</param>
        /// <param name="w">图片宽度</param>
        /// <param name="h">图片高度</param>
        public ImageSource wmfBitmap(string text, int w, int h)
        {
            // Decodes the base64 text into a GDI+ metafile. Text that is not valid base64 throws
            // to the caller.
            using var metaFile = new Metafile(new MemoryStream(Convert.FromBase64String(text)));
            int hs, ws;
            // Fits the image inside w×h while keeping its shape, using integer division. With
            // w=272, a 400×200 metafile gives 272×136; with h=164, a 200×400 one gives 82×164.
            if (metaFile.Width > metaFile.Height)
            {
                hs = metaFile.Height * w / metaFile.Width;
                ws = w;
            }
            else
            {
                hs = h;
                ws = metaFile.Width * h / metaFile.Height;
            }
            // GetThumbnailImage requires an abort delegate; ThumbnailCallback always answers
            // false.
            var callback = new System.Drawing.Image.GetThumbnailImageAbort(ThumbnailCallback);
            using var thumbnail = metaFile.GetThumbnailImage(ws, hs, callback, IntPtr.Zero);
            using var newMetaFile = new System.Drawing.Bitmap(thumbnail);
            // GetHbitmap creates a GDI bitmap handle that the garbage collector does not free.
            IntPtr hBitmap = newMetaFile.GetHbitmap();
            try
            {
                // Converts the GDI bitmap into a WPF ImageSource that WPF image controls can show.
                return Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                // Runs even if the conversion throws, so the GDI handle is freed either way.
                DeleteObject(hBitmap);
            }
        }
        /// <summary>
        /// Delegate target for GetThumbnailImage; returning false tells it not to stop early.
        /// </summary>
        public bool ThumbnailCallback()
        {
            return false;
        }
        //载入主窗体
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // readINI runs first. A missing config.ini throws into the catch below, which
                // closes the window.
                readINI();
                string path = AppDomain.CurrentDomain.BaseDirectory;
                // Every connection in this window passes this password to SetPassword.
                xCAD.dbPassword = "<database-password>";
                // Temp paths under the program folder: BytCadW writes the drawing to dwgPath01,
                // and ImgToBase64 reads wmfPath plus ".wmf".
                xCAD.dwgPath01 = path + "temp\\cad1.dwg";
                xCAD.wmfPath = path + "temp\\view";
                //左侧widget
                List<string> itemList = new List<string> { "铝立柱", "钢立柱", "铝横梁", "钢横梁", "地区参数" };
                // The order of these names fixes the SelectedIndex values that
                // lsbLeft_SelectionChanged switches on: 0–3 for profiles, 4 for regions.
                foreach (string item in itemList)
                {
                    ListBoxItem lbi = new ListBoxItem();
                    lbi.Content = item;
                    lbi.Margin = new Thickness(0, 0, 0, 1);
                    lbi.Height = 30;
                    lbi.HorizontalContentAlignment = HorizontalAlignment.Center;
                    lbi.Background = Brushes.Gainsboro;
                    lsbLeft.Items.Add(lbi);
                }
                // Changing the selection from none to 0 raises SelectionChanged, which loads the
                // aluminium column list straight away.
                lsbLeft.SelectedIndex = 0;
            }
            catch
            {
                MessageBox.Show("该本地功能需要配合桌面版使用，可在易云交流群文件下载最新版，QQ群：123456789");
                this.Close();
            }

        }
        /// <summary>
        /// 读取本地数据库目录
        /// </summary>
        public void readINI()
        {
            // A relative "config.ini" is resolved against the current working directory.
            FileStream fs = new FileStream("config.ini", FileMode.Open);
            StreamReader sr = new StreamReader(fs);
            // The whole file text is taken as the database path; Oxml writes it in the same
            // single-value form.
            xCAD.dbPath = sr.ReadToEnd();
            fs.Flush();
            fs.Close();
            sr.Close();
        }
        private void lsbLeft_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Panels are removed before being added back, because a WPF element cannot be added to
            // a second parent. Removing a grid that is not present does nothing.
            grid2.Children.Clear();
            grdHome.Children.Remove(grdXC);
            grdHome.Children.Remove(cityGrid);
            switch (lsbLeft.SelectedIndex)
            {
                case 0:
                    {
                        // Each profile case sets the category, shows the item list and the profile
                        // form, and loads the matching rows.
                        leftFL = "铝立柱";
                        grid2.Width = 560;
                        grid2.Children.Add(lsvRight);
                        grdHome.Children.Add(grdXC);
                        lsvLoad("select * from LZXC where dxd_id='2'", "立柱");
                    }
                    break;
                case 1:
                    {
                        leftFL = "钢立柱";
                        grid2.Width = 560;
                        grid2.Children.Add(lsvRight);
                        grdHome.Children.Add(grdXC);
                        lsvLoad("select * from LZXC where dxd_id='1'", "立柱");
                    }
                    break;
                case 2:
                    {
                        leftFL = "铝横梁";
                        grid2.Width = 560;
                        grid2.Children.Add(lsvRight);
                        grdHome.Children.Add(grdXC);
                        lsvLoad("select * from HLXC where dxd_id='2'", "横梁");
                    }
                    break;
                case 3:
                    {
                        leftFL = "钢横梁";
                        grid2.Width = 560;
                        grid2.Children.Add(lsvRight);
                        grdHome.Children.Add(grdXC);
                        lsvLoad("select * from HLXC where dxd_id='1'", "横梁");
                    }
                    break;
                case 4:
                    {
                        // The region panel takes the wider layout, leaves lsvRight out and does
                        // not touch leftFL.
                        grid2.Width = 840;
                        grdHome.Children.Add(cityGrid);
                    }
                    break;
                default:
                    break;
            }
        }
        //数据库管理-保存数据库
        private void imgOUTPUT_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user save a copy of the current database file.
            SaveFileDialog sfd = new SaveFileDialog
            {
                Filter = "幕墙易数据库(*.db)|*.db",
                FileName = "幕墙易本地数据库"
            };
            //打开与保存
            if (sfd.ShowDialog() == true)
            {
                string fname = sfd.FileName;
                // Copies the file named by dbPath and overwrites any file already at the chosen
                // name.
                File.Copy(xCAD.dbPath, fname, true);
            }
        }
        /// <summary>
        /// 重新选择数据库路径
        /// </summary>
        public void Oxml()
        {
            // Lets the user pick another database file and stores its path for later starts.
            OpenFileDialog ofd = new OpenFileDialog
            {
                Filter = "幕墙易数据库(*.db)|*.db"
            };
            if (ofd.ShowDialog() == true)
            {
                xCAD.dbPath = ofd.FileName;
                // Writes only the path, replacing the file, so readINI reads it back as the whole
                // text.
                using (StreamWriter sw = new StreamWriter("config.ini", false, Encoding.UTF8))
                {
                    sw.Write(xCAD.dbPath);
                    sw.Flush();
                    sw.Close();
                }
            }
            else
            {
                // On cancel, the path is read again from config.ini, keeping dbPath matched with
                // the stored value.
                readINI();
            }
        }
        //数据库管理-打开数据库
        private void imgINPUT_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Oxml();
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // Help text naming the seismic and load codes the regional values come from.
            txbCitys.Text = "地区参数：\n《建筑抗震设计规范》GB50011-2010 附录A 、《建筑结构荷载规范》GB50009-2012 附录E\n如果是规范中未明示的地区可参考相邻或环境气候相似的城市，填写完整后可点击保存至数据库供下次使用。";
        }

        private void cmbDQCS_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataTable dts2 = new DataTable();
            // SelectedItem can be null, for example after the list is replaced when the drop-down
            // opens; no query is run then.
            if (cmbDQCS.SelectedItem != null)
            {
                using (var sqlite3 = new SQLiteConnection("Data Source =" + xCAD.dbPath))
                {
                    sqlite3.SetPassword(xCAD.dbPassword);
                    sqlite3.Open();
                    var cmds = new SQLiteCommand(sqlite3);
                    // The city is passed as a parameter and not pasted into the SQL text.
                    cmds.CommandText = "select * from dqcs where dxd_city=@city";
                    cmds.Parameters.AddWithValue("@city", cmbDQCS.SelectedItem.ToString());
                    var adpts = new SQLiteDataAdapter() { SelectCommand = cmds };
                    adpts.Fill(dts2);
                }
                // Only the first matching row is used. Positions 1–9 hold the values in the order
                // of btnSAVE2_Click's insert columns after dxd_city.
                if (dts2.Rows.Count != 0)
                {
                    // Column 1 holds the 50-year wind pressure, 2 the 100-year wind pressure, 7
                    // and 8 the 50- and 100-year snow pressures.
                    txtJBFY50.Text = dts2.Rows[0][1].ToString();
                    txtJBFY100.Text = dts2.Rows[0][2].ToString();
                    txtJBXY50.Text = dts2.Rows[0][7].ToString();
                    txtJBXY100.Text = dts2.Rows[0][8].ToString();
                    txtKZLD.Text = dts2.Rows[0][3].ToString();
                    txtDZFZJSD.Text = dts2.Rows[0][4].ToString();
                    txtAMAX.Text = dts2.Rows[0][5].ToString();
                    txtJXWC.Text = dts2.Rows[0][6].ToString();
                    txtSMcity.Text = dts2.Rows[0][9].ToString();
                    txbTitle.Text = cmbDQCS.SelectedItem.ToString() + " —— 地区幕墙设计备忘录：";
                }
                else
                    MessageBox.Show("规范列表中无此地区参数，请参考相邻地区参数！");
            }
        }

        /// <summary>
        /// Reloads every city name each time the drop-down opens, so cities saved or deleted
        /// earlier in this session show up.
        /// </summary>
        private void cmbDQCS_DropDownOpened(object sender, EventArgs e)
        {
            List<string> li = new List<string>();
            using (var myConn = new SQLiteConnection("Data Source =" + xCAD.dbPath))
            {
                myConn.SetPassword(xCAD.dbPassword);
                myConn.Open();
                // The read runs inside a transaction that is committed once all names have been
                // collected.
                using (var tran = myConn.BeginTransaction())
                {
                    using (var cmd = new SQLiteCommand(myConn)
                    {
                        Transaction = tran,
                        CommandText = "select dxd_City from dqcs"
                    })
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            li.Add(reader.GetString(0));
                        }
                    }
                    tran.Commit();
                }
            }
            // Setting a new ItemsSource replaces the whole list of choices.
            cmbDQCS.ItemsSource = li;
        }

        private void cmbDQCS_KeyDown(object sender, KeyEventArgs e)
        {
            // Opening the list on any key press shows the city choices while the user types.
            cmbDQCS.IsDropDownOpen = true;

        }

        string CITYstrsql2 = string.Empty;
        string CITYstrsql = string.Empty;
        /// <summary>
        /// Saves the regional values under the city text typed or chosen in cmbDQCS.
        /// </summary>
        private void btnSAVE2_Click(object sender, RoutedEventArgs e)
        {
            txbTitle.Text = cmbDQCS.Text + " —— 地方设计要求备注：";
            // Nothing is saved without a city name, though the title above has already been
            // changed.
            if (cmbDQCS.Text != "")
            {

                // The update looks up the row by city. SQLite table names ignore case, so DQCS and
                // dqcs are the same table.
                CITYstrsql2 = "update DQCS set dxd_city=@city,dxd_50wk=@wk50,dxd_100wk=@wk100,dxd_kz=@kz,dxd_dz=@dz,dxd_amax=@amax,dxd_wc=@wc,dxd_50sk=@sk50,dxd_100sk=@sk100,dxd_sm=@sm where dxd_city=@city";
                CITYstrsql = "insert into DQCS(dxd_city,dxd_50wk,dxd_100wk,dxd_kz,dxd_dz,dxd_amax,dxd_wc,dxd_50sk,dxd_100sk,dxd_sm) " + "Values(@city,@wk50,@wk100,@kz,@dz,@amax,@wc,@sk50,@sk100,@sm)";
                InsertPart(CITYstrsql, CITYstrsql2, new Dictionary<string, object>
                {
                    { "@city", cmbDQCS.Text },
                    { "@wk50", txtJBFY50.Text },
                    { "@wk100", txtJBFY100.Text },
                    { "@kz", txtKZLD.Text },
                    { "@dz", txtDZFZJSD.Text },
                    { "@amax", txtAMAX.Text },
                    { "@wc", txtJXWC.Text },
                    { "@sk50", txtJBXY50.Text },
                    { "@sk100", txtJBXY100.Text },
                    { "@sm", txtSMcity.Text }
                });

            }
        }
        /// <summary>
        /// Overload for SQL with no parameters.
        /// </summary>
        public void InsertPart(string strsql, string strsql2)
        {
            InsertPart(strsql, strsql2, null);
        }
        /// <summary>
        /// Tries the insert first; on a constraint failure it asks whether to overwrite with the
        /// update SQL, using the same parameter values.
        /// </summary>
        private void InsertPart(string strsql, string strsql2, Dictionary<string, object> values)
        {
            using (var myConn = new SQLiteConnection("Data Source =" + xCAD.dbPath))
            {
                myConn.SetPassword(xCAD.dbPassword);
                myConn.Open();
                try
                {
                    var insertsql = new SQLiteCommand(strsql, myConn);
                    AddParameters(insertsql, values);
                    insertsql.ExecuteNonQuery();
                }
                catch (SQLiteException ex) when (ex.ResultCode == SQLiteErrorCode.Constraint)
                {
                    if (MessageBox.Show("未保存，请检查名称是否重复！选择[是]覆盖保存，[否]返回修改。", "提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        var insertsql2 = new SQLiteCommand(strsql2, myConn);
                        AddParameters(insertsql2, values);
                        insertsql2.ExecuteNonQuery();
                    }
                    else
                    {
                        // Returning here skips the success message.
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // Any other database error is shown and nothing is saved.
                    MessageBox.Show("未保存：" + ex.Message);
                    return;
                }
                // Reached after a successful insert or a confirmed overwrite.
                MessageBox.Show("数据保存成功！");
            }
        }
        /// <summary>
        /// Adds each dictionary entry as a named parameter. A null dictionary adds none.
        /// </summary>
        private static void AddParameters(SQLiteCommand cmd, Dictionary<string, object> values)
        {
            if (values == null)
                return;
            foreach (var item in values)
            {
                cmd.Parameters.AddWithValue(item.Key, item.Value);
            }
        }

        private void btnCOPY2_Click(object sender, RoutedEventArgs e)
        {
            //粘贴板复制
            System.Windows.Clipboard.SetDataObject("================查询依据====================\r\n《建筑抗震设计规范》GB50011-2010 附录A\r\n《建筑结构荷载规范》GB50009-2012 附录E\r\n============================================\r\n城市：            " + cmbDQCS.Text + "\r\n50年基本风压：    " + txtJBFY50.Text + "kN/m²\r\n100年基本风压：   " + txtJBFY100.Text + "kN/m²\r\n50年基本雪压：    " + txtJBXY50.Text + "kN/m²\r\n100年基本雪压：   " + txtJBXY100.Text + "kN/m²\r\n抗震烈度：        " + txtKZLD.Text + "\r\n地震峰值加速度：  " + txtDZFZJSD.Text + "\r\nαmax：           " + txtAMAX.Text + "\r\n极限温差：        " + txtJXWC.Text + "℃\r\n============================================", true);
            // The copied text adds units and the two code references around the field values.
            MessageBox.Show("复制成功!");
        }

        private void btnDEL2_Click(object sender, RoutedEventArgs e)
        {
            // Deletes the region row named by the combo box text after confirmation. The city list
            // refreshes the next time the drop-down opens.
            if (MessageBox.Show("本次删除操作将不可恢复。\n是否继续删除“" + cmbDQCS.Text + "”？", "注意！", MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
            {
                delSqldata("delete from DQCS where dxd_city=@city", new Dictionary<string, object> { { "@city", cmbDQCS.Text } });
                MessageBox.Show("已删除。");
            }
        }

        /// <summary>
        /// Overload for delete SQL with no parameters.
        /// </summary>
        public void delSqldata(string text)
        {
            delSqldata(text, null);
        }
        /// <summary>
        /// Has no error handling, so database errors reach the calling click handler.
        /// </summary>
        private void delSqldata(string text, Dictionary<string, object> values)
        {
            using (var myConn = new SQLiteConnection("Data Source =" + xCAD.dbPath))
            {
                myConn.SetPassword(xCAD.dbPassword);
                myConn.Open();
                var delsql = new SQLiteCommand(text, myConn);
                AddParameters(delsql, values);
                delsql.ExecuteNonQuery();
            }
        }

        private void btnOK2_Click(object sender, RoutedEventArgs e)
        {
            // Joins 9 values in a fixed order with ♣: city, 50- and 100-year wind pressure, 50-
            // and 100-year snow pressure, seismic intensity, peak ground acceleration, αmax and
            // extreme temperature difference. The remarks box is not included.
            cadVALUE = cmbDQCS.Text + "♣" + txtJBFY50.Text + "♣" + txtJBFY100.Text + "♣" + txtJBXY50.Text + "♣" + txtJBXY100.Text + "♣" + txtKZLD.Text + "♣" + txtDZFZJSD.Text + "♣" + txtAMAX.Text + "♣" + txtJXWC.Text;
            DialogResult = true;
        }
    }
}
