/*
 * Talks to a WBGT sensor over a serial port and reports results to a window by posting Windows
 * messages whose IDs the caller sets. Worker is the long-running loop: it scans ports until one
 * answers a version query, sets the auto power-off time, then waits on CommandEvent for each
 * complete frame and classifies it, storing its text in szWbgtData or szWbgtRealtimeData before
 * posting. Incoming bytes reach a shared buffer through DataReceivedHandler, run by the port's
 * DataReceived event or, on Mono, by a polling thread; the handler ends a frame at EOT and sets
 * bAck on ACK. The Send methods write frames that start with STX and end with byte 3, then poll
 * bAck. Close stops the loops.
 */
using System;
using System.Linq;
using System.Text;                    //バイト＝＞文字列変換用
using System.Threading;               //外部割込み処理用
using System.Runtime.InteropServices; //Diag用Wait処理用

namespace WBGT_MailingSystem
{
    class RsThread
    {
        /// <summary>
        /// Size of the receive buffer; once the write position passes its end it wraps back to 0.
        /// </summary>
        private const int BUFF_LENGTH = 512;	// バッファ長
        private const byte RS_STX = 0x02;		// WBGT==>PC開始コード
        private const byte RS_EOT = 0x04;		// WBGT==>PC終了コード
        private const byte RS_ACK = 0x06;		// PC==>WBGT応答正常
        /// <summary>
        /// These three values are what AnalyzeCommand returns.
        /// </summary>
        const int RSDATA_ERROR = 0;				// エラー応答
        const int RSDATA_WBGT = 1;				// 記録応答
        const int RSDATA_WBGT_REALTIME = 2;		// リアルタイムデータ応答
        /// <summary>
        /// Set by Worker from a record frame: 38 characters starting at offset 2.
        /// </summary>
        public string szWbgtData;				// WBGTデータ
        /// <summary>
        /// Set by Worker from a realtime frame: 16 characters starting at offset 4.
        /// </summary>
        public string szWbgtRealtimeData;		// WBGTリアルタイムデータ
        private bool bContinue;					// ループ制御
        /// <summary>
        /// The three message IDs are read at posting time, so they should be set before Worker
        /// starts.
        /// </summary>
        private int m_nFindWbgtId;				// WBGTセンサー発見メッセージＩＤ
        private int m_nWbgtDataId;				// WBGTデータＩＤ
        private int m_nWbgtRealtimeDataId;		// WBGTリアルタイムデータＩＤ
        private IntPtr hWnd;					// 親呼び出し元ハンドル


        /// <summary>
        /// Auto-reset event set by the receive handler when a frame ending in EOT is stored; Worker
        /// waits on it, and Close sets it to wake Worker.
        /// </summary>
        private AutoResetEvent CommandEvent;	// メッセージイベント
        private System.IO.Ports.SerialPort Serial;                          // RS-232C通信構造体
        public string szComPortStr;											// WBGTが接続されたシリアルポート文字
        /// <summary>
        /// Receive state written by the receive handler and read or reset by Worker and the Send
        /// methods.
        /// </summary>
        private RsBuffInfo RsInfo = new RsBuffInfo();
        /// <summary>
        /// PostMessage queues a message to the window and returns without waiting for it to be
        /// handled; the window handle is passed as an int.
        /// </summary>
        [DllImport("USER32.DLL")]
        private static extern int PostMessage(int hwnd, int msg, int wparam, int lparam);	// 親に対する指令メッセージ送信アプリ

        // 受信バッファ構造体
        private struct RsBuffInfo
        {
            public byte[] m_Buff;	// 受信バッファ領域
            /// <summary>
            /// Length of the last complete frame including its EOT byte.
            /// </summary>
            public int nCommandLength;			// １コマンド分のデータ長
            public int nWritePos;					// 書き込みバッファ位置
            /// <summary>
            /// Set by the handler when an ACK byte arrives; the Send methods clear it and then wait
            /// for it.
            /// </summary>
            public bool bAck;						// Ack受信フラグ
        };


        public RsThread(IntPtr hWnd)			// コンストラクタ
        {
            // Windowハンドル代入
            this.hWnd = hWnd;
            // RS232C送受信クラス構築
            Serial = new System.IO.Ports.SerialPort();
            // DataReceived is raised on a thread-pool thread, so the handler runs alongside Worker
            // and the Send methods.
            Serial.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(DataReceivedHandler);
            // 動作制御用フラグ判定
            bContinue = true;

            // RS-232C受信バッファ初期化
            RsInfo.m_Buff = new byte[BUFF_LENGTH];
            RsInfo.nCommandLength = 0;
            RsInfo.nWritePos = 0;
            CommandEvent = new AutoResetEvent( false );
            // Mono では DataReceived が発生しないため、受信をポーリングする
            if (Type.GetType("Mono.Runtime") != null) new Thread(PollReceived) { IsBackground = true }.Start();
        }
        public int FindWbgtId
        {
            get
            {
                return m_nFindWbgtId;
            }
            set
            {
                m_nFindWbgtId = value;
            }
        }
        public int WbgtDataId
        {
            get
            {
                return m_nWbgtDataId;
            }
            set
            {
                m_nWbgtDataId = value;
            }
        }
        public int WbgtRealtimeDataId
        {
            get
            {
                return m_nWbgtRealtimeDataId;
            }
            set
            {
                m_nWbgtRealtimeDataId = value;
            }
        }
        private int CheckWbgtPort()
        {
            //シリアルポートを検出
            szComPortStr = "";	// ポート文字クリア

            // Each port name the system reports is tried in turn with fixed 9600 baud 8N1
            // settings.
            string[] portlist = System.IO.Ports.SerialPort.GetPortNames();

            //通信条件初期化
            Serial.BaudRate = 9600;                                 // ９６００bps
            Serial.DataBits = 8;                                    // ８N１
            Serial.Parity = System.IO.Ports.Parity.None;            // パリティＮＯ
            Serial.StopBits = System.IO.Ports.StopBits.One;         // ストップビット１
            Serial.Handshake = System.IO.Ports.Handshake.None;      // フロー制御なし
            Serial.Encoding = System.Text.Encoding.Default;         // 通常のｴﾝｺｰﾃｨﾝｸﾞ
            Serial.RtsEnable = true;                                // ＲＴＳ線ＯＮ
            Serial.DtrEnable = true;                                // ＤＴＲ線ＯＮ
            Serial.WriteTimeout = 1000;                             // 送信ﾀｲﾑｱｳﾄ

            foreach(string portName in portlist)
            {
                int num;
                // Keeps the name up to the first non-digit after its first three characters.
                // Example: "COM12x" becomes "COM12".
                for (num = 3; num < portName.Length; num++)
                {
                    if (portName[num] < '0' || portName[num] > '9')
                    {
                        break;
                    }
                }
                Serial.PortName = portName.Substring(0, num);
                try
                {
                    // A port that fails to open is skipped.
                    Serial.Open();
                }
                catch (Exception)
                {
                    continue;
                }
                // RS-232C受信バッファ初期化
                RsInfo.nCommandLength = 0;
                RsInfo.nWritePos = 0;
                //要求コマンド送信（バージョン）
                try
                {
                    // Version query frame: STX, '#', 'v' and byte 3; a write error is ignored and
                    // the reply check still runs.
                    Serial.Write(new byte[] { RS_STX }, 0, 1);
                    Serial.Write("#");
                    Serial.Write("v");
                    Serial.Write(new byte[] { 3 }, 0, 1);
                }
                catch (Exception)
                {
                }
                // 0.3s待ち
                for (int retry = 0; retry < 3; retry++)
                {
                    // Checks three times at 100 ms intervals. A reply counts when a frame of at
                    // least 20 bytes has arrived with "WBGT" at offsets 2 to 5.
                    Thread.Sleep(100);
                    //応答チェック
                    if (RsInfo.nCommandLength >= 20
                        && RsInfo.m_Buff[2] == 'W'
                        && RsInfo.m_Buff[3] == 'B'
                        && RsInfo.m_Buff[4] == 'G'
                        && RsInfo.m_Buff[5] == 'T')
                    {
                        //WBGTが接続されたポートを記憶
                        szComPortStr = portName;
                        //通信処理こすスレッドにメッセージ送信
                        PostMessage((int)hWnd, m_nFindWbgtId, 0, 0);
                        // The matching port stays open for Worker. szComPortStr keeps the name as
                        // listed, not the trimmed name used to open it.
                        return 1;
                    }
                }
                //ポートクローズ
                Serial.Close();
            }
            // 0 means no port answered; every port that was opened has been closed again.
            return 0;
        }
        //プロセス終了要求
        public void Close()
        {
            // Clearing the flag ends the scan, polling and control loops at their next check;
            // setting the event wakes Worker if it is blocked in WaitOne.
            bContinue = false;
            CommandEvent.Set();
        }

        // ===========================================================
        //   関　数　名：  SendSetTime
        //	 機能概要  WBGTに対して現在時刻を設定する。
        //	 返　　値：	true：正常応答　false：異常応答
        // ===========================================================
        public bool SendSetTime()
        {
            string szBuff;
            System.DateTime nowTime;	//現在時刻取得用

            // RS-232C受信バッファ初期化
            RsInfo.nCommandLength = 0;
            RsInfo.nWritePos = 0;

            // 要求コマンド送信
            Serial.Write(new byte[] { RS_STX }, 0, 1);          // 開始コード
            Serial.Write("T");                                  // 時刻設定

            // 内部時刻を現在時刻に設定する
            nowTime = DateTime.Now;

            // The fixed layout puts the year digits at positions 2-3, month at 5-6, day at 8-9,
            // hour at 11-12 and minute at 14-15. Example: a time of 13:45 contributes "1345", and
            // the seconds are always sent as "00".
            szBuff = nowTime.ToString("yyyy/MM/dd HH:mm:ss");   // 内部時刻取得
            Serial.Write(szBuff.Substring(2, 1));               // 送信(年) 01年を抜きとって
            Serial.Write(szBuff.Substring(3, 1));               // 送信(年)
            Serial.Write(szBuff.Substring(5, 1));               // 送信(月)
            Serial.Write(szBuff.Substring(6, 1));               // 送信(月)
            Serial.Write(szBuff.Substring(8, 1));               // 送信(日)
            Serial.Write(szBuff.Substring(9, 1));               // 送信(日)
            Serial.Write(szBuff.Substring(11, 1));              // 送信(時)
            Serial.Write(szBuff.Substring(12, 1));              // 送信(時)
            Serial.Write(szBuff.Substring(14, 1));              // 送信(分)
            Serial.Write(szBuff.Substring(15, 1));              // 送信(分)

            Serial.Write("0");                                           // 送信(秒)
            Serial.Write("0");                                           // 送信(@)
            Serial.Write("\u0003");                             // 送信(終了コード)

            // ACK受信許可
            RsInfo.bAck = false;
            // 応答受信検査
            for (int retry = 0; retry < 3; retry++)
            {
                // Waits up to about 300 ms, leaving early once the receive handler has seen an ACK
                // byte.
                Thread.Sleep(100);  // 0.1s待ち
                if (RsInfo.bAck == true) break;
            }

            // 受信バッファクリア
            ClearRsBuff();
            // RS-232C応答受信確認
            return (RsInfo.bAck);       // 送信正常なら True が返る
        }

        // ===========================================================
        //   関　数　名：	SendSetMemInterval
        //	 機　　能：  WBGTに記録間隔を１分に設定する。
        //   返　　値：	true=正常応答 ： False＝異常応答
        // ===========================================================
        public bool SendSetMemInterval()
        {
            // RSー232C受信バッファ初期化
            RsInfo.nCommandLength = 0;
            RsInfo.nWritePos = 0;
            // ACK受信許可
            RsInfo.bAck = false;
            // 要求コマンド送信
            Serial.Write(new byte[] { RS_STX }, 0, 1);  // 開始コード
            Serial.Write("I");                          // 記録間隔設定
            Serial.Write("0");						          // 記録間隔=1(分) (1分〜1440分[1日])
            Serial.Write("0");
            Serial.Write("1");
            Serial.Write(new byte[] { 0x03 }, 0, 1);    // 終了コード
            // 応答受信検査
            for (int retry = 0; retry < 3; retry++)
            {
                Thread.Sleep(100);  // 0.1s待ち
                if (RsInfo.bAck == true) break;
            }
            // 受信バッファクリア
            ClearRsBuff();
            return (RsInfo.bAck);   // 送信正常ならTrueが返る 
        }
        /// <summary>
        /// Requests one realtime reading and returns at once; any answer is handled by Worker, not
        /// here.
        /// </summary>
        public void SendRequestRealtimeData()
        {
            Serial.Write(new byte[] { RS_STX }, 0, 1);
            Serial.Write("$");
            Serial.Write("D");
            Serial.Write(new byte[] { 0x03 }, 0, 1);
        }

        // ===========================================================
        //   関　数　名：	SendAutoPowerOff
        //   機　　能:	WBGTに自動電源OFF時間設定を送信する。
        //   返　　値：	true=正常応答 ： False＝異常応答
        // ===========================================================
        private bool SendAutoPowerOff()
        {
            // RS-232C受信バッファ初期化
            RsInfo.nCommandLength = 0;
            RsInfo.nWritePos = 0;
            // ACK受信許可
            RsInfo.bAck = false;
            // 要求コマンド送信
            Serial.Write(new byte[] { RS_STX }, 0, 1);  // 開始コード
            Serial.Write("Q");                             // 自動電源OFF時間設定
            Serial.Write("1");                             // 120秒経過(0-3)で電源OFF
            Serial.Write(new byte[] { 0x03 }, 0, 1);    // 終了コード
            // 応答受信検査
            for (int retry = 0; retry < 3; retry++)
            {
                Thread.Sleep(100);  // 0.1s待ち
                if (RsInfo.bAck == true) break;
            }
            // 受信バッファクリア
            ClearRsBuff();
            // 送信正常時 True
            return (RsInfo.bAck);
        }
        ///-------------------------------------------------------

        //  関　数　名；	Worker
        //  機　　能：	 通信処理
        //  引　　数：	
        //  返　　値：
        ///-------------------------------------------------------

        public void Worker()
        {
            // コンポーネント起動処理待ち
            Thread.Sleep(500);
            // Scans again every 3 seconds until a sensor answers or Close is called.
            while (bContinue)
            {
                //シリアルポート検出
                int ret_gCheck = CheckWbgtPort();
                if (ret_gCheck == 1)
                {
                    break;
                }
                Thread.Sleep(3000);
            }
            // 初期化処理
            if (bContinue == true) SendAutoPowerOff();	// WBGT自動OFF時間設定送信
            // 制御ループ
            while (bContinue == true)
            {
                // イベント待ち
                CommandEvent.WaitOne();
                // Close also sets the event, so the flag is checked again after every wake-up.
                if (bContinue == false) break;

                string strBuff;
                // Only frames recognised by AnalyzeCommand are used; any other frame is dropped
                // and the buffer position reset.
                switch (AnalyzeCommand())
                {
                    // The whole 512-byte buffer is decoded, and the record text is taken from
                    // offsets 2 to 39 of the 45-byte frame.
                    case RSDATA_WBGT:
                        // 文字列変換
                        strBuff = System.Text.Encoding.ASCII.GetString(RsInfo.m_Buff);
                        // 値代入
                        szWbgtData = strBuff.Substring(2, 38);
                        // 親に対してメッセージ送信
                        PostMessage((int)hWnd, m_nWbgtDataId, 0, 0);
                        break;
                    // The realtime text is 16 characters from offset 4 of the 65-byte frame.
                    case RSDATA_WBGT_REALTIME:
                        // 文字列変換
                        strBuff = System.Text.Encoding.ASCII.GetString(RsInfo.m_Buff);
                        // 値代入
                        szWbgtRealtimeData = strBuff.Substring(4, 16);
                        // 親に対してメッセージ送信
                        PostMessage((int)hWnd, m_nWbgtRealtimeDataId, 0, 0);
                        break;
                    default:
                        break;
                }
                // コマンド受信領域のクリア処理
                RsInfo.nCommandLength = 0;
                RsInfo.nWritePos = 0;
            }	// while(bContinue== true )
            // ポートクローズ処理
            if (Serial.IsOpen) Serial.Close();
        }

        // ===========================================================
        //   関　数　名：	ClearRsBuff
        //   機　　能：	受信データバッファをクリアする
        //   引　　数；	なし
        // ===========================================================
        private void ClearRsBuff()
        {
            // Resetting the event discards a frame signal raised by a command's reply, so Worker
            // does not wake for it.
            CommandEvent.Reset();
            RsInfo.nCommandLength = 0;
            RsInfo.nWritePos = 0;
        }

        // ===========================================================
        //   関　数　名： DataReceivedHandler
        //	 機　　能：	 割込みを検出後に応答応答とACK/EOT存在検査を行う。
        //   引　　数；	イベント送信元デバイスクラス，イベント引数クラス
        // ===========================================================
        private void DataReceivedHandler(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            // Reads at most 256 of the waiting bytes and copies each into the shared buffer. On
            // EOT it records the frame length, signals Worker, resets the write position and
            // returns, so bytes after the EOT in the same read are not stored. An ACK byte sets
            // bAck and is stored like any other byte.
            System.IO.Ports.SerialPort sp = (System.IO.Ports.SerialPort)sender;
            //受信した全データを内部バッファに格納
            Byte[] readBuffer = new Byte[256];
            int numData;
            // Counts waiting bytes on the Serial field rather than on sp; both refer to the same
            // port, since the handler is attached only to Serial and the poller passes Serial.
            numData = sp.Read(readBuffer, 0, Math.Min(Serial.BytesToRead, readBuffer.Length));
            //取り出した受信データでループ
            for (int num = 0; num < numData; num++)
            {
                // RS-232C受信バッファが上限超えならクリアする
                if (RsInfo.nWritePos > BUFF_LENGTH - 1) RsInfo.nWritePos = 0;

                // 受信バッファにポート受信データをコピー
                if ((RsInfo.m_Buff[RsInfo.nWritePos++] = readBuffer[num]) == RS_EOT)
                {
                    // コマンド長を記録
                    RsInfo.nCommandLength = RsInfo.nWritePos;
                    // 通信終了イベント送信
                    CommandEvent.Set();
                    // 受信バッファ書き込み位置記憶
                    RsInfo.nWritePos = 0;
                    return;
                }
                if (readBuffer[num] == RS_ACK)
                {
                    RsInfo.bAck = true;
                }
            }
        }

        // ===========================================================
        //   関　数　名： PollReceived
        //	 機　　能：	 DataReceived が発生しない環境で受信データを監視し、DataReceivedHandler を呼ぶ
        // ===========================================================
        private void PollReceived()
        {
            // Polls every 10 ms while running and calls the handler with a null event argument,
            // which the handler never reads; any exception is swallowed so polling continues.
            while (bContinue)
            {
                try
                {
                    if (Serial.IsOpen && Serial.BytesToRead > 0) DataReceivedHandler(Serial, null);
                }
                catch (Exception)
                {
                }
                Thread.Sleep(10);
            }
        }

        // ===========================================================
        //   関　数　名：	AnalyzeCommand
        //   機　　能：	受信バッファ内容よりコマンド種別を判定する
        //   引　　数：	なし
        //   返　　値：	コマンド種別
        // ===========================================================
        private int AnalyzeCommand()
        {
            // Frames are recognised by their first bytes and exact length, EOT included: 'o' with
            // 45 bytes is a record, and 'D','w','i' with 65 bytes is realtime data.
            if (RsInfo.m_Buff[0] == RS_STX)
            {
                if (RsInfo.m_Buff[1] == 'o' &&
                    RsInfo.nCommandLength == 45) return RSDATA_WBGT;

                if (RsInfo.m_Buff[1] == 'D'
                    && (RsInfo.m_Buff[2] == 'w')
                    && (RsInfo.m_Buff[3] == 'i')
                    && (RsInfo.nCommandLength == 65)) return RSDATA_WBGT_REALTIME;
            }
            return RSDATA_ERROR;
        }
    }
}
