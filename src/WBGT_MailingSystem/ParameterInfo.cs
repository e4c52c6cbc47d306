/*
 * Plain value structs that group the program's settings: mail server, user, system, thresholds and
 * dat file details. Every field is public, and most are strings, even counts and intervals, so a
 * reader must parse numbers itself. Being structs, they are copied on assignment, so a changed
 * copy does not affect the original. Unset strings are null, not empty.
 */
namespace WBGT_MailingSystem
{
   /// <summary>
   /// メールサーバ情報構造体
   /// </summary>
   public struct MailSeverInfo
   {
      public string szSmtpServer;
      public string szPopUserId;
      public string szPopPassword;
      public bool bSmtpAuth;
      public bool bSmtpAuthCramMd5;
      public bool bSmtpAuthLogin;
      public bool bSmtpAuthPlain;
      public bool bSmtpUser;
      public string szSmtpUserId;
      public string szSmtpPassword;
      /// <summary>
      /// Separate from the auth flags above; it carries no port, unlike the Smtps property that
      /// sets one.
      /// </summary>
      public bool bSmtps;
   }

   /// <summary>
   /// ユーザ情報構造体
   /// </summary>
   public struct UserInfo
   {
      public string szName;
      public string szFromAddress;
      public string szToAddress;       // [,] で区切られた配信先メールアドレス
   }

   /// <summary>
   /// システム情報構造体
   /// </summary>
   public struct SystemInfo
   {
      /// <summary>
      /// Intervals are kept as text, so they must be parsed before use.
      /// </summary>
      public string szMailDeliveryInterval;
      public string szDataSaveInterval;
      public bool bSaveDataToPc;
      public string szSaveDir;
      public string szMessageBody;
      public string szPostCode;
      public string szMailCompanyInterval;
      public string szAvrNumber;
      public string szContinuousNumberUp;
      public string szContinuousNumberDown;
      public string szCompanyUrl;
      public string szCompanyMailAddress;
      public string szIniFileVersion;
   }

   /// <summary>
   /// 閾値情報構造体 (_U:ユーザ独自, _W:労働衛生用, _S:スポーツ・一般用)
   /// </summary>
   public struct ThresholdInfo
   {
      public string szLevel1_U;
      public string szLevel2_U;
      public string szLevel3_U;
      public string szLevel4_U;
      public string szLevel5_U;
      public string szLevel1_W;
      public string szLevel2_W;
      public string szLevel3_W;
      public string szLevel4_W;
      public string szLevel5_W;
      public string szLevel1_S;
      public string szLevel2_S;
      public string szLevel3_S;
      public string szLevel4_S;
      public string szLevel5_S;
      /// <summary>
      /// Six contents fields, one more than the five levels in each threshold set.
      /// </summary>
      public string szContents01;
      public string szContents12;
      public string szContents23;
      public string szContents34;
      public string szContents45;
      public string szContents56;
      public string szLevelType;
   }

   /// <summary>
   /// datファイル情報構造体
   /// </summary>
   public struct DatFileInfo
   {
      public string szDatFile;
      public string szSoftware;
      public string szUpDateMessage;
   }
}
