using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using TortaTix;
using wcad;
namespace AutoCAD_ActiveX
{
    /// <summary>
    /// Script-creatable user control, reached by ProgId. It reports its options through
    /// IObjectSafety and exposes the section-data methods below to the host.
    /// </summary>
    [ProgId("CAD_ActiveX.SADIX")]
    [Guid("F3F49E5A-18FA-477F-B77A-970E8C0967A5")]
    [ComVisible(true)]
	public class SADIX:UserControl, IObjectSafety
	{
        private bool _fSafeForScripting = true;
        private bool _fSafeForInitializing = true;

        private const string _IID_IDispatch = "{00020400-0000-0000-C000-000000000046}";
        private const string _IID_IDispatchEx = "{A6EF9860-C720-11D0-9337-00A0C90DCAA9}";
        private const string _IID_IPersistStorage = "{0000010A-0000-0000-C000-000000000046}";
        private const string _IID_IPersistStream = "{00000109-0000-0000-C000-000000000046}";
        private const string _IID_IPersistPropertyBag = "{37D84F60-42CB-11CE-8135-00AA004BB851}";
        private const int INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001;
        private const int INTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002;
        private const int S_OK = 0;
        private const int E_FAIL = unchecked((int)0x80004005);
        private const int E_NOINTERFACE = unchecked((int)0x80004002);

        private IContainer components;

        /// <summary>
        /// Built once per instance from the loaded assembly's folder, so acadb.db must sit beside
        /// the control's DLL rather than the host's working directory.
        /// </summary>
        string strPath = Path.Combine(Path.GetDirectoryName(typeof(SADIX).Assembly.Location), "acadb.db");
        public SADIX()
		{	
			InitializeComponent();
		}

        /// <summary>
        /// Blocks until the window closes, then returns the static value that only the OK buttons
        /// set. If the window is closed without OK, this returns whatever an earlier call left
        /// there, or null on the first call.
        /// </summary>
        public string newwinX()
        {
            MainWindow nMWindow = new MainWindow();
            nMWindow.ShowDialog();
            return MainWindow.cadVALUE;
        }

        /// <summary>
        /// Result is nine comma-terminated numbers followed by the image as base64:
        /// "Ix,Iy,Wx1,Wx2,Wy1,Wy2,Sx,Sy,area,&lt;base64&gt;". The values are read from webcad's
        /// static fields after RegionTxt fills them.
        /// </summary>
        public object GetVal()
        {
            string valStr, valIMG = string.Empty;
            webcad wcads = new webcad();
            wcads.RegionTxt();
            valStr = webcad.valIx.ToString() + "," + webcad.valIy.ToString() + "," + webcad.valWx1.ToString() + "," + webcad.valWx2.ToString() + "," + webcad.valWy1.ToString()
                + "," + webcad.valWy2.ToString() + "," + webcad.valSx.ToString() + "," + webcad.valSy.ToString() + "," + webcad.area.ToString() + ",";
            // With a nonzero Ix, an image failure propagates to the caller. With Ix of zero, a
            // failure is swallowed and the embedded fallback image string is returned instead.
            if (webcad.valIx != 0)
            {
                valIMG = webcad.ImgToBase64();
            }
            else
            {
                try
                {
                    valIMG = webcad.ImgToBase64();
                }
                catch 
                {
                    valIMG = "183GmgAAAAAAAPh/9EqAOgAAAACdWAEACQAAA/sDAAAEAAUCAAAAAAQAAAADAQgABQAAAAsCAAAAAAUAAAAMAvRK+H8FAgAA9wAAAwABAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAQAAAA0AgAAAwAAADUABAAAADQCAAADAAAANQAFAAAABAENAAAABQAAAAIBAQAAAAgAAAD6AgAAAAAAAAAAAAAEAAAALQEBAAcAAAD8AgEAAAAAAAAABAAAAC0BAgAOAAAAJAMFAIIc8AfdZ/AH3WeeQIIcnkCCHPAHBwAAAPwCAAD///8AAAAEAAAALQEDAAgAAAAlAwIA3WeeQN1n8AcOAAAAJQMFAIst4CIWLpcloC7gIisvlyW1L+AiDgAAACUDBQCFMOAiDzGXJZkx4CIkMpclrjLgIg4AAAAlAwUAfjPgIgg0lyWTNOAiHTWXJag14CIMAAAAJQMEAJo2NCV3NmUlmjaXJb02ZSUKAAAAJQMDANE3lyXRN4UhkzmFIQgAAAAlAwIA0Td1I+Y4dSMKAAAAJQMDAEA6lyVVO4UhajyXJQgAAAAlAwIAqDo8JAI8PCQoAAAAJQMSAEE/fSIePxoi2T63IZQ+hSEJPoUhxD23IX89GiJcPX0iOj0SIzo9CiRcPZ8kfz0CJcQ9ZSUJPpcllD6XJdk+ZSUePwIlQT+fJAoAAAAlAwMAEECXJSVBhSE6QpclCAAAACUDAgB4QDwk0kE8JAQAAAAtAQIAHgAAACQDDQAKQ5clCkOFIfxDhSFkRLchqUQaIsxEfSLuRBIj7kQKJMxEnySpRAIlZERlJfxDlyUKQ5clBAAAAC0BAwAKAAAAJQMDAOFFlyXhRYUhokeFIQgAAAAlAwIA4UV1I/VGdSMIAAAAJQMCAOFFlyWiR5clDAAAACUDBACVSDQlckhlJZVIlyW3SGUlKAAAACUDEgDTS30isUsaImtLtyEmS4UhnEqFIVdKtyERShoi70l9IsxJEiPMSQok70mfJBFKAiVXSmUlnEqXJSZLlyVrS2UlsUsCJdNLnyQEAAAALQECAC4AAAAkAxUAc02FIS1NtyHoTBoixkx9IqNMEiOjTAokxkyfJOhMAiUtTWUlc02XJf1NlyVCTmUlh04CJapOnyTNTgokzU4SI6pOfSKHThoiQk63If1NhSFzTYUhBAAAAC0BAwAOAAAAJQMFAJxPlyWcT4UhsVCXJcZRhSHGUZclDAAAACUDBAD9UjQl21JlJf1SlyUgU2UlKAAAACUDEgA8Vn0iGVYaItRVtyGPVYUhBVWFIb9UtyF6VBoiWFR9IjVUEiM1VAokWFSfJHpUAiW/VGUlBVWXJY9VlyXUVWUlGVYCJTxWnyQMAAAAJQMEAAxXlyUMV4Uh8FiXJfBYhSEDAAAAAAA=";
                }
            }
            
            valStr += valIMG;
            return valStr;
        }

        /// <summary>
        /// Same layout as GetVal, but filled by RegionTxt2, and Wx2 comes before Wx1.
        /// </summary>
        public object GetVal2(double L, double c)
        {
            string valStr, valIMG = string.Empty;
            webcad wcads = new webcad();
            wcads.RegionTxt2(L, c);
            valStr = webcad.valIx.ToString() + "," + webcad.valIy.ToString() + "," + webcad.valWx2.ToString() + "," + webcad.valWx1.ToString() + "," + webcad.valWy1.ToString()
    + "," + webcad.valWy2.ToString() + "," + webcad.valSx.ToString() + "," + webcad.valSy.ToString() + "," + webcad.area.ToString() + ",";
            if (webcad.valIx != 0)
            {
                valIMG = webcad.ImgToBase64();
            }
            else
            {
                try
                {
                    valIMG = webcad.ImgToBase64();
                }
                catch
                {
                    valIMG = "183GmgAAAAAAAPh/9EqAOgAAAACdWAEACQAAA/sDAAAEAAUCAAAAAAQAAAADAQgABQAAAAsCAAAAAAUAAAAMAvRK+H8FAgAA9wAAAwABAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAQAAAA0AgAAAwAAADUABAAAADQCAAADAAAANQAFAAAABAENAAAABQAAAAIBAQAAAAgAAAD6AgAAAAAAAAAAAAAEAAAALQEBAAcAAAD8AgEAAAAAAAAABAAAAC0BAgAOAAAAJAMFAIIc8AfdZ/AH3WeeQIIcnkCCHPAHBwAAAPwCAAD///8AAAAEAAAALQEDAAgAAAAlAwIA3WeeQN1n8AcOAAAAJQMFAIst4CIWLpcloC7gIisvlyW1L+AiDgAAACUDBQCFMOAiDzGXJZkx4CIkMpclrjLgIg4AAAAlAwUAfjPgIgg0lyWTNOAiHTWXJag14CIMAAAAJQMEAJo2NCV3NmUlmjaXJb02ZSUKAAAAJQMDANE3lyXRN4UhkzmFIQgAAAAlAwIA0Td1I+Y4dSMKAAAAJQMDAEA6lyVVO4UhajyXJQgAAAAlAwIAqDo8JAI8PCQoAAAAJQMSAEE/fSIePxoi2T63IZQ+hSEJPoUhxD23IX89GiJcPX0iOj0SIzo9CiRcPZ8kfz0CJcQ9ZSUJPpcllD6XJdk+ZSUePwIlQT+fJAoAAAAlAwMAEECXJSVBhSE6QpclCAAAACUDAgB4QDwk0kE8JAQAAAAtAQIAHgAAACQDDQAKQ5clCkOFIfxDhSFkRLchqUQaIsxEfSLuRBIj7kQKJMxEnySpRAIlZERlJfxDlyUKQ5clBAAAAC0BAwAKAAAAJQMDAOFFlyXhRYUhokeFIQgAAAAlAwIA4UV1I/VGdSMIAAAAJQMCAOFFlyWiR5clDAAAACUDBACVSDQlckhlJZVIlyW3SGUlKAAAACUDEgDTS30isUsaImtLtyEmS4UhnEqFIVdKtyERShoi70l9IsxJEiPMSQok70mfJBFKAiVXSmUlnEqXJSZLlyVrS2UlsUsCJdNLnyQEAAAALQECAC4AAAAkAxUAc02FIS1NtyHoTBoixkx9IqNMEiOjTAokxkyfJOhMAiUtTWUlc02XJf1NlyVCTmUlh04CJapOnyTNTgokzU4SI6pOfSKHThoiQk63If1NhSFzTYUhBAAAAC0BAwAOAAAAJQMFAJxPlyWcT4UhsVCXJcZRhSHGUZclDAAAACUDBAD9UjQl21JlJf1SlyUgU2UlKAAAACUDEgA8Vn0iGVYaItRVtyGPVYUhBVWFIb9UtyF6VBoiWFR9IjVUEiM1VAokWFSfJHpUAiW/VGUlBVWXJY9VlyXUVWUlGVYCJTxWnyQMAAAAJQMEAAxXlyUMV4Uh8FiXJfBYhSEDAAAAAAA=";
                }
            }
            valStr += valIMG;
            return valStr;
        }

        public object GetVal3(double L, double c)
        {
            string valStr, valIMG = string.Empty;
            webcad wcads = new webcad();
            wcads.RegionTxt2(L, c);

            // X and Y are swapped throughout: "Iy,Ix,Wy1,Wy2,Wx2,Wx1,Sy,Sx,area,<base64>". Callers
            // must split by position with this order.
            valStr = webcad.valIy.ToString() + "," + webcad.valIx.ToString() + "," + webcad.valWy1.ToString() + "," + webcad.valWy2.ToString() + "," + webcad.valWx2.ToString()
                    + "," + webcad.valWx1.ToString() + "," + webcad.valSy.ToString() + "," + webcad.valSx.ToString() + "," + webcad.area.ToString() + ",";


            if (webcad.valIx != 0)
            {
                valIMG = webcad.ImgToBase64();
            }
            else
            {
                try
                {
                    valIMG = webcad.ImgToBase64();
                }
                catch
                {
                    valIMG = "183GmgAAAAAAAPh/9EqAOgAAAACdWAEACQAAA/sDAAAEAAUCAAAAAAQAAAADAQgABQAAAAsCAAAAAAUAAAAMAvRK+H8FAgAA9wAAAwABAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAQAAAA0AgAAAwAAADUABAAAADQCAAADAAAANQAFAAAABAENAAAABQAAAAIBAQAAAAgAAAD6AgAAAAAAAAAAAAAEAAAALQEBAAcAAAD8AgEAAAAAAAAABAAAAC0BAgAOAAAAJAMFAIIc8AfdZ/AH3WeeQIIcnkCCHPAHBwAAAPwCAAD///8AAAAEAAAALQEDAAgAAAAlAwIA3WeeQN1n8AcOAAAAJQMFAIst4CIWLpcloC7gIisvlyW1L+AiDgAAACUDBQCFMOAiDzGXJZkx4CIkMpclrjLgIg4AAAAlAwUAfjPgIgg0lyWTNOAiHTWXJag14CIMAAAAJQMEAJo2NCV3NmUlmjaXJb02ZSUKAAAAJQMDANE3lyXRN4UhkzmFIQgAAAAlAwIA0Td1I+Y4dSMKAAAAJQMDAEA6lyVVO4UhajyXJQgAAAAlAwIAqDo8JAI8PCQoAAAAJQMSAEE/fSIePxoi2T63IZQ+hSEJPoUhxD23IX89GiJcPX0iOj0SIzo9CiRcPZ8kfz0CJcQ9ZSUJPpcllD6XJdk+ZSUePwIlQT+fJAoAAAAlAwMAEECXJSVBhSE6QpclCAAAACUDAgB4QDwk0kE8JAQAAAAtAQIAHgAAACQDDQAKQ5clCkOFIfxDhSFkRLchqUQaIsxEfSLuRBIj7kQKJMxEnySpRAIlZERlJfxDlyUKQ5clBAAAAC0BAwAKAAAAJQMDAOFFlyXhRYUhokeFIQgAAAAlAwIA4UV1I/VGdSMIAAAAJQMCAOFFlyWiR5clDAAAACUDBACVSDQlckhlJZVIlyW3SGUlKAAAACUDEgDTS30isUsaImtLtyEmS4UhnEqFIVdKtyERShoi70l9IsxJEiPMSQok70mfJBFKAiVXSmUlnEqXJSZLlyVrS2UlsUsCJdNLnyQEAAAALQECAC4AAAAkAxUAc02FIS1NtyHoTBoixkx9IqNMEiOjTAokxkyfJOhMAiUtTWUlc02XJf1NlyVCTmUlh04CJapOnyTNTgokzU4SI6pOfSKHThoiQk63If1NhSFzTYUhBAAAAC0BAwAOAAAAJQMFAJxPlyWcT4UhsVCXJcZRhSHGUZclDAAAACUDBAD9UjQl21JlJf1SlyUgU2UlKAAAACUDEgA8Vn0iGVYaItRVtyGPVYUhBVWFIb9UtyF6VBoiWFR9IjVUEiM1VAokWFSfJHpUAiW/VGUlBVWXJY9VlyXUVWUlGVYCJTxWnyQMAAAAJQMEAAxXlyUMV4Uh8FiXJfBYhSEDAAAAAAA=";
                }
            }

            valStr += valIMG;
            return valStr; 
         
        }
        /// <summary>
        /// Only "LZ" runs a query; any other strDL yields an empty string. "Q235" and "Q345" both
        /// list dxd_id '1', and every other material, null included, lists dxd_id '2'.
        /// </summary>
        public object localCmbox(string strDL, string strCZ)
        { 
          
            List<string> li = new List<string>();
            if (strDL == "LZ")
            {
               switch (strCZ)
                {
                    case "Q235":
                        li = GetSqldata("select dxd_dh from LZXC where dxd_id='1'", 0);
                        break;
                    case "Q345":
                        li = GetSqldata("select dxd_dh from LZXC where dxd_id='1'", 0);
                        break;
                 default:
                       li = GetSqldata("select dxd_dh from LZXC where dxd_id='2'", 0);
                      break;
                }
            }
        
            return string.Join(",", li.ToArray());
       }
       /// <summary>
       /// Returns columns 1 through 9 of the first matching row, comma-joined. Column 0 is skipped.
       /// No match, or a strDL other than "LZ", gives an empty string.
       /// </summary>
       public object localData(string strDL, string strName)
       {       
            string valstr = string.Empty; DataTable dt = new DataTable();
            List<string> li = new List<string>();
            if (strDL == "LZ")
            {
                valstr = "select * from LZXC where dxd_dh=@name";
                // A null name is turned into an empty string because the overload binds @name only
                // for non-null values. Passing null would leave the placeholder unbound.
                dt = SetSqldata(valstr, strName ?? string.Empty);
                if (dt.Rows.Count > 0)
                {
                    for (int i = 1; i < 10; i++)
                    {
                        li.Add(dt.Rows[0][i].ToString());
                    }
                }
            }
            return string.Join(",", li.ToArray());
        }
        public object ss()
        {
            return "11,22,63,74,85,86,7,8,9,183GmgAAAAAAAPh";
        }
             
        /// <summary>
        /// Hidden from COM, and binds no parameter, so the text must not contain placeholders.
        /// </summary>
        [ComVisible(false)]
        public DataTable SetSqldata(String text)
        {
            return SetSqldata(text, null);
        }
        private DataTable SetSqldata(String text, string name)
        {
            DataTable dt = new DataTable();
            using (SQLiteConnection conn = new SQLiteConnection("Data Source =" + strPath))
            {
                // The password must be set before Open for the encrypted database to be read.
                conn.SetPassword("<database-password>");
                conn.Open();
                SQLiteCommand cmd = new SQLiteCommand(conn);
                cmd.CommandText = text;
                if (name != null)
                {
                    cmd.Parameters.AddWithValue("@name", name);
                }
                SQLiteDataAdapter da = new SQLiteDataAdapter();
                da.SelectCommand = cmd;
                da.Fill(dt);
            }
            return dt;
        }
        /// <summary>
        /// Hidden from COM. Opens a new connection on every call and reads one column of each row
        /// as text.
        /// </summary>
        [ComVisible(false)]
        public List<string> GetSqldata(string sqlStr, int column)
        {
            List<string> li = new List<string>();
            using (SQLiteConnection conn = new SQLiteConnection("Data Source =" + strPath))
            {
                conn.SetPassword("<database-password>");
                conn.Open();
                using (SQLiteTransaction transaction = conn.BeginTransaction())
                {
                    using (SQLiteCommand cmd = new SQLiteCommand(conn))
                    {
                        cmd.Transaction = transaction;
                        cmd.CommandText = sqlStr;
                        using (SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // GetString expects a text value; a NULL or non-text value in this
                                // column throws and aborts the whole list.
                                li.Add(reader.GetString(column));
                            }
                        }
                    }
                    // The reader is disposed inside the command block, so it is closed before the
                    // commit runs.
                    transaction.Commit();
                }
            }
            return li;
        }

        #region 设置浏览器控件安全的接口
        /// <summary>
        /// Host call asking which options an interface supports and has enabled. Both bits are
        /// always reported as supported. Only the bit matching the interface group is reported as
        /// enabled, and only while its flag is true. For an unknown IID pdwEnabledOptions is left
        /// untouched.
        /// </summary>
        public int GetInterfaceSafetyOptions(ref Guid riid, ref int pdwSupportedOptions, ref int pdwEnabledOptions)
        {
            //判断是准备加载调用借口，还是准备提交数据的接口，然后设置相应的pdwEnabledOptions 
            int rslt = E_FAIL;
            // ToString("B") yields lower-case hex in braces, while the IID constants are upper
            // case. Without ToUpperInvariant no interface would match and every query would fall
            // through to E_NOINTERFACE.
            string strGUID = riid.ToString("B").ToUpperInvariant();
            pdwSupportedOptions = INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA;
            switch (strGUID)
            {
                case _IID_IDispatch:
                case _IID_IDispatchEx:
                    rslt = S_OK;
                    pdwEnabledOptions = 0;
                    if (_fSafeForScripting == true)
                        pdwEnabledOptions = INTERFACESAFE_FOR_UNTRUSTED_CALLER;
                    break;
                case _IID_IPersistStorage:
                case _IID_IPersistStream:
                case _IID_IPersistPropertyBag:
                    rslt = S_OK;
                    pdwEnabledOptions = 0;
                    if (_fSafeForInitializing == true)
                        pdwEnabledOptions = INTERFACESAFE_FOR_UNTRUSTED_DATA;
                    break;
                default:
                    rslt = E_NOINTERFACE;
                    break;
            }
            return rslt;
        }

        /// <summary>
        /// Host call asking the control to turn options on for an interface. Unknown IIDs return
        /// E_NOINTERFACE.
        /// </summary>
        public int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions)
        {
            int rslt = E_FAIL;

            string strGUID = riid.ToString("B").ToUpperInvariant();
            switch (strGUID)
            {
                case _IID_IDispatch:
                case _IID_IDispatchEx:
                    // The masked request must equal exactly the one bit for this group. Mask 1
                    // with enabled 1 gives S_OK. Mask 3 with enabled 3 gives 3, which is not 1, so
                    // the result stays E_FAIL. Nothing is stored either way; the call only accepts
                    // or rejects.
                    if (((dwEnabledOptions & dwOptionSetMask) == INTERFACESAFE_FOR_UNTRUSTED_CALLER) && (_fSafeForScripting == true))
                        rslt = S_OK;
                    break;
                case _IID_IPersistStorage:
                case _IID_IPersistStream:
                case _IID_IPersistPropertyBag:
                    if (((dwEnabledOptions & dwOptionSetMask) == INTERFACESAFE_FOR_UNTRUSTED_DATA) && (_fSafeForInitializing == true))
                        rslt = S_OK;
                    break;
                default:
                    rslt = E_NOINTERFACE;
                    break;
            }
            return rslt;
        }
        #endregion

    #region 组件设计器生成的代码
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SADIX";
            this.Size = new System.Drawing.Size(10, 10);
            this.ResumeLayout(false);
        }
    #endregion
		
	}
}
