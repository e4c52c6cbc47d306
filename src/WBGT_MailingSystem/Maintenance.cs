/*
 * Checks an update server for a newer WBGT_MailingSystem.dat data file and saves it to the working
 * directory when one is found. GetDataForSever downloads the file, decodes it as Shift_JIS, reads
 * a version from its second line and compares it with the version held in
 * Parameter.DatFile.szDatFile. The static fields set the number of attempts and the server
 * addresses tried, and Worker simply runs the check.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;


namespace WBGT_MailingSystem
{
    class Maintenance
    {
        /// <summary>
        /// Only the constructor assigns this, setting it to false.
        /// </summary>
        public bool bIsNewDatFile;              // 新しいdatファイルの有無

        public Maintenance()
        {
            bIsNewDatFile = false;
        }

        //  Worker
        public void Worker()
        {
            GetDataForSever();
        }

        // サーバーから情報を取得
        public bool GetDataForSever()
        {
            bool bRes = true;

            // A count of zero skips the check and reports failure.
            if (MAX_CHECK_COUNT == 0)
            {
                return false;
            }

            byte[] Data = new byte[MAX_DL_SIZE];

            Int32 Loop;
            Int32 nDatFileVer;
            string szPointerFile;
            string szDownloadDataTmp;
            string szDatFile;

            int iMineFileVer;

            System.Net.WebClient wc = new System.Net.WebClient();

            string szSeverFile;

            // The first attempt uses the first address and every later attempt uses the second;
            // with MAX_CHECK_COUNT at 1, only the first is tried.
            for (Loop = 0; Loop < MAX_CHECK_COUNT; Loop++)
            {
                //次のサーバー
                if (Loop == 0)
                {
                    szSeverFile = szSeverFileName1;
                }
                else
                {
                    szSeverFile = szSeverFileName2;
                }

                //ダウンロード
                bRes = true;

                try
                {
                    Data = wc.DownloadData(szSeverFile);
                }
                catch (Exception)
                {
                    bRes = false;
                }

                if (bRes)
                {
                    //Datエンコード
                    Encoding enc = Encoding.GetEncoding("Shift_JIS");

                    szDownloadDataTmp = enc.GetString(Data);

                    //バージョン番号取得
                    StringReader Reader = new StringReader(szDownloadDataTmp);
                    try
                    {
                        Reader.ReadLine();
                        szPointerFile = Reader.ReadLine();
                        // Drops the first 8 characters of the second line and strips the dots, so
                        // a remainder such as 1.05 becomes 105 for an integer comparison. The
                        // local version is turned into a number the same way.
                        szPointerFile = szPointerFile.Remove(0, 8);
                        nDatFileVer = int.Parse(szPointerFile.Replace(".", ""));
                        szDatFile = Parameter.DatFile.szDatFile;
                        iMineFileVer = int.Parse(szDatFile.Replace(".",""));
                    }
                    catch (Exception)
                    {
                        // バージョン番号が読めないdatファイルは使わない
                        bRes = false;
                        break;
                    }

                    //より新しいdatファイルかどうか検査
                    if (nDatFileVer <= iMineFileVer)
                    {
                        // When the local file is already current, the loop ends with bRes still
                        // true. The return value therefore reports a completed check, not whether
                        // a file was saved.
                        break;
                    }

                    //より新しいdatファイルがあればセーブ
                    StreamWriter sw = new StreamWriter("WBGT_MailingSystem.dat", false, Encoding.GetEncoding("Shift_JIS"));
                    sw.Write(szDownloadDataTmp);
                    sw.Close();

                    // A successful download always ends the loop, so the second address is tried
                    // only after a failed download.
                    break;
                }

                //１回目の失敗
                if (Loop == 0)
                {
                    //10秒のwait処理
                    Thread.Sleep(10000);
                }
            }

            wc.Dispose();
            return bRes;
        }

        //　定義
        public static int MAX_DL_SIZE = (4 * 1024);
        public static int MAX_CHECK_COUNT = 1;

        public static string szSeverFileName1 = "http://updates.example/software/update/wbgt-2xx/WBGT_MailingSystem.dat";
        public static string szSeverFileName2 = "";
    }
}
