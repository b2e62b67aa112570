using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace YSRCallPatient.Class.Utils
{
    class Utils
    {
        [DllImport("kernel32")]
        public static extern int GetWindowsDirectory(StringBuilder lpReturnedString, int nSize);    // 윈도우 폴더
    }

    /// <summary>
    /// ini 파일 Control
    /// </summary>
    public class IniFiles
    {
        /// <summary>
        /// Values longer than 511 characters are truncated by GetPrivateProfileString.
        /// </summary>
        const int DefSize = 512;           // 데이터가 저장될 변수의 크기를 512로 정함
        private StringBuilder retValue;

        // 쓰기 함수를 임포트 한다.  
        [DllImport("kernel32", SetLastError = true)]
        private static extern bool WritePrivateProfileString(String lpAppName, String lpKeyName, String lpString, String lpFileName);
        // 읽기 함수를 임포트 한다.  
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileInt(String lpAppName, String lpKeyName, int nDefault, String lpFileName);
        #region 읽기 함수를 임포트 한다.
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(
                                // 읽기 함수 정의
            String lpAppName                    // 읽어들일 섹션 이름 [Section]
            , String lpKeyName                    // 읽어드릴 key의 이름
            , String lpDefault                    // 읽어드릴 값이 없을 때 표시할 Default값
            , StringBuilder lpReturnedString    // 개체가 저장될 객체
            , int nSize                            // 버퍼의 크기
            , String IniFileName                // 파일의 전체경로
        );
        #endregion

        // ini 파일의 전체 경로
        private String IniFileName = "";
        public IniFiles(String IniFileName)
        {
            //버퍼의 크기를 256이라 하고
            int rtSize = 256;
            StringBuilder WinDirName = new StringBuilder(rtSize);
            // Windows 폴더를 기본 경로로 지정한다.
            Utils.GetWindowsDirectory(WinDirName, rtSize);
            // A bare file name resolves under the Windows folder, not beside the executable.
            this.IniFileName = WinDirName.ToString() + "\\" + IniFileName;
        }

        #region 문자열 쓰기 함수, WriteString
        /*
         * Section - [State]자리에 들어갈 값
         * Key     - Section의 종속 변수
         * value     - key의 종속 변수
         * */
        public void WriteString(String Section, String Ident, String aValue)
        {
            try
            {
                // The Win32 call reports failure by return value rather than an exception.
                if (!WritePrivateProfileString(Section, Ident, aValue, IniFileName)) throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message, this.ToString() + ".WriteString");
            }
        }
        #endregion

        #region 문자열 읽어오기 함수, ReadString
        // retValue에 명시된 문자열에 지정한 크기만큼 구조체의 문자열 형식 
        // Marshaling하여 문자열을 가져온다.
        /*
         * Section - Section 이름
         * Key     - Section의 종속 변수
         * Default - 값을 읽지 못했을 경우 돌려줄 값
         * */
        public String ReadString(String Section, String Ident, String Default)
        {
            try
            {
                retValue = new StringBuilder(IniFiles.DefSize);
                // On a missing key the API copies Default into the buffer, so the caller gets the
                // default.
                GetPrivateProfileString(Section, Ident, Default, retValue, IniFiles.DefSize, IniFileName);
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message, this.ToString() + ".ReadString");
                return Default;
            }
            return retValue.ToString();
        }
        #endregion

        #region 정수형 읽기 함수 작성, ReadInteger
        // 정수형 문자열 읽기 
        /*
         * 리턴값이 정수형이기 때문에 Int32값을 사용
         * Section, Key는 위에랑 비슷
         * default 값 정수 예시: MySocketport = 3331
         * */
        public int ReadInteger(String Section, String Ident, int Default)
        {
            try
            {
                // A missing key or a non-numeric value yields Default or the parsed leading
                // digits, with no exception.
                return GetPrivateProfileInt(Section, Ident, Default, IniFileName);
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message, this.ToString() + ".ReadInteger");
                return Default;
            }
        }
        #endregion


    }
}
