/*
 * Builds and sends one mail over SMTP for each request, and keeps a shared ring log of what was
 * sent. A caller first stores the readings with SetWbgtInfo, or a test body with SetTestMailInfo.
 * SendMailDelivery then picks the recipients, subject and body for the mail type, and
 * CreateMessage turns them into an ISO-2022-JP message. The send runs on a worker through a
 * delegate while the calling thread polls and pumps window messages. The completion callback logs
 * the outcome and releases the caller, so the call returns only after the send has ended.
 */
using System;
using System.Text;
using System.Web;
using System.Windows.Forms;

namespace WBGT_MailingSystem
{
	/// <summary>
	/// メール送信処理
	///
	/// </summary>
	class MailDelivery
	{
		/// <summary>
		/// Result codes used as RecordSendMail types. MAIL_NONE logs a settings error, and
		/// MAIL_ERROR and MAIL_NOERROR log the outcome of a send.
		/// </summary>
		public const int MAIL_ERROR			= 100;
		public const int MAIL_NOERROR		= 101;
		public const int MAIL_NONE			= -1;

		/// <summary>
		/// Mail types passed to SendMailDelivery. The level types are consecutive, so
		/// RecordSendMail gets the level index as nType - MAIL_LEVEL_01; for example MAIL_LEVEL_34
		/// (5) gives 3.
		/// </summary>
		public const int MAIL_INTERVAL		= 0;
		public const int MAIL_INTERVAL_C	= 1;
		public const int MAIL_LEVEL_01		= 2;
		public const int MAIL_LEVEL_12		= 3;
		public const int MAIL_LEVEL_23		= 4;
		public const int MAIL_LEVEL_34		= 5;
		public const int MAIL_LEVEL_45		= 6;
		public const int MAIL_LEVEL_56		= 7;
		public const int MAIL_TEST			= 8;

        // Telsano.Mail名前空間のAwSmtpクラス
        private Telsano.Mail.AwSmtp Smtp;

        /// <summary>
        /// MailRecord is static, so every instance shares one log. The first constructor allocates
        /// its MAX_RECORD slots; later instances keep the log as it is.
        /// </summary>
        public static int MAX_RECORD = 20;
		public static MailRecordInfo MailRecord;
		/// <summary>
		/// Set true before the send starts and cleared only by sendMessage_Callback; the wait loop
		/// in SendMailDelivery spins on it.
		/// </summary>
		private bool bIsSending;
		private bool bShowErrMsg = true;
		/// <summary>
		/// When set during a send, the wait loop closes the connection by force and sets status -1,
		/// so SendMailDelivery returns false.
		/// </summary>
		private bool bBreakRequested;
		/// <summary>
		/// Send status: 0 is success, 2 is a failed connect, 3 is a failed send and -1 is a forced
		/// stop.
		/// </summary>
		private int nSendMailStatus;
		/// <summary>
		/// False means the callback must log the outcome. Only interval and level mails clear it,
		/// so company data mails and test mails leave no outcome entry.
		/// </summary>
		private bool bIsWriteRecord;

		private string szMailBodyText;
		private string szMailTo;
		private string szMailCc;
		private string szMailBcc;
		private string szMailSubject;
		private string szMailMessageBody;
		private string szMailTime;
		private string szMailWbgt;
		private string szMailTa;
		private string szMailTg;
		private string szMailRH;

		/// <summary>
		/// When true, a test mail carries the log lines in its body and every mail gets the INI
		/// file attached.
		/// </summary>
		private bool bIsInternalInfo;

		#region MailDeliveryメソッド
		public MailDelivery()
		{
			if (MailRecord.szData == null)
			{
				MailRecord.szData	= new string[MAX_RECORD];
				MailRecord.nWritePos = 0;
				MailRecord.nReadPos = 0;
				MailRecord.bIsWriteFull = false;
				MailRecord.bIsReadFull = false;
			}

			// AwSMTPクラスのインスタンスを用意
			Smtp = new Telsano.Mail.AwSmtp();

			// SMTPサーバとPOPサーバをセットする
			SetSmtpPopServer();
		}

		/// <summary>
		/// SMTPサーバとPOPサーバの設定
		/// </summary>
		public void SetSmtpPopServer()
		{
			// Copies the current mail settings into the SMTP object. The constructor calls this
			// once, so call it again after the settings change.
			Smtp.Server = Parameter.Mail.szSmtpServer;

			Smtp.Auth = Parameter.Mail.bSmtpAuth;
			Smtp.AuthCramMd5 = Parameter.Mail.bSmtpAuthCramMd5;
			Smtp.AuthLogin = Parameter.Mail.bSmtpAuthLogin;
			Smtp.AuthPlain = Parameter.Mail.bSmtpAuthPlain;

			// Uses the SMTP-specific credentials when that option is set; otherwise it reuses the
			// POP account's credentials.
			if (Parameter.Mail.bSmtpUser)
			{
				Smtp.UserId = Parameter.Mail.szSmtpUserId;
				Smtp.Password = Parameter.Mail.szSmtpPassword;
			}
			else
			{
				Smtp.UserId = Parameter.Mail.szPopUserId;
				Smtp.Password = Parameter.Mail.szPopPassword;
			}

			Smtp.Smtps = Parameter.Mail.bSmtps;
		}

		/// <summary>
		/// メール送信メイン処理
		/// </summary>
		/// <param name="nMailType">送信メールタイプ</param>
		public bool SendMailDelivery(int nMailType)
		{
			string szContent = "";
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			bIsWriteRecord = true;			// 送信結果の書き込み

			// Mails are silent by default; only the test branch turns message boxes back on.
			bShowErrMsg = false;			// エラーメッセージを出さない

			switch (nMailType)
			{
				case MAIL_INTERVAL:
				case MAIL_LEVEL_01:
				case MAIL_LEVEL_12:
				case MAIL_LEVEL_23:
				case MAIL_LEVEL_34:
				case MAIL_LEVEL_45:
				case MAIL_LEVEL_56:
					// The mail is addressed to the user's own From address, and the configured
					// destination goes in Bcc.
					szMailTo = Parameter.User.szFromAddress;		// メール宛先
					szMailCc = "";									// CC
					szMailBcc = Parameter.User.szToAddress;					// BCC

					// 件名の設定
					if (nMailType == MAIL_INTERVAL)
					{
						szMailSubject = "[WBGT Mailing System]";
					}
					else
					{
						szMailSubject = "警報情報[WBGT Mailing System]";
					}

					// 本文の設定
					szMailMessageBody = "";
					// szMailWbgt must already be set through SetWbgtInfo.
					szMailMessageBody += " 現在のWBGTは" + szMailWbgt + "℃です\r\n";
					if (nMailType == MAIL_INTERVAL)
					{

						// The \r is stripped because CreateMessage turns every \n into \r\n; a
						// stored \r\n would otherwise become \r\r\n.
						szMailMessageBody += Parameter.System.szMessageBody.Replace("\r", "");

					}
					else
					{
						switch (nMailType)
						{
							case MAIL_LEVEL_01:
								// Level type 0 uses the user's configured text, while 1 and 2 use
								// fixed texts. Any other number leaves szContent empty, and text
								// that is not a number makes int.Parse throw out of this method.
								switch (int.Parse(Parameter.Threshold.szLevelType))
								{
									case 0:			// デフォルト
										szContent = Parameter.Threshold.szContents01;
										break;
									case 1:
										szContent = Parameter.CONTENTS01_W;
										break;
									case 2:
										szContent = Parameter.CONTENTS01_S;
										break;
								}
								break;
							case MAIL_LEVEL_12:
								switch (int.Parse(Parameter.Threshold.szLevelType))
								{
									case 0:			// デフォルト
										szContent = Parameter.Threshold.szContents12;
										break;
									case 1:
										szContent = Parameter.CONTENTS12_W;
										break;
									case 2:
										szContent = Parameter.CONTENTS12_S;
										break;
								}
								break;
							case MAIL_LEVEL_23:
								switch (int.Parse(Parameter.Threshold.szLevelType))
								{
									case 0:			// デフォルト
										szContent = Parameter.Threshold.szContents23;
										break;
									case 1:
										szContent = Parameter.CONTENTS23_W;
										break;
									case 2:
										szContent = Parameter.CONTENTS23_S;
										break;
								}
								break;
							case MAIL_LEVEL_34:
								switch (int.Parse(Parameter.Threshold.szLevelType))
								{
									case 0:			// デフォルト
										szContent = Parameter.Threshold.szContents34;
										break;
									case 1:
										szContent = Parameter.CONTENTS34_W;
										break;
									case 2:
										szContent = Parameter.CONTENTS34_S;
										break;
								}
								break;
							case MAIL_LEVEL_45:
								switch (int.Parse(Parameter.Threshold.szLevelType))
								{
									case 0:			// デフォルト
										szContent = Parameter.Threshold.szContents45;
										break;
									case 1:
										szContent = Parameter.CONTENTS45_W;
										break;
									case 2:
										szContent = Parameter.CONTENTS45_S;
										break;
								}
								break;
							case MAIL_LEVEL_56:
								switch (int.Parse(Parameter.Threshold.szLevelType))
								{
									case 0:			// デフォルト
										szContent = Parameter.Threshold.szContents56;
										break;
									case 1:
										szContent = Parameter.CONTENTS56_W;
										break;
									case 2:
										szContent = Parameter.CONTENTS56_S;
										break;
								}
								break;
						}
						szMailMessageBody += szContent.Replace("\r", "");
						szMailMessageBody += "\r\n" + Parameter.System.szCompanyUrl;
					}

					// 送信結果の書き込み
					bIsWriteRecord = false;
					RecordSendMail(nMailType);

					break;
				// Data report to the vendor, sent only by Bcc to the company address. Its lines
				// end in \n, which CreateMessage converts to \r\n.
				case MAIL_INTERVAL_C:
					szMailTo = "";								// メール宛先
					szMailCc = "";								// CC
					szMailBcc = Parameter.System.szCompanyMailAddress;	// BCC
					szMailSubject = "[WBGT Mailing System]";

					szMailMessageBody = "Code=" + Parameter.System.szPostCode + "\n";
					szMailMessageBody += "TIME=" + szMailTime + "\n";
					szMailMessageBody += "WBGT=" + szMailWbgt + " ℃\n";
					szMailMessageBody += "TA=" + szMailTa + " ℃\n";
					szMailMessageBody += "TG=" + szMailTg + " ℃\n";
					szMailMessageBody += "RH=" + szMailRH + " %\n";

					break;
				// To, Bcc and the body come from SetTestMailInfo. The body is not reset here, so
				// the log lines are appended to that text.
				case MAIL_TEST:
					szMailCc = "";								// CC
					szMailSubject = "テストメール[WBGT Mailing System]";

					if (bIsInternalInfo == true)
					{
						szContent = GetNextRecord(true);
						// Reads at most MAX_RECORD entries. It stops early at the first empty or
						// null slot, which in a log that has not wrapped is the slot after the
						// newest entry.
						for (int i = 0; i < MAX_RECORD; i++)
						{
							if (szContent == "" || szContent == null)
							{
								break;
							}
							szMailMessageBody += szContent + "\r\n";
							szContent = GetNextRecord(false);
						}
					}

					bShowErrMsg = true;
					break;
			}

			// The whole message is built on the calling thread before the worker starts, so the
			// worker only connects and transmits.
			szMailBodyText = CreateMessage();

			// サブスレッドでメール送信処理を行う
			bIsSending = true;
			nSendMailStatus = 0;

			d_sendMessage d = new d_sendMessage(sendMessage_Thread);
			// BeginInvoke runs sendMessage_Thread on a thread-pool thread, and
			// sendMessage_Callback runs when it finishes.
			IAsyncResult ar = d.BeginInvoke(new AsyncCallback(sendMessage_Callback), null);

			// サブスレッドが終了するまでループ
			while (bIsSending)
			{
				// Polls every 10 ms and pumps window messages so the form keeps responding while
				// the send blocks.
				System.Threading.Thread.Sleep(10);
				Application.DoEvents();

				if (bBreakRequested)
				{
					bShowErrMsg = false;
					// ForciblyClose breaks a blocking connect or send so the worker can finish and
					// the callback can clear bIsSending.
					Smtp.ForciblyClose();
					bBreakRequested = false;
					nSendMailStatus = -1;
				}
			}

			// The worker catches its own exceptions, so EndInvoke only completes the async call
			// here.
			d.EndInvoke(ar);

			// Returns true only for status 0; the success box appears only for test mails.
			if (nSendMailStatus == 0)
			{
				if (bShowErrMsg)
				{
					string szMessage = "メールを送信しました";
					MessageBox.Show(szMessage,
					                "送信通知", 
					                MessageBoxButtons.OK);
				}
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// メール送信用メッセージの作成
		/// </summary>
		/// <returns>送信メッセージ文字列</returns>
		private string CreateMessage()
		{
			// 改行記号
			string szCrLf = "\r\n";

			// メール本文の文字コード
			System.Text.Encoding Encod = System.Text.Encoding.GetEncoding("iso-2022-jp");

			// 漢字を使用した時のMIMEエンコード方法を指定
			//	B = Base64 方式でエンコード
			//	Q = Quoted-Printable 方式でエンコードする
			Telsano.Mail.AwHeaderEncodingType HeaderFromType = Telsano.Mail.AwHeaderEncodingType.B;
			// B (Base64) encoding for the From and Subject headers and a 7-bit body, which fits
			// ISO-2022-JP because it is a 7-bit encoding.
			Telsano.Mail.AwHeaderEncodingType HeaderSubjectType = Telsano.Mail.AwHeaderEncodingType.B;

			// メール本文のコンテントエンコードの種類
			Telsano.Mail.AwContentTransferEncodingType BodyType = Telsano.Mail.AwContentTransferEncodingType.SevenBit;

			// 新規にメール送信用文字列作成クラスのインスタンスを作成
			Telsano.Mail.AwMessageWrite msg = new Telsano.Mail.AwMessageWrite(Encod, HeaderFromType, HeaderSubjectType, BodyType);

			// メールメッセージのdateヘッダにセットする時刻
			string szTime = "";
			string szTimezone;
			// The "r" format always ends in "GMT" but does not convert local time. Replacing it
			// with the local offset (+09:00 becomes +0900) makes the Date header state the right
			// zone.
			string szNow = DateTime.Now.ToString("r");

			// 月日にズレが生じないようにタイムゾーンも表示するように
			szTimezone = DateTime.Now.ToString("zzz").Replace(":","");
			szTime = szNow.Replace("GMT", szTimezone);

			// メールメッセージのFromアドレス
			string szFrom;
			// From is "name" <address> when both are set, the bare address when only that is set,
			// and empty otherwise.
			if (Parameter.User.szName != "" && Parameter.User.szFromAddress != "")
			{
				szFrom = "\"" + Parameter.User.szName + "\" <" + Parameter.User.szFromAddress + ">";
			}
			else if (Parameter.User.szFromAddress != "")
			{
				szFrom = Parameter.User.szFromAddress;
			}
			else
			{
				szFrom = "";
			}

			string szDomain = "";
			// The Message-Id domain is the From text from '@' onward; an address without '@' gets
			// one prefixed, and an empty address gives an id with no domain.
			int nPos = Parameter.User.szFromAddress.IndexOf("@");
			if (nPos >= 0)
			{
				szDomain = Parameter.User.szFromAddress.Substring(nPos).Trim();
			}
			else if (Parameter.User.szFromAddress.Trim() != "")
			{
				szDomain = "@" + Parameter.User.szFromAddress;
			}

			// A new GUID for each call keeps every Message-Id unique.
			string szMessageId = "<" + Guid.NewGuid().ToString() + szDomain + ">";
			msg.Header.Date = szTime;
			msg.Header.From = szFrom;																	// メールメッセージのFromアドレス
			msg.Header.Subject = szMailSubject;															// メールメッセージの件名
			msg.Header.Sender = "";
			msg.Header.To = szMailTo;																	// メールメッセージの宛先
			msg.Header.Cc = szMailCc;																	// メールメッセージのCc
			msg.Header.Bcc = szMailBcc;																	// メールメッセージのBcc
			msg.Header.Reply_To = "";
			msg.Header.Message_Id = szMessageId;
			msg.Header.In_Reply_To = "";
			msg.Header.References = "";

			// このソフトウェアの名前はどんな文字でもOKです
			System.Reflection.Assembly asm = System.Reflection.Assembly.GetEntryAssembly();
			// The entry assembly's version is placed in the X-Mailer header.
			Version ver = asm.GetName().Version;
			msg.Header.AddField("X-Mailer: WBGT_MailingSystem " + ver.ToString());

			// メールメッセージの本文をセットする
			// BodyテキストをそのままDisplayTextの値として使用する場合は、
			// DisplayTextに代入する際に、「\r」を除いて「\n」を「\r\n」に変換します
			msg.Body.DisplayText = szMailMessageBody.Replace("\r", "").Replace("\n", szCrLf);

			// デバッグモードの時は送信メールに付加ファイルを追加
			if (bIsInternalInfo == true)
			{
				// INIファイル
				string szAttachFilePath1 = "WBGT_MailingSystem.ini";
				// The file is given by a relative name and attached in Base64.
				msg.Body.AddPartMessage(szAttachFilePath1, Telsano.Mail.AwContentTransferEncodingType.Base64);
			}

			// ここまでで作成したメッセージを文字列に変換する
			return msg.GetMessage();
		}

		/// <summary>
		/// 送信メール情報のセット
		/// </summary>
		/// <param name="szTo">to</param>
		/// <param name="szBcc">Bcc</param>
		/// <param name="szTestMessageBody">本文</param>
		public void SetTestMailInfo(string szTo, string szBcc, string szTestMessageBody)
		{
			szMailTo = szTo;				// メール宛先
			szMailBcc = szBcc;				// BCC
			// Strips \r for the same reason as the other bodies; call this before sending a
			// MAIL_TEST mail.
			szMailMessageBody = szTestMessageBody.Replace("\r", "");		// メールメッセージ
		}

		/// <summary>
		/// 送信情報のセット
		/// </summary>
		/// <param name="szTime">時刻</param>
		/// <param name="szWbgt">wbgt値</param>
		/// <param name="szTa">ta値</param>
		/// <param name="szTg">tg値</param>
		/// <param name="szRH">RH値</param>
		public void SetWbgtInfo(string szTime, string szWbgt, string szTa, string szTg, string szRH)
		{
			// The values are stored as given and placed verbatim in the subject, body and log
			// lines.
			szMailTime = szTime;			// 時刻
			szMailWbgt = szWbgt;			// WBGT
			szMailTa = szTa;				// TA
			szMailTg = szTg;				// TG
			szMailRH = szRH;				// RH
		}

		/// <summary>
		/// 送信情報のセット（通常不要）
		/// </summary>
		/// <param name="bDebug">true/false</param>
		public void SetInternalInfo(bool bDebug)
		{
			bIsInternalInfo = bDebug;
		}

		/// <summary>
		/// 送信情報の記録
		/// </summary>
		/// <param name="nType">送信メールタイプ</param>
		public void RecordSendMail(int nType)
		{
			string szDescript;

			// Writes the entry for the type at nWritePos, overwriting the oldest entry once the
			// log has wrapped. Types with no case here leave the slot unchanged but still advance
			// the position.
			switch (nType)
			{
				case MAIL_NONE:
					MailRecord.szData[MailRecord.nWritePos] = szMailTime + " メール設定エラー";
					break;
				case MAIL_INTERVAL:
					MailRecord.szData[MailRecord.nWritePos] = szMailTime + " 定期メールの配信を開始しました ["
						+ szMailWbgt + "℃]";
					break;
				case MAIL_LEVEL_01:
				case MAIL_LEVEL_12:
				case MAIL_LEVEL_23:
				case MAIL_LEVEL_34:
				case MAIL_LEVEL_45:
				case MAIL_LEVEL_56:
					MailRecord.szData[MailRecord.nWritePos] = szMailTime + " メールの配信を開始しました ["
						+ szMailWbgt + "℃]" + string.Format("({0})", nType - MAIL_LEVEL_01);
					break;
				case MAIL_ERROR:
					// Appends the send status, for example " (2)" after a failed connect.
					szDescript = string.Format(" ({0})", nSendMailStatus);
					MailRecord.szData[MailRecord.nWritePos] = szMailTime + " メールの配信に失敗しました" + szDescript;
					break;
				case MAIL_NOERROR:
					MailRecord.szData[MailRecord.nWritePos] = szMailTime + " メールの配信が終了しました";
					break;
			}

			// With MAX_RECORD 20, a write at slot 19 moves nWritePos to 20, which wraps it to 0
			// and marks the log full.
			if (++MailRecord.nWritePos >= MAX_RECORD)
			{
				MailRecord.nWritePos = 0;
				MailRecord.bIsWriteFull = true;
			}
		}

		/// <summary>
		/// 送信結果取得
		/// </summary>
		/// <param name="bIsInit">true/false</param>
		/// <returns>結果文字列</returns>
		public static string GetNextRecord(bool bIsInit)
		{
			// Call with true to start at the oldest entry: slot 0 when the log has never wrapped,
			// otherwise nWritePos. Call with false to step forward. bIsReadFull records whether
			// the reader has already passed the end of the array.
			if (bIsInit == true)
			{
				if (MailRecord.bIsWriteFull == false)
				{
					MailRecord.nReadPos = 0;
					MailRecord.bIsReadFull = true;
				}
				else
				{
					MailRecord.nReadPos = MailRecord.nWritePos;
					MailRecord.bIsReadFull = false;
				}
			}
			else
			{
				// Once the reader has wrapped and caught up with the write position, the log is
				// exhausted and "" is returned.
				if (MailRecord.bIsReadFull == true && MailRecord.nReadPos == MailRecord.nWritePos)
				{
					return "";
				}

				// For a full log with nWritePos 5, the reads return slots 5..19 and then 0..4,
				// twenty entries in all.
				if (++MailRecord.nReadPos >= MAX_RECORD)
				{
					MailRecord.nReadPos = 0;
					MailRecord.bIsReadFull = true;
				}
			}

			return MailRecord.szData[MailRecord.nReadPos];
		}

		// サブスレッドで実行するメソッド
		private void sendMessage_Thread()
		{
			// An exception counts as a failed send (status 3), and the finally block always closes
			// the connection.
			try
			{
				// ---SMTPサーバへ接続
				if (!Smtp.Connect())
				{
					if (bShowErrMsg == true)
					{
                        string szMessage = "SMTP サーバに接続できません\u3000    ";

                        MessageBox.Show(szMessage,
                                            "確認", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    // The status codes set here are what RecordSendMail shows in a failure entry.
                    nSendMailStatus = 2;				// 接続が失敗の場合
					return;
				}

				// メールを送信する
				System.Text.Encoding Encod = System.Text.Encoding.GetEncoding("iso-2022-jp");
				// Uses the same encoding that CreateMessage used to build the text.
				bool bResult = Smtp.SendMessage(szMailBodyText, Encod);

				// 送信の成否
				if (!bResult)
				{
					if (bShowErrMsg == true)
					{
                        string szMessage = "エラーが発生しました\u3000    ";

                        MessageBox.Show(szMessage,
                                            "確認", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    nSendMailStatus = 3;				// 送信が失敗の場合
				}
			}
			catch
			{
				nSendMailStatus = 3;				// 例外の場合も送信の失敗
			}
			finally
			{
				Smtp.Close();
			}
		}

		// アプリケーションスレッドで実行するコールバックメソッド
		private void sendMessage_Callback(IAsyncResult ar)
		{
			// Status 0 or below is logged as a finished delivery, and a positive status as a
			// failure. Each is written only if the interval or level branch asked for it.
			if (nSendMailStatus <= 0)
			{
				// 送信結果の記録
				if (bIsWriteRecord == false)
				{
					bIsWriteRecord = true;
					RecordSendMail(MAIL_NOERROR);
				}
			}
			else
			{
				if (bIsWriteRecord == false)
				{
					bIsWriteRecord = true;
					RecordSendMail(MAIL_ERROR);
				}
			}
			// サブスレッド終了
			bIsSending = false;
		}
		#endregion MailDeliveryメソッド

		/// <summary>
		/// Parameterless delegate that SendMailDelivery uses to run sendMessage_Thread through
		/// BeginInvoke and EndInvoke.
		/// </summary>
		private delegate void d_sendMessage();
		#region MailDeliveryプロパティ
		#endregion MailDeliveryプロパティ
	}

	/// <summary>
	/// 送信履歴(リングバッファ)構造体
	/// </summary>
	public struct MailRecordInfo
	{
		public string[] szData;			// 履歴文字列
		public int nWritePos;			// 書き込み位置
		public int nReadPos;			// 読み出し位置
		public bool bIsWriteFull;		// 書き込みが一巡した
		public bool bIsReadFull;		// 読み出しが一巡した
	}

	/// <summary>
	/// 送信メールの種類
	/// </summary>
	public enum EMailFlag
	{
		TEST_MAIL = MailDelivery.MAIL_TEST		// テストメール
	}
}
