using System;
using System.Windows.Forms;
using System.Data.Odbc;
using System.IO;
using System.Data;

using YSRCallPatient.Const;
using YSRCallPatient.Class.Utils;

namespace YSRCallPatient.Class
{
    /// <summary>
    /// YSR 데이터베이스 처리 관련 모듈
    /// </summary>
    public class YSRConnect
    {

        /// <summary>
        /// One shared connection serves all static helpers; it is opened lazily by
        /// CheckDBConnection.
        /// </summary>
        private static OdbcConnection YsrConn = null;
        private static string ysrString = "";

        /// <summary>
        /// YSR DB 조회 실행
        /// </summary>
        /// <param name="aQuery"></param>
        /// <returns></returns>
        public static OdbcDataReader YSRExecuteReader(String aQuery)
        {
            // Connection object NullException 처리
            if (!CheckDBConnection()) throw new ApplicationException("DB Connection is failed");

            // Disposing the command does not close the reader; the caller must close the returned
            // reader.
            using (OdbcCommand dCmd = YsrConn.CreateCommand())
            {
                dCmd.CommandText = aQuery;
                return dCmd.ExecuteReader();
            }

        }

        /// <summary>
        /// YSR DB 조회 시 DataTable 로 return
        /// </summary>
        /// <param name="aQuery"></param>
        /// <returns></returns>
        public static DataTable YSRExecuteDataTable(String aQuery)
        {
            // Connection object NullException 처리
            if (!CheckDBConnection()) throw new ApplicationException("DB Connection is failed");

            #region cmd
            DataTable dt = new DataTable();

            using (OdbcCommand dCmd = YsrConn.CreateCommand())
            {
                dCmd.CommandText = aQuery;

                using (OdbcDataAdapter dda = new OdbcDataAdapter(dCmd))
                {
                    dda.Fill(dt);
                }
            }
            #endregion

            return dt;
        }

        /// <summary>
        /// YSR DB 조회 시 첫 칼럼을 string 으로 return
        /// </summary>
        /// <param name="aQuery"></param>
        /// <returns></returns>
        public static String YSRExecuteScalar(String aQuery)
        {
            String ret = "";
            try
            {
                // Connection object NullException 처리
                if (!CheckDBConnection()) throw new ApplicationException("DB Connection is failed");

                using (OdbcCommand dCmd = YsrConn.CreateCommand())
                {
                    dCmd.CommandText = aQuery;
                    object o = dCmd.ExecuteScalar();

                    if (o != null)
                    {
                        ret = o.ToString();
                    }
                    else
                    {
                        ret = "";
                    }
                }
            }
            catch (OdbcException oe)
            {
                MessageBox.Show(oe.Message, "YSRConnect.YSRExecuteScalar#1");
                throw oe;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "YSRConnect.YSRExecuteScalar#2");
                throw e;
            }
            return ret;
        }

        /// <summary>
        /// YSR DB 실행
        /// </summary>
        /// <param name="aQuery"></param>
        public static bool YSRExecuteNonQuery(String aQuery)
        {
            bool ret = false;
            try
            {
                if (!CheckDBConnection()) throw new ApplicationException("DB Connection is failed");

                using (OdbcCommand dCmd = YsrConn.CreateCommand())
                {
                    // The connection is re-checked here because it can drop between
                    // CheckDBConnection and command creation.
                    if (dCmd == null || YsrConn.State != ConnectionState.Open) throw new ApplicationException("OdbcCommand Object is null");

                    dCmd.CommandText = aQuery;
                    dCmd.ExecuteNonQuery();
                }
                ret = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "YSRConnect.YSRExecuteNonQuery");
                ret = false;
                throw e;
            }
            return ret;
        }

        #region Connection String 처리 및 Connection Open!!

        /// <summary>
        /// DB 연결 문자열 생성
        /// </summary>
        public static bool SetConnectionString()
        {
            try
            {
                // The INI path is the executable name with .ini, resolved inside the Windows
                // folder by IniFiles.
                IniFiles sysIni = new IniFiles(Path.GetFileNameWithoutExtension(Environment.GetCommandLineArgs()[0]) + ".ini");
                
                // The value read here is discarded; the connection string comes only from
                // GetYSRConnStr.
                sysIni.ReadString("Config", Consts.OPT_YSR_DB_NAME, "YSR2000");

                ysrString = GetYSRConnStr();
                // An empty string means the DLL was not found or decryption failed.
                if (ysrString.Trim().Length == 0) return false;

                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "SetConnectionString");
                return false;
            }
        }

        /// <summary>
        /// YSR Database 연결 확인 및 OpenConnection
        /// </summary>
        /// <returns></returns>
        public static bool DBOpen()
        {
            bool result;

            try
            {
                // The connection string is built only once; later calls reuse ysrString.
                if (ysrString == String.Empty)
                    if (!SetConnectionString()) return false;

                // The connection object is created once and reopened on later calls, so ysrString
                // changes are not picked up.
                if (YsrConn == null) YsrConn = new OdbcConnection(ysrString);
                // A broken connection must be closed before it can be opened again.
                if (YsrConn.State == ConnectionState.Broken) YsrConn.Close();

                YsrConn.Open();
                result = YsrConn.State == ConnectionState.Open;

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "DBOpen");
                result = false;
                throw e;
            }
            return result;
        }

        /// <summary>
        /// YSR Database 연결 종료
        /// </summary>
        public static void DBClose()
        {
            // Throws NullReferenceException if no connection was ever opened.
            if (YsrConn.State != ConnectionState.Closed)
            {
                YsrConn.Close();
            }
        }

        /// <summary>
        /// YSR Database 연결 상태 확인(open, close)
        /// </summary>
        /// <returns></returns>
        public static bool CheckDBConnection()
        {
            bool result;
            try
            {
                // ysrConn 객체 Null처리
                if (YsrConn != null && YsrConn.State == ConnectionState.Open) result = true;
                else result = DBOpen();

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "CheckDBConnection");
                result = false;
                throw e;
            }
            return result;
        }

        /// <summary>
        /// YSRComClass2.dll 파일 경로 찾기
        /// </summary>
        /// <param name="dllName">파일명 YSRComClass2.dll</param>
        /// <returns></returns>
        private static string GetDllPath(string dllName)
        {
            // Drives are searched in this order and the first match wins, so D takes priority over
            // C.
            string[] Drives = { "D", "C", "E", "F" };
            string path, fullPath = "";

            foreach (string chr in Drives)
            {
                path = chr + @":\YSR2000\exe\" + dllName;
                if (File.Exists(path))
                {
                    fullPath = path;
                    break;
                }
            }

            return fullPath;
        }

        /// <summary>
        /// YSR 연결문자열을 YSRComClass2.dll 의 YSRConnect.YSRConnString 에서 읽어
        /// 복호화하여 반환한다.
        /// </summary>
        /// <returns>연결 문자열, 실패 시 빈 문자열</returns>
        public static string GetYSRConnStr()
        {
            #region 파일경로 및 파일명 변수
            object obj;
            string connStr = "", _connStr = "";
            string dllPath = GetDllPath("YSRComClass2.dll");
            #endregion

            // Without the DLL the result is "", which makes SetConnectionString report failure.
            if (dllPath != "")
            {
                try
                {
                    System.Reflection.Assembly yclibrary = System.Reflection.Assembly.LoadFrom(dllPath);
                    Type yctype = yclibrary.GetType("NorlaDor.YSR.YSRComClass.YSRConnect");

                    // Both types are created with their parameterless constructors through
                    // reflection.
                    obj = Activator.CreateInstance(yctype);

                    connStr = (string)yctype.GetProperty("YSRConnString", typeof(string)).GetValue(obj, null);

                    Type utype = yclibrary.GetType("NorlaDor.YSR.YSRComClass.UBString");

                    obj = Activator.CreateInstance(utype);

                    System.Reflection.MethodInfo m = utype.GetMethod("DecryptStr");

                    Object[] args = { connStr };

                    // The stored connection string is encrypted; DecryptStr is invoked on it by
                    // name.
                    _connStr = (string)m.Invoke(obj, args);
                }
                catch
                {
                    return "";
                }
            }

            return _connStr;
        }
        #endregion
    }
}
