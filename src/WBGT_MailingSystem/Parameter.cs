/*
 * Holds the program's settings as shared static records for the mail server, the user, system
 * options, alert thresholds and version data, together with the key names and fixed texts used for
 * them. Init must run first: it fills every record with defaults, and loaded values are then
 * expected to overwrite them. Threshold values are kept as strings in three parallel sets of five
 * levels. GetLevelType reads which set is active, and GetThresholdLevel uses that number to return
 * one level's string from the chosen set.
 */
using System;
using System.Text;
using System.IO;

namespace WBGT_MailingSystem
{
   /// <summary>
   /// データクラス 
   /// </summary>
   class Parameter
   {
      #region データ構造

      /// <summary>
      /// メールサーバ情報構造体
      /// </summary>
      public static MailSeverInfo Mail;

      /// <summary>
      /// ユーザ情報構造体
      /// </summary>
      public static UserInfo User;

      /// <summary>
      /// システム情報構造体
      /// </summary>
      public static SystemInfo System;

      /// <summary>
      /// 閾値情報構造体
      /// </summary>
      public static ThresholdInfo Threshold;

      /// <summary>
      /// datファイル情報構造体
      /// </summary>
      public static DatFileInfo DatFile;

      // 2009.08.14 --------------
      /// <summary>
      /// メールサーバ情報構造体(一時用)
      /// </summary>
      public static MailSeverInfo Mail_tmp;

      /// <summary>
      /// ユーザ情報構造体(一時用)
      /// </summary>
      public static UserInfo User_tmp;
      // ------------------------

      #endregion

      #region データ定義
      /// <summary>
      /// Ini ファイル ヘッダ定義
      /// </summary>
      public static string MAIL_INFO = "Mail Infomation";
      /// <summary>
      /// Section names sit beside MAIL_INFO; each names one group of keys below, and the four match
      /// the Mail, User, System and Threshold records.
      /// </summary>
      public static string USER_INFO = "User Infomation";
      public static string SYSTEM_INFO = "System Infomation";
      public static string THRESHOLD_INFO = "Threshold Infomation";

      /// <summary>
      /// Key names for the Mail record's fields, in the same order in which Init resets those
      /// fields.
      /// </summary>
      public static string SMTPSERVER = "SmtpServer";
      public static string POPUSERID = "PopUserId";
      public static string POPPASSWORD = "PopPassword";
      public static string SMTPAUTH = "SmtpAuth";
      public static string SMTPAUTHCRAMMD5 = "SmtpAuthCramMd5";
      public static string SMTPAUTHLOGIN = "SmtpAuthLogin";
      public static string SMTPAUTHPLAIN = "SmtpAuthPlain";
      public static string SMTPUSER = "SmtpUser";
      public static string SMTPUSERID = "SmtpUserId";
      public static string SMTPPASSWORD = "SmtpPassword";
      public static string SMTPS = "Smtps";

      public static string NAME = "Name";
      public static string FROMADDRESS = "FromAddress";
      public static string TOADDRESS = "ToAddress";

      /// <summary>
      /// Key names for the System record; the trailing comments give what each setting controls.
      /// </summary>
      public static string MAILDELIVERYINTERVAL = "MailDeliveryInterval";       //メール配信まで
      public static string DATASAVEINTERVAL = "DataSaveInterval";              //データ取り込み
      public static string SAVEDATATOPC = "SaveDataToPc";                     //pcにデータ保存
      public static string SAVEDIR = "SaveDir";                                 //保存ディレクトリ
      public static string MESSAGEBODY = "MessageBody";                           //メール配信メッセージ
      public static string EMAILADDRESSFILE = "EmailAddressFile";                   //メール配信ファイル

      public static string MAILINTERVAL = "MailInterval";                 //一斉配信条件
      public static string AVRNUMBER = "AvrNumber";                       //１分平均数
      public static string CONTINUOUSNUMBER_U = "ContinuousNumberUp";     //値以上を連続回数
      public static string CONTINUOUSNUMBER_D = "ContinuousNumberDown";   //値以下を連続回数
      public static string COMPANYURL = "CompanyUrl";                     //企業のURL
      public static string COMPANYMAILADDRESS = "CompanyMailAddress";    //企業のメールアドレス
      public static string POSTCODE = "PostCode";                         //郵便番号

      /// <summary>
      /// The Level and Contents keys belong to the Threshold record. Six Contents keys stand
      /// against five Level keys, since the digit pairs run from 01 to 56, one past each end.
      /// </summary>
      public static string INIVERSION = "IniVerson";                      //バージョン
      public static string LEVEL1 = "Level1";
      public static string LEVEL2 = "Level2";
      public static string LEVEL3 = "Level3";
      public static string LEVEL4 = "Level4";
      public static string LEVEL5 = "Level5";
      public static string CONTENTS01 = "Contents01";
      public static string CONTENTS12 = "Contents12";
      public static string CONTENTS23 = "Contents23";
      public static string CONTENTS34 = "Contents34";
      public static string CONTENTS45 = "Contents45";
      public static string CONTENTS56 = "Contents56";
      public static string LEVELTYPE = "LevelType";
      //  ----------------- Level contents ------------------
      public static string CONTENTS01_W = "極高代謝率";
      /// <summary>
      /// Default texts that Init copies into Threshold.szContents01 to szContents56.
      /// </summary>
      public static string CONTENTS12_W = "高代謝率";
      public static string CONTENTS23_W = "中程度代謝率";
      public static string CONTENTS34_W = "低代謝率";
      public static string CONTENTS45_W = "安静";
      public static string CONTENTS56_W = "安静でも熱中症になる可能性があります";

      /// <summary>
      /// A second set of six texts. Init does not load them. CONTENTS56_S is empty, in line with
      /// the blank fifth level of the _S thresholds.
      /// </summary>
      public static string CONTENTS01_S = "ほぼ安全";
      public static string CONTENTS12_S = "注意";
      public static string CONTENTS23_S = "警戒";
      public static string CONTENTS34_S = "厳重警戒";
      public static string CONTENTS45_S = "運動は原則中止";
      public static string CONTENTS56_S = "";
      //  ---------------------------------------------------
      public static string VERSION_INFO = "Version Infomation";         //インフォメーション側でデータを保存するため
      public static string DATFILE = "DatFile";                        //ファイル名(バージョン)
      public static string SOFTWARE = "Software";                       //ソフトウェアのバージョン
      public static string UPDATEMSG = "UpDateMsg";                     //アップデート情報

      /// <summary>
      /// バージョン定義(2009.05.28)
      /// </summary>
      public static string INIFILE_VERSION = "1.00";
      /// <summary>
      /// Copied by Init into DatFile.szDatFile, so a fresh DatFile record carries this format
      /// number.
      /// </summary>
      public static string DATFILE_VERSION = "1.00";


      /// <summary>
      /// 暗号化キー定義
      /// </summary>
      public static byte[] CryptogramKey = global::System.Text.Encoding.ASCII.GetBytes("KEY_HERE");

      /// <summary>
      /// メール種類定義
      /// </summary>
      public static int MAX_TO_ADDRESS = 100;

      #endregion


      #region ユーザ定義関数

      /// <summary>
      /// 初期化
      /// </summary>
      public static void Init()
      {
         #region Mail
         // Every string is reset to "" and every flag to false, so no SMTP authentication mode or
         // SMTPS is on by default.
         Mail.szSmtpServer = "";
         Mail.szPopUserId = "";
         Mail.szPopPassword = "";
         Mail.bSmtpAuth = false;
         Mail.bSmtpAuthCramMd5 = false;
         Mail.bSmtpAuthLogin = false;
         Mail.bSmtpAuthPlain = false;
         Mail.bSmtpUser = false;
         Mail.szSmtpUserId = "";
         Mail.szSmtpPassword = "";
         Mail.bSmtps = false;
         #endregion

         #region User
         User.szName = "";
         User.szFromAddress = "";
         User.szToAddress = "";
         #endregion

         #region System
         // Inside this class, System refers to the static field and not to the namespace. That is
         // why the namespace must be reached as global::System elsewhere in the class. Numbers are
         // stored as strings here: "0" and "10" are the default delivery and save intervals.
         System.szMailDeliveryInterval = "0";
         System.szDataSaveInterval = "10";
         System.bSaveDataToPc = false;
         // Takes the working directory at the moment Init runs, which need not be the program's
         // own folder.
         System.szSaveDir = Directory.GetCurrentDirectory();
         System.szMessageBody = "";
         System.szPostCode = "";

         // These company-side defaults are strings that readers must parse. The average count is
         // "5", the upward run length is "5" and the downward run length is "15".
         System.szMailCompanyInterval = "15";
         System.szAvrNumber = "5";
         System.szContinuousNumberUp = "5";
         System.szContinuousNumberDown = "15";
         System.szCompanyUrl = "http://www.vendor.example/heat_stroke/";
         System.szCompanyMailAddress = "alerts@vendor.example,alerts@partner.example";
         // Stamps the settings with the current INIFILE_VERSION, so defaults always count as the
         // newest format.
         System.szIniFileVersion = INIFILE_VERSION;
         #endregion

         #region Threshold
         // Three threshold sets, each rising over five levels. The _U and _W sets share the values
         // 18, 22, 26, 29 and 32. The _S set uses 21, 25, 28 and 31.
         Threshold.szLevel1_U = "18.0";
         Threshold.szLevel2_U = "22.0";
         Threshold.szLevel3_U = "26.0";
         Threshold.szLevel4_U = "29.0";
         Threshold.szLevel5_U = "32.0";

         Threshold.szLevel1_W = "18.0";
         Threshold.szLevel2_W = "22.0";
         Threshold.szLevel3_W = "26.0";
         Threshold.szLevel4_W = "29.0";
         Threshold.szLevel5_W = "32.0";

         Threshold.szLevel1_S = "21.0";
         Threshold.szLevel2_S = "25.0";
         Threshold.szLevel3_S = "28.0";
         Threshold.szLevel4_S = "31.0";
         // The fifth _S level is four spaces rather than a number, so that set has only four
         // numeric boundaries. Any code that parses it as a number has to deal with that.
         Threshold.szLevel5_S = "    ";

         // Loads the _W label set, not the _S one, no matter which level type is chosen.
         Threshold.szContents01 = CONTENTS01_W;
         Threshold.szContents12 = CONTENTS12_W;
         Threshold.szContents23 = CONTENTS23_W;
         Threshold.szContents34 = CONTENTS34_W;
         Threshold.szContents45 = CONTENTS45_W;
         Threshold.szContents56 = CONTENTS56_W;

         // Default type "1" selects the _W column in GetThresholdLevel.
         Threshold.szLevelType = "1";
         #endregion

         #region DatFile
         DatFile.szDatFile = DATFILE_VERSION;
         // Init reads this from InfomationForm, so it depends on that class's constant.
         DatFile.szSoftware = InfomationForm.SOFTWARE_VERSION; 
         DatFile.szUpDateMessage = "";
         #endregion

      }

      /// <summary>
      /// レベルタイプ取得
      /// </summary>
      public static int GetLevelType()
      {
         // int.Parse throws on a null, empty or non-numeric value. Init leaves "1" here, so that
         // failure can only come from a value set later.
         int nRet = int.Parse(Parameter.Threshold.szLevelType);
         return nRet;
      }

      /// <summary>
      /// 閾値情報
      /// </summary>
      public static string GetThresholdLevel(int nNo)
      {
         // Uses the currently stored level type. For example, with Init's defaults,
         // GetThresholdLevel(3) gives type 1 and returns szLevel3_W, which is "26.0".
         return GetThresholdLevel(nNo, GetLevelType());
      }

      /// <summary>
      /// 閾値情報
      /// </summary>
      public static string GetThresholdLevel(int nNo, int nType)
      {
         #region ローカル変数
         string szRet = "";
         #endregion

         #region 処理
         // Type 0 reads the _U fields, type 1 the _W fields and type 2 the _S fields. Any other
         // type matches no case and leaves szRet as "".
         switch (nType)
         {
            case 0:
               //ブラックグローブ
               switch (nNo)
               {
                  // Only level numbers 1 to 5 match; 0, 6 or a negative number fall through and
                  // return "".
                  case 1:
                     szRet = Parameter.Threshold.szLevel1_U;
                     break;
                  case 2:
                     szRet = Parameter.Threshold.szLevel2_U;
                     break;
                  case 3:
                     szRet = Parameter.Threshold.szLevel3_U;
                     break;
                  case 4:
                     szRet = Parameter.Threshold.szLevel4_U;
                     break;
                  case 5:
                     szRet = Parameter.Threshold.szLevel5_U;
                     break;
               }
               break;
            case 1:
               //白茶カワリ
               switch (nNo)
               {
                  case 1:
                     szRet = Parameter.Threshold.szLevel1_W;
                     break;
                  case 2:
                     szRet = Parameter.Threshold.szLevel2_W;
                     break;
                  case 3:
                     szRet = Parameter.Threshold.szLevel3_W;
                     break;
                  case 4:
                     szRet = Parameter.Threshold.szLevel4_W;
                     break;
                  case 5:
                     szRet = Parameter.Threshold.szLevel5_W;
                     break;
               }
               break;
            case 2:
               //白茶
               switch (nNo)
               {
                  // In the _S set, level 5 returns the four-space string from Init unless a loaded
                  // value has replaced it.
                  case 1:
                     szRet = Parameter.Threshold.szLevel1_S;
                     break;
                  case 2:
                     szRet = Parameter.Threshold.szLevel2_S;
                     break;
                  case 3:
                     szRet = Parameter.Threshold.szLevel3_S;
                     break;
                  case 4:
                     szRet = Parameter.Threshold.szLevel4_S;
                     break;
                  case 5:
                     szRet = Parameter.Threshold.szLevel5_S;
                     break;
               }
               break;
         }
         #endregion

         #region 戻り値
         // An unknown type or level gives an empty string rather than an exception, so callers
         // must check for "" before they parse the result.
         return szRet;
         #endregion
      }

      #endregion

   }
}
