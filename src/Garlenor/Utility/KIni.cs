/*
 * Reads and writes string values in one ini file through the Win32 GetPrivateProfileString and
 * WritePrivateProfileString calls. The path is fixed at construction: either it is given, or it is
 * built from the executable's folder and product name. Nothing is cached, so every call goes to
 * the file afresh. The Ex pair stores line breaks as "|" so that a multi-line value fits on one
 * ini line.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;
using System.IO;

namespace Garlenor.Utility
{
    /// <summary>
    /// iniファイルを管理管理する
    /// </summary>
    public class KIni
    {
        /// <summary>
        /// iniファイルの名前をフルパスで設定
        /// </summary>
        string _fileName = "";

        /// <summary>
        /// iniファイル読み出し
        /// </summary>
        /// <param name="lpAppName">読み出すセクション</param>
        /// <param name="lpKeyName">読み出す項目</param>
        /// <param name="lpDefault">リードできない時に使う値</param>
        /// <param name="lpReturnedString">読みだした文字列(渡すのはnullのみしか使わない、受け取ったのをStringBuilderに入れる)</param>
        /// <param name="nSize">リードする文字の最大（昔のサイズの関係で使わないの使っている）</param>
        /// <param name="lpFileName">リードするファイルの名前をフルパスで指定</param>
        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileString", CharSet = CharSet.Ansi)]
        private static extern int apiGetPrivateProfileString(
         string lpAppName,
         string lpKeyName,
         string lpDefault,
         StringBuilder lpReturnedString,
         int nSize,
         string lpFileName);

        /// <summary>
        ///  iniファイル書き込み
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "WritePrivateProfileString", CharSet = CharSet.Ansi)]
        private static extern int apiWritePrivateProfileString(
         string lpAppName,
         string lpKeyName,
         string lpString,
         string lpFileName);


        /// <summary>
        /// 設定ファイルの場所を明示的に指定する
        /// </summary>
        /// <param name="fileName">設定ファイルのパス名</param>
        public KIni(string fileName)
        {
            // The path is stored as given. A name without a full path is looked up by the Win32
            // profile functions in the Windows directory, not in the working directory.
            _fileName = fileName;
        }

        //==========================================================================================
        /// <summary>
        /// 設定ファイルに実行ファイルと同じ名前のiniファイルを使用する
        /// </summary>
        //==========================================================================================
        public KIni()
        {
            // For example, a product named Tool started from folder D uses D\Tool.ini.
            _fileName = Application.StartupPath + "\\" + Application.ProductName + ".ini";
        }


        //==========================================================================================
        /// <summary>
        /// 設定ファイルが存在するかを返す
        /// </summary>
        /// <returns>true:設定ファイルあり false:設定ファイルなし</returns>
        //==========================================================================================
        public bool FindIniFile()
        {
            // File.Exists also returns false for an empty or invalid path, or for one the process
            // cannot access, not only for a missing file.
            if(File.Exists(_fileName) == false)return false;
            return true;
        }

        //==========================================================================================
        /// <summary>
        /// 設定ファイルから値を返す
        /// </summary>
        /// <param name="section">セクション名</param>
        /// <param name="key">フィードの名前</param>
        /// <param name="defaultValue">フィールドに値が無いときに出力する標準値</param>
        /// <returns>フィールドから読み込んだ値、若しくは、defaultValueが指定した代入値</returns>
        //==========================================================================================
        public string GetValue(string section, string key, string defaultValue)
        {
            // The buffer holds 4096 characters, and the API cuts longer values to fit. A missing
            // section, key or file yields defaultValue, and a null defaultValue yields an empty
            // string.
            StringBuilder sb = new StringBuilder(4096);
            apiGetPrivateProfileString(section, key, defaultValue, sb, 4096, _fileName);
            return sb.ToString();
        }

		//==========================================================================================
        /// <summary>
        /// 設定ファイルに値を書き込む
        /// </summary>
        /// <param name="section">セクション名</param>
        /// <param name="key">フィードの名前</param>
        /// <param name="value">フィールドに書きこむ標</param>
        //==========================================================================================
        public void WriteValue(string section, string key, string value)
        {
            if (value == null)
            {
                // Writing an empty string keeps the key with an empty value, whereas a null value
                // passed to the API would delete the key.
                apiWritePrivateProfileString(section, key, "", _fileName);
                return;
            }
            // Leading and trailing whitespace is removed before writing, so "  5 " is stored as
            // "5".
            value = value.Trim(); // 前後の空白を除去 
            apiWritePrivateProfileString(section, key, value, _fileName);
        }

        //==========================================================================================
        /// <summary>
        /// 設定ファイルから値を返す
        /// 写真コメント用で改行コードをデータテーブルに書く場合に"|"と置き換えている
        /// </summary>
        /// <param name="section">セクション名</param>
        /// <param name="key">フィードの名前</param>
        /// <param name="defaultValue">フィールドに値が無いときに出力する標準値</param>
        /// <returns>フィールドから読み込んだ値、若しくは、defaultValueが指定した代入値</returns>
        //==========================================================================================
        public string GetValueEx(string section, string key, string defaultValue)
        {
            StringBuilder sb = new StringBuilder(4096);
            apiGetPrivateProfileString(section, key, defaultValue, sb, 4096, _fileName);
            // Every "|" becomes CRLF, so a stored "a|b" reads back as the two lines a and b. This
            // includes any pipe that was in the original text.
            return sb.ToString().Replace("|", "\r\n");
        }

        //==========================================================================================
        /// <summary>
        /// 設定ファイルに値を書き込む
        /// 写真コメント用で改行コードをデータテーブルに書く場合は"|"と置き換えている
        /// </summary>
        /// <param name="section">セクション名</param>
        /// <param name="key">フィードの名前</param>
        /// <param name="value">フィールドに書きこむ標</param>
        //==========================================================================================
        public void WriteValueEx(string section, string key, string value)
        {
            if (value == null)
            {
                // A null value is written as an empty value, as in WriteValue, and the key stays
                // in the file.
                apiWritePrivateProfileString(section, key, "", _fileName);
                return;
            }
            // Unlike WriteValue, this does not trim, and only CRLF pairs are replaced, so a lone
            // CR or LF stays in the value. For example, "x\r\ny" is stored as "x|y".
            value = value.Replace("\r\n", "|");
            apiWritePrivateProfileString(section, key, value, _fileName);
        }
    }
}
