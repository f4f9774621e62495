/*
 * Lets the user look up, edit, save, delete, copy and hand on the regional wind, snow, seismic and
 * temperature parameters for one city, stored in the dqcs table of a password-protected SQLite
 * database. The city list is read from the database each time the combo box opens. Choosing a city
 * fills the text boxes from its row. The save, delete and OK buttons act on whatever those boxes
 * hold at that moment, keyed by the combo box text. Every database action opens and disposes its
 * own connection from xCAD.dbPath and xCAD.dbPassword, so no connection is shared between
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace TortaTix
{
    /// <summary>
    /// cityset.xaml 的交互逻辑
    /// </summary>
    public partial class citySET : UserControl
    {
        public citySET()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both SQL strings are set in btnSAVE_Click just before they are passed to InsertPart;
        /// nothing else reads them.
        /// </summary>
        string strsql2 = string.Empty;
        string strsql = string.Empty;

        /// <summary>
        /// Fills the note area with the two standards the stored values come from, GB50011-2010
        /// Appendix A and GB50009-2012 Appendix E.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            txbCitys.Text = "地区参数：\n《建筑抗震设计规范》GB50011-2010 附录A 、《建筑结构荷载规范》GB50009-2012 附录E\n如果是规范中未明示的地区可参考相邻或环境气候相似的城市，填写完整后可点击保存至数据库供下次使用。";
        }

        /// <summary>
        /// Nothing happens when no item is selected. Otherwise the matching row is loaded into a
        /// DataTable, and only its first row is used.
        /// </summary>
        private void cmbDQCS_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            if (cmbDQCS.SelectedItem != null)
            {
                using (SQLiteConnection cnn = new SQLiteConnection("Data Source =" + xCAD.dbPath))
                {
                    cnn.SetPassword(xCAD.dbPassword);
                    cnn.Open();
                    SQLiteCommand cmd = new SQLiteCommand(cnn);
                    cmd.CommandText = "select * from dqcs where dxd_city=@city";
                    cmd.Parameters.AddWithValue("@city", cmbDQCS.SelectedItem.ToString());
                    SQLiteDataAdapter sDA = new SQLiteDataAdapter();
                    sDA.SelectCommand = cmd;
                    sDA.Fill(dt);
                }
                if (dt.Rows.Count != 0)
                {
                    // Columns are read by position, so this mapping depends on the table's column
                    // order. Indexes 1 and 2 go to the 50- and 100-year wind boxes, 7 and 8 to the
                    // snow boxes, 3 to 6 to the seismic and temperature boxes, and 9 to the notes.
                    // This pairs each box with the same column name that CityParameters binds it
                    // to on save.
                    txtJBFY50.Text = dt.Rows[0][1].ToString();
                    txtJBFY100.Text = dt.Rows[0][2].ToString();
                    txtJBXY50.Text = dt.Rows[0][7].ToString();
                    txtJBXY100.Text = dt.Rows[0][8].ToString();
                    txtKZLD.Text = dt.Rows[0][3].ToString();
                    txtDZFZJSD.Text = dt.Rows[0][4].ToString();
                    txtAMAX.Text = dt.Rows[0][5].ToString();
                    txtJXWC.Text = dt.Rows[0][6].ToString();
                    txtSM.Text = dt.Rows[0][9].ToString();
                    txbTitle.Text = cmbDQCS.SelectedItem.ToString() + " —— 地区幕墙设计备忘录：";
                }
                else
                {
                    // The text boxes are not cleared, so they still show the previously loaded
                    // city's values.
                    MessageBox.Show("规范列表中无此地区参数，请参考相邻地区参数！"); return;
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole list each time the list opens, so cities saved or deleted since the
        /// last opening appear or vanish. The single read runs inside a transaction that is
        /// committed once the reader is done.
        /// </summary>
        private void cmbDQCS_DropDownOpened(object sender, EventArgs e)
        {
            List<string> dxdcity = new List<string>();
            using (SQLiteConnection cnn = new SQLiteConnection("Data Source =" + xCAD.dbPath))
            {
                cnn.SetPassword(xCAD.dbPassword);
                cnn.Open();
                using (SQLiteTransaction trans = cnn.BeginTransaction())
                {
                    using (SQLiteCommand sq = new SQLiteCommand(cnn))
                    {
                        sq.Transaction = trans;
                        sq.CommandText = "select dxd_City from dqcs";
                        using (SQLiteDataReader dataRead = sq.ExecuteReader())
                        {
                            while (dataRead.Read())
                            {
                                dxdcity.Add(dataRead.GetString(0));
                            }
                        }
                    }
                    trans.Commit();
                }
            }
            // A new list is assigned each time rather than updating the old one.
            cmbDQCS.ItemsSource = dxdcity;
        }

        /// <summary>
        /// Any key press opens the list, so the user sees the known cities while typing a name.
        /// </summary>
        private void cmbDQCS_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            cmbDQCS.IsDropDownOpen = true;
        }

        /// <summary>
        /// The city name comes from the combo box text, not the selected item. A newly typed name
        /// therefore saves as a new row. An empty name skips the save, although the title is still
        /// updated.
        /// </summary>
        private void btnSAVE_Click(object sender, RoutedEventArgs e)
        {
            txbTitle.Text = cmbDQCS.Text + " —— 地方设计要求备注：";
            if (cmbDQCS.Text != "")
            {
                // The update is only used as a fallback when the insert breaks a constraint: the city
                // name already exists. Its where clause matches on the same @city value it sets.
                strsql2 = "update DQCS set dxd_city=@city,dxd_50wk=@wk50,dxd_100wk=@wk100,dxd_kz=@kz,dxd_dz=@dz,dxd_amax=@amax,dxd_wc=@wc,dxd_50sk=@sk50,dxd_100sk=@sk100,dxd_sm=@sm where dxd_city=@city";
                strsql = "insert into DQCS(dxd_city,dxd_50wk,dxd_100wk,dxd_kz,dxd_dz,dxd_amax,dxd_wc,dxd_50sk,dxd_100sk,dxd_sm) Values(@city,@wk50,@wk100,@kz,@dz,@amax,@wc,@sk50,@sk100,@sm)";
                InsertPart(strsql, strsql2, CityParameters());
            }
        }        //保存到数据库

        /// <summary>
        /// Binds the current text of every box as a string, by name. Its order does not need to
        /// match the column order in the SQL.
        /// </summary>
        private SQLiteParameter[] CityParameters()
        {
            return new SQLiteParameter[]
            {
                new SQLiteParameter("@city", cmbDQCS.Text),
                new SQLiteParameter("@wk50", txtJBFY50.Text),
                new SQLiteParameter("@wk100", txtJBFY100.Text),
                new SQLiteParameter("@kz", txtKZLD.Text),
                new SQLiteParameter("@dz", txtDZFZJSD.Text),
                new SQLiteParameter("@amax", txtAMAX.Text),
                new SQLiteParameter("@wc", txtJXWC.Text),
                new SQLiteParameter("@sk50", txtJBXY50.Text),
                new SQLiteParameter("@sk100", txtJBXY100.Text),
                new SQLiteParameter("@sm", txtSM.Text)
            };
        }

        /// <summary>
        /// Copies each parameter's name and value onto the command, rather than attaching the given
        /// objects themselves.
        /// </summary>
        private static void AddParameters(SQLiteCommand cmd, SQLiteParameter[] parameters)
        {
            foreach (SQLiteParameter p in parameters)
            {
                cmd.Parameters.AddWithValue(p.ParameterName, p.Value);
            }
        }

        /// <summary>
        /// Overload for SQL without placeholders. It passes an empty parameter array.
        /// </summary>
        public void InsertPart(string strsql, string strsql2)                  //数据库操作(将新增数据存入数据库)
        {
            InsertPart(strsql, strsql2, new SQLiteParameter[0]);
        }

        /// <summary>
        /// Runs the insert first. Only a constraint error, such as an existing city name, leads to
        /// the overwrite prompt. Any other error shows its message and stops. An error thrown by
        /// the fallback update is not caught by the later catch clause and leaves this method.
        /// </summary>
        private void InsertPart(string strsql, string strsql2, SQLiteParameter[] parameters)
        {
            using (SQLiteConnection cnn = new SQLiteConnection("Data Source =" + xCAD.dbPath))
            {
                cnn.SetPassword(xCAD.dbPassword);
                cnn.Open();
                try
                {
                    SQLiteCommand cmd = new SQLiteCommand(strsql, cnn);
                    AddParameters(cmd, parameters);
                    cmd.ExecuteNonQuery();
                }
                catch (SQLiteException ex) when (ex.ResultCode == SQLiteErrorCode.Constraint)
                {
                    if (MessageBox.Show("未保存，请检查名称是否重复！选择[是]覆盖保存，[否]返回修改。", "提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        // The update runs on the still-open connection, with the same parameter
                        // values as the failed insert.
                        SQLiteCommand cmd = new SQLiteCommand(strsql2, cnn);
                        AddParameters(cmd, parameters);
                        cmd.ExecuteNonQuery();
                    }
                    else return;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("未保存：" + ex.Message); return;
                }
                // Reached only after the insert succeeds or the user chooses to overwrite;
                // choosing No, or another error, returns before this.
                MessageBox.Show("数据保存成功！");
            }
        }

        /// <summary>
        /// Copies a fixed-format summary of the current values, with their units, to the clipboard.
        /// The notes box is not included. Passing true keeps the data on the clipboard after the
        /// application exits.
        /// </summary>
        private void btnCOPY_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Clipboard.SetDataObject("================查询依据====================\r\n《建筑抗震设计规范》GB50011-2010 附录A\r\n《建筑结构荷载规范》GB50009-2012 附录E\r\n============================================\r\n城市：            " + cmbDQCS.Text + "\r\n50年基本风压：    " + txtJBFY50.Text + "kN/m²\r\n100年基本风压：   " + txtJBFY100.Text + "kN/m²\r\n50年基本雪压：    " + txtJBXY50.Text + "kN/m²\r\n100年基本雪压：   " + txtJBXY100.Text + "kN/m²\r\n抗震烈度：        " + txtKZLD.Text + "\r\n地震峰值加速度：  " + txtDZFZJSD.Text + "\r\nαmax：           " + txtAMAX.Text + "\r\n极限温差：        " + txtJXWC.Text + "℃\r\n============================================", true);
            MessageBox.Show("复制成功!");
        }

        /// <summary>
        /// Deletes by the combo box text once the user confirms. The "deleted" message appears
        /// whether or not any row matched, because the affected-row count is not checked.
        /// </summary>
        private void btnDEL_Click(object sender, RoutedEventArgs e)
        {
            if (System.Windows.MessageBox.Show("本次删除操作将不可恢复。\n是否继续删除“" + cmbDQCS.Text + "”？", "注意！", MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
            {
                delSqldata("delete from DQCS where dxd_city=@city", new SQLiteParameter[] { new SQLiteParameter("@city", cmbDQCS.Text) }); MessageBox.Show("已删除。");
            }
        }

        /// <summary>
        /// Overload for delete statements without placeholders.
        /// </summary>
        public void delSqldata(string text)                                 //数据库操作(删除)
        {
            delSqldata(text, new SQLiteParameter[0]);
        }

        /// <summary>
        /// Errors are not caught here; they propagate to the caller.
        /// </summary>
        private void delSqldata(string text, SQLiteParameter[] parameters)
        {
            using (SQLiteConnection cnn = new SQLiteConnection("Data Source =" + xCAD.dbPath))
            {
                cnn.SetPassword(xCAD.dbPassword);
                cnn.Open();
                SQLiteCommand cmd = new SQLiteCommand(text, cnn);
                AddParameters(cmd, parameters);
                cmd.ExecuteNonQuery();
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Joins nine values with ♣ in a fixed order: city, 50- and 100-year wind, 50- and
            // 100-year snow, intensity, peak acceleration, αmax and temperature difference. The
            // notes are left out. A ♣ typed into any box would shift every field after it.
            MainWindow.cadVALUE = cmbDQCS.Text + "♣"+txtJBFY50.Text + "♣" + txtJBFY100.Text + "♣" + txtJBXY50.Text + "♣" + txtJBXY100.Text + "♣" + txtKZLD.Text + "♣" + txtDZFZJSD.Text + "♣" + txtAMAX.Text + "♣" + txtJXWC.Text;
            // The window that holds this control closes as answered, as MainWindow.btnOK2_Click does
            // for its own city panel.
            Window.GetWindow(this).DialogResult = true;
        }
    }
}
