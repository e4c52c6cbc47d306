/*
 * Runs the main window of a WBGT monitor: a serial-port worker thread reads records from a logger,
 * and this form shows them, keeps a moving average, saves records to daily CSV files and sends
 * periodic, alarm and company e-mails. The worker reports back by posting custom window messages
 * whose ids the form hands it at load, so all parsing, averaging and mailing happens in WndProc on
 * the UI thread. A 100 ms timer drives three countdowns: the LED queue drain, the receive timeout
 * and a one-shot maintenance start. Settings live in the shared static Parameter class, which
 * ReadParameter must fill before anything sized from it, such as the averaging array, is created.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Web.Mail;

namespace WBGT_MailingSystem
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Custom message ids; the first three are handed to RsThreadClass at load so the worker
        /// posts them back, and WM_CHECKDAT is posted by the timer to this form itself. WndProc
        /// switches on these same constants, so a change here changes both sides.
        /// </summary>
        const int WM_FINDWBGT     = 0x0800;
        const int WM_WBGTDATA     = 0x0801;
        const int WM_WBGTREALTIMEDATA = 0x0802;
        const int WM_CHECKDAT     = 0x803;

        // ＬＥＤのステータス下限値
        const int MAX_LED_QUEUE   = 10;         // キュー段数
        /// <summary>
        /// Passing this value to SetLedStatus drains one queued state to the LED instead of queuing
        /// a new one.
        /// </summary>
        const int LED_QUEUE       = -1;

        // ＬＥＤのステータス
        const int LED_OFF         = 0;          // ＬＥＤ消灯
        const int LED_NORUN       = 1;          // WBGTデータ受信無し
        const int LED_RUN         = 2;          // WBGTデータ受信中
        const int LED_SAVE_PC     = 3;          // PC保存中
        const int LED_MAIL        = 4;          // メール配信中
        const int LED_ALARM_MAIL  = 5;          // 警報メール配信中
        /// <summary>
        /// Also the number of realtime-data requests made after start-up; the /IN argument replaces
        /// it with -1 so none are made.
        /// </summary>
        const int MAX_JUDGE_COUNT = 10;         // 判定用の最大件数

        // 応答時間
        const int RCIVE_TIME_OUT  = 6000;       // WBGT応答タイムアウト（10分）
        /// <summary>
        /// Both timeouts are counted in 100 ms timer ticks: 6000 ticks is 600 s and 12000 ticks is
        /// 1200 s, matching the comments; changing the timer interval changes both durations.
        /// </summary>
        const int MAINTENANCE_TIME = 12000;     // メンテナンス時間（20分後にファイルの整合性を確認する）

        /// <summary>
        /// Serial-port worker object and its thread; RsThreadClass also holds the latest record
        /// strings that WndProc reads when a message arrives.
        /// </summary>
        private RsThread RsThreadClass;
        private Thread RsWorkThread;
        /// <summary>
        /// A new Maintenance object and thread are created each time WM_CHECKDAT is handled.
        /// </summary>
        private Maintenance MaintenanceClass;
        private Thread MaintenanceWorkThread;
        /// <summary>
        /// Win32 PostMessage queues a message to this window and returns without waiting; the timer
        /// uses it to hand the maintenance start to WndProc.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("USER32.DLL")]
        private static extern int PostMessage(int hwnd, int msg, int wparam, int lparam);

        // 警報時の平均値の保持変数
        private struct WbgtData
        {
            /// <summary>
            /// Alarm thresholds filled by UpdateThreshold; GetAlarmLevel tests them from dLevel5
            /// downward, so the highest threshold the value reaches decides the level.
            /// </summary>
            public double dLevel1;
            public double dLevel2;
            public double dLevel3;
            public double dLevel4;
            public double dLevel5;
            /// <summary>
            /// Last nAvrNumber WBGT readings with the newest at index 0; dAvrData is their mean,
            /// zeros left from a reset included.
            /// </summary>
            public double[] dData;
            public double dAvrData;
            /// <summary>
            /// Consecutive readings whose averaged level differs from nAlarmLevel; it must reach
            /// nContinuousNumberUp for a rise or nContinuousNumberDown for a fall before the level
            /// changes.
            /// </summary>
            public int nContinuousCount;
            public int nAvrNumber;
            public int nContinuousNumberUp;
            public int nContinuousNumberDown;
            /// <summary>
            /// Currently accepted level on the GetAlarmLevel scale 2..7, where 2 means below
            /// dLevel1 and is also the start value.
            /// </summary>
            public int nAlarmLevel;
            /// <summary>
            /// Fixed-width fields cut from the latest record and kept as text for the display, the
            /// CSV file name and the mail body.
            /// </summary>
            public string szTimeStr;
            public string szWbgtStr;
            public string szTaStr;
            public string szRhStr;
            public string szTgStr;
            public int nLevelType;
        }
        // 表示用データ保持変数
        private struct WbgtRealtimeData
        {
            /// <summary>
            /// The two WBGT strings of the last realtime response, each compared with
            /// Wbgt.szWbgtStr to see which one the logged value matched.
            /// </summary>
            public string szWbgtOutStr;
            public string szWbgtInStr;
            /// <summary>
            /// Net vote: +1 when the logged value matched the out string, -1 when it matched the in
            /// string.
            /// </summary>
            public int nOutInCount;
            /// <summary>
            /// Realtime requests still to make; decremented per response and keeps going below
            /// zero.
            /// </summary>
            public int nCount;
            /// <summary>
            /// Remaining ticks before the logger counts as silent; -1 means not armed yet or
            /// already timed out, and SetLedStatus reads it to choose blink or steady.
            /// </summary>
            public int nReciveTimeOut;
        }

        // ＬＥＤ読み込みos書き込み変数
        private struct LED_CTRL
        {
            /// <summary>
            /// Ring buffer of LED states: SetLedStatus writes at nWritePos, the timer drain reads
            /// at nReadPos, and equal positions mean empty.
            /// </summary>
            public int nReadPos;
            public int nWritePos;
            public int[] Queue;
            /// <summary>
            /// Tick counter that makes the drain run every 20 ticks, that is every 2 s.
            /// </summary>
            public int n1SCounter;
        }

 
        /// <summary>
        /// True while measuring; records still arrive when false and still update the average, but
        /// are not shown, saved or mailed.
        /// </summary>
        private bool bMeasureCondition;
        /// <summary>
        /// Set when this instance must close without the exit prompt: another copy is running or
        /// the first-run post-code dialog was cancelled.
        /// </summary>
        private bool bDoubleRun = false;

        // ＬＥＤのステータス格納
        private LED_CTRL LedCtrl;
        /// <summary>
        /// Last state actually shown on the LED, not the last one queued.
        /// </summary>
        private int nLedStatus;

        // 配信用変数
        private WbgtData Wbgt;
        private WbgtRealtimeData WbgtRealtime;

        /// <summary>
        /// Both counters count received measured records, not time; each resets when it reaches its
        /// configured interval.
        /// </summary>
        private int nWbgtMailSendCount;       // メール配信（時間間隔）カウンタ
        private int nWbgtSaveCount;           // データ保存（時間間隔）カウンタ
        /// <summary>
        /// Turned on by /OUT at load or later by the in/out vote in WM_WBGTREALTIMEDATA; nothing
        /// after load turns it off.
        /// </summary>
        private bool bSendMailCompanyEnable;  // 統計情報をメールで送信する
        /// <summary>
        /// Ticks left before maintenance is started; -1 once it has been.
        /// </summary>
        private int nMaintenanceTime;

        /// <summary>
        /// WndProc calls SetWbgtInfo with each measured record before any SendMailDelivery call for
        /// that record.
        /// </summary>
        private MailDelivery SendMail;

        // コンストラクタ
        public MainForm()
        {
            // Only the controls are built here; all other set-up waits for MainForm_Load, where
            // the window handle given to the worker exists.
            this.InitializeComponent();
        }


    /// <summary>
    /// Sets up in a fixed order: command-line flags, single-instance check, settings, worker
    /// thread, LED queue, mail sender, counters, and the timer last so no tick sees half-made
    /// state.
    /// </summary>
    private void MainForm_Load(object sender, EventArgs e)
    {
        // コマンドライン引数
        bool bCompanyMail = false;
        bool bRestart = false;
        // Arguments are compared exactly and case-sensitively; the first element is the program
        // path and matches neither flag.
        string[] szCmdLine = System.Environment.GetCommandLineArgs();
        foreach (string szCmd in szCmdLine)
        {
            if (szCmd == "/OUT")
            {
                bCompanyMail = true;
            }
            if (szCmd == "/IN")
            {
                bRestart = true;
            }
        }

        // 多重起動を防止する
        bDoubleRun = false;
        // More than one process with this process's name means another copy is running; this one
        // closes with bDoubleRun set so FormClosing skips the prompt and the thread wait, as no
        // worker exists yet.
        if (System.Diagnostics.Process.GetProcessesByName(System.Diagnostics.Process.GetCurrentProcess().ProcessName).Length>1)
        {
            MessageBox.Show("このソフトウェアは\n二重起動できません");
            bDoubleRun = true;
            this.Close();
            return;
        }
        // FormをRoundRectにする(別に必要もないので放置してもいい）
        SetRoundRect(panel1, 10.0f);

        //*****************************************************
        // 各種初期設定を行う
        // INIファイルの読み込み
        ReadParameter();
        // ReadParameter sets bDoubleRun and closes the form when the first-run post-code dialog is
        // cancelled; returning here keeps the worker thread from starting.
        if (bDoubleRun)
        {
            return;         // 郵便番号の登録が取り消された
        }

        //*****************************************************
        // ＲＳ232ＣのＢＧスレッドへ状態の通知を行うために
        // 現在のウィンドウハンドラを渡す
        RsThreadClass = new RsThread(this.Handle);
        // The ids must be set before the thread starts so its first posts already use them.
        RsThreadClass.FindWbgtId = WM_FINDWBGT;
        RsThreadClass.WbgtDataId = WM_WBGTDATA;
        RsThreadClass.WbgtRealtimeDataId = WM_WBGTREALTIMEDATA;

        //*****************************************************
        // ＲＳ２３２Ｃ通信のスレッド開始
        RsWorkThread = new Thread(RsThreadClass.Worker);
        // A background thread cannot keep the process alive on its own; FormClosing still asks it
        // to stop and waits for it.
        RsWorkThread.IsBackground = true;
        RsWorkThread.Start();

        //*****************************************************
        // ステータス表示用ＬＥＤ
        // ステータスＬＥＤの設定
        lbStateLed.BlinkInterval = 500;

        // ＬＥＤの初期化
        LedCtrl.Queue = new int[MAX_LED_QUEUE];
        LedCtrl.nReadPos = LedCtrl.nWritePos = 0;
        LedCtrl.n1SCounter = 0;
        // The queue array above must exist before this first call, which writes into it; the Off
        // state is only queued and appears on the first drain about 2 s after the timer starts.
        SetLedStatus(LED_OFF);

        // メール配信用クラス初期化
        SendMail = new MailDelivery();

        //*****************************************************
        // 各種変数の初期化
        bMeasureCondition   = false;
        nWbgtMailSendCount  = 0;

        // /OUT turns company mail on from the start; otherwise the realtime vote may turn it on
        // later.
        if (bCompanyMail)
        {
            bSendMailCompanyEnable = true;
        }
        else
        {
            bSendMailCompanyEnable = false;
        }

        nWbgtSaveCount = 0;
        // Sized from nAvrNumber, which ReadParameter has just set; before that call the struct
        // field is still 0 and the array would be empty.
        Wbgt.dData = new double[Wbgt.nAvrNumber];
        for (int nIdx = 0; nIdx < Wbgt.nAvrNumber; nIdx++ )
        {
            Wbgt.dData[nIdx] = 0.0;
        }
        Wbgt.nAlarmLevel    = 2;      // 2:初期状態、-1:負レベル、0:０レベル、1:１レベル…
        Wbgt.nContinuousCount = 0;                

        //*****************************************************
        // 統計情報変数
        if (bRestart)
        {
            // -1 makes the nCount > 0 check in WM_WBGTDATA fail, so no realtime data is requested;
            // otherwise up to MAX_JUDGE_COUNT requests are made.
            WbgtRealtime.nCount = -1;
        }
        else
        {
            WbgtRealtime.nCount = MAX_JUDGE_COUNT;
        }
        WbgtRealtime.nOutInCount = 0;
        // The receive timeout stays unarmed until Start is pressed.
        WbgtRealtime.nReciveTimeOut = -1;

        labelMailError.Visible = false;

        // Maintenance starts once, 12000 ticks (20 minutes) after load.
        nMaintenanceTime = MAINTENANCE_TIME;

        //*****************************************************
        // 各種タイマ開始
        timerMainForm.Interval = 100;
        // Started last, after every field the tick handler touches has been set.
        timerMainForm.Enabled = true;
    }
    
    //---------------------------------------------------------
    private void StartBn_Click(object sender, EventArgs e)
    {
        // Toggles measuring; the button stays disabled until WM_FINDWBGT reports the logger, so
        // RsThreadClass exists whenever this runs.
        if(bMeasureCondition==false)
        {
            // ボタンの名称変更
            bMeasureCondition = true;
            SetLedStatus( LED_RUN );
            // Asks the worker to send its two set-up commands to the logger before readings are
            // expected.
            RsThreadClass.SendSetTime();
            RsThreadClass.SendSetMemInterval();
            bnStart.Text = "停止";
            // LED_RUN was queued above but is shown later, after this line has armed the timeout,
            // so it appears blinking until readings stop for 6000 ticks.
            WbgtRealtime.nReciveTimeOut = RCIVE_TIME_OUT;

            // 変数の初期化
            for (int nIdx = 0; nIdx < Wbgt.nAvrNumber; nIdx++)
            {
                // Clearing history and alarm state makes each run start at level 2 with a
                // zero-filled average, so an alarm mail needs the full confirmation count again.
                Wbgt.dData[nIdx] = 0.0;
            }
            Wbgt.nAlarmLevel = 2;           // 2:初期状態、-1:負レベル、0:０レベル、1:１レベル…
            Wbgt.nContinuousCount = 0;                
        }
        else
        {
            // ボタンの名称変更
            bMeasureCondition = false;
            // Stopping changes only the flag, LED and caption; the worker keeps delivering
            // records, which still update the average.
            SetLedStatus( LED_NORUN  );
            bnStart.Text = "開始";
        }
    }
    
    //---------------------------------------------------------
    private void SettingBn_Click(object sender, EventArgs e)
    {
        // The dialog is told whether measuring is on; after it closes, its flags decide whether
        // thresholds are reloaded into Wbgt and whether SendMail reloads its server settings.
        SettingForm sForm = new SettingForm(bMeasureCondition);
        sForm.ShowDialog();
        sForm.Dispose();

        if (sForm.UpdateThreshold)
        {
            UpdateThreshold();
        }

        if (sForm.UpdateMail)
        {
            SendMail.SetSmtpPopServer();
        }
    }

    //---------------------------------------------------------
    private void InfoMationBn_Click(object sender, EventArgs e)
    {
        // The information dialog is given the serial port name held by the worker.
        InfomationForm iForm = new InfomationForm( RsThreadClass.szComPortStr );
        iForm.ShowDialog();
        iForm.Dispose();
    }

    //---------------------------------------------------------
    private void GarlenorLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // Opens the link target with the system's default handler.
        System.Diagnostics.Process.Start(@"http://www.sensor-maker.example/ja");
    }

    //---------------------------------------------------------
    // メインタイマ（100ms周期）
    //---------------------------------------------------------
    private void timerMainForm_Tick(object sender, EventArgs e)
    {
        // 定期的にＬＥＤのステータス出力をする
        if (++LedCtrl.n1SCounter >= 20)
        {
            // One queued LED state is shown per 2 s, so states queued in quick succession, such as
            // SAVE_PC then RUN, each stay visible about 2 s in queue order.
            SetLedStatus(LED_QUEUE);            // 未処理分の出力
            LedCtrl.n1SCounter = 0;
        }

        // Ｒｅｑｕｅｓｔ応答待ちのタイムアウト
        if (WbgtRealtime.nReciveTimeOut != -1)
        {
            // Counts down only while armed; reaching zero disarms it and queues LED_RUN, which
            // then shows steady instead of blinking because the timeout now reads -1.
            if (--WbgtRealtime.nReciveTimeOut <= 0)
            {
                WbgtRealtime.nReciveTimeOut = -1;               // タイムアウト
                SetLedStatus(LED_RUN);
            }
        }

        // メンテナンス制御
        if (nMaintenanceTime != -1)
        {
            if (--nMaintenanceTime <= 0)
            {
                // Posting instead of calling starts maintenance from WndProc after current
                // handling ends; setting -1 makes it one-shot.
                PostMessage((int)this.Handle, WM_CHECKDAT, 0, 0);
                nMaintenanceTime = -1;
            }
        }
    }


        //-------------------------------------------------------------------------------
        // ＲＳ２３２Ｃのメッセージ受け取り
        //-------------------------------------------------------------------------------
        protected override void WndProc(ref Message m)
        {
            int n;
            string sWordData;

            // Handles the posted messages on the UI thread, then passes every message, the custom
            // ones included, on to the base procedure.
            switch (m.Msg)
            {
                //********************************************************
                // WBGTロガーを見つけた
                case WM_FINDWBGT:
                    // Start is enabled only once the logger is found; LED_NORUN marks found but
                    // not measuring.
                    bnStart.Enabled = true;    // スタートボタンの有効
                    SetLedStatus( LED_NORUN);      // ＷＢＧＴ見つかったけど未動作
                    break;

                //********************************************************
                // WBGTロガーのデータ
                case WM_WBGTDATA:
                    // Captured before re-arming so a record arriving after a timeout can restore
                    // the blinking LED further down.
                    bool bTimeOut = (WbgtRealtime.nReciveTimeOut == -1);
                    WbgtRealtime.nReciveTimeOut = RCIVE_TIME_OUT;
                    // Latest record string left by the worker for this message.
                    sWordData = RsThreadClass.szWbgtData;

                    // 画面表示用に文字列でもつ
                    Wbgt.szTimeStr = "20" + sWordData.Substring(0, 14);
                    // Fixed-width fields with one separator character between them: WBGT at 15-19,
                    // Ta at 21-25, RH at 27-31, Tg at 33-37; the time gets a "20" prefix, so its
                    // offsets are two more than in the record, and a record shorter than 38
                    // characters makes Substring throw.
                    Wbgt.szWbgtStr = sWordData.Substring(15, 5);
                    Wbgt.szTaStr = sWordData.Substring(21, 5);
                    Wbgt.szRhStr = sWordData.Substring(27, 5);
                    Wbgt.szTgStr = sWordData.Substring(33, 5);

                    // 最新のWBGT値を求める
                    {
                        // 配列をシフトさせて、今回のWBGT値をdData[0]に格納する
                        for (n = (Wbgt.nAvrNumber - 1); n > 0; n--)
                        {
                            // Shift-in example with nAvrNumber 3: dData [25.0, 24.0, 23.0] and a
                            // new 26.0 become [26.0, 25.0, 24.0], mean 25.0.
                            Wbgt.dData[n] = Wbgt.dData[n - 1];
                        }
                        // double.Parse uses the current culture and throws if the field is not a
                        // number.
                        Wbgt.dData[0] = double.Parse(Wbgt.szWbgtStr);

                        // WBGT平均値を計算
                        {
                            double dSum = 0.0;
                            for (n = 0; n < (Wbgt.nAvrNumber); n++)
                            {
                                dSum += Wbgt.dData[n];
                            }
                            // The divisor is always nAvrNumber, so zeros from a reset still count:
                            // with 3 slots a first reading of 27.0 averages 9.0, which delays
                            // alarms at the start of a run.
                            Wbgt.dAvrData = dSum / Wbgt.nAvrNumber;             // WBGTの平均値
                        }
                    }

                    // 測定中のデータの場合
                    if (bMeasureCondition)
                    {
                        // 画面更新
                        textWbgtStr.Text = Wbgt.szWbgtStr;
                        textTaStr.Text = Wbgt.szTaStr;
                        textRhStr.Text = Wbgt.szRhStr;
                        textTgStr.Text = Wbgt.szTgStr;

                        // もしタイムアウト中だったら戻す
                        if (bTimeOut)
                        {
                            // Restores the blinking LED after a timeout, since the timeout was
                            // re-armed above.
                            SetLedStatus(LED_RUN);
                        }

                        // ＰＣにデータを保存
                        if (Parameter.System.bSaveDataToPc == true)
                        {
                            // Saves every Nth measured record, N parsed from the settings on each
                            // record: with 3, records 3, 6 and 9 are saved.
                            if (++nWbgtSaveCount >= int.Parse(Parameter.System.szDataSaveInterval))
                            {
                                // SAVE_PC and RUN are only queued, so the aqua LED appears after
                                // the save has already finished and then gives way to RUN about 2
                                // s later.
                                SetLedStatus(LED_SAVE_PC);                 // ＰＣ保存中
                                SaveWbgtData(sWordData);                   // データ保存を行う
                                nWbgtSaveCount = 0;                        // 配信カウンタをクリア
                                SetLedStatus(LED_RUN);                      // ＰＣ保存中を解除
                            }
                        }

                        // メール文面成形用変数にログデータを入れる
                        SendMail.SetWbgtInfo(Wbgt.szTimeStr, Wbgt.szWbgtStr, Wbgt.szTaStr, Wbgt.szTgStr, Wbgt.szRhStr);

                        // メール配信を判断を行う
                        if (int.Parse(Parameter.System.szMailDeliveryInterval) != 0)
                        {
                            // An interval of 0 turns periodic mail off; otherwise one mail goes
                            // out every N measured records.
                            if (++nWbgtMailSendCount >= int.Parse(Parameter.System.szMailDeliveryInterval))
                            {
                                SetLedStatus(LED_MAIL);                 // 配信中
                                bool bRet = SendMail.SendMailDelivery(MailDelivery.MAIL_INTERVAL);          // 配信処理
                                // Shows or hides the red mail-error label from this send's result.
                                SetSendMailInfo(bRet);
                                SetLedStatus(LED_RUN);                  // 配信中を解除
                                nWbgtMailSendCount = 0;                 // 配信カウンタをクリア
                            }
                        }

                        // 警報メール配信の判断を行う
                        {
                            // Returns a level only on a confirmed change, else -1; any confirmed
                            // change, including a fall back to 2, sends an alarm mail with that
                            // level.
                            int nAlarmLevel = CheckWbgtAlarm();         // 閾値判断

                            if (nAlarmLevel >= 0)                       // 閾値を超えた時の処理
                            {
                                SetLedStatus(LED_ALARM_MAIL);           // 配信中(赤)
                                bool bRet = SendMail.SendMailDelivery(nAlarmLevel);    // 配信処理
                                SetSendMailInfo(bRet);
                                SetLedStatus(LED_RUN);                   // 配信中(赤)を解除
                            }
                        }

                        // COMPANYメール配信の処理
                        if (bSendMailCompanyEnable == true)
                        {
                            // Takes the two characters at offset 14 of the prefixed time string as
                            // a minute; with an interval of 10, minute 30 gives 30 % 10 == 0 and a
                            // company mail is sent, minute 35 does not.
                            int nWbgtTimeMin = int.Parse(Wbgt.szTimeStr.Substring(14, 2));
                            int nMinInterval = int.Parse(Parameter.System.szMailCompanyInterval);
                            if ((nWbgtTimeMin % nMinInterval) == 0)
                            {
                                // An empty company address skips the send; the result of this send
                                // is not passed to the error label.
                                if (Parameter.System.szCompanyMailAddress != "")
                                {
                                    SendMail.SendMailDelivery(MailDelivery.MAIL_INTERVAL_C);
                                }
                            }
                        }
                        else
                        {
                            // Until company mail is on, each measured record requests one realtime
                            // reading while nCount is positive.
                            if (WbgtRealtime.nCount > 0)
                            {
                                // リアルタイムデータ要求
                                RsThreadClass.SendRequestRealtimeData();
                            }
                        }
                    }
                    break;

                //********************************************************
                // 要求したリアルタイムデータ
                case WM_WBGTREALTIMEDATA:
                    {
                        // The in and out WBGT strings are the five characters at offsets 0 and 10
                        // of the realtime response.
                        WbgtRealtime.szWbgtInStr = RsThreadClass.szWbgtRealtimeData.Substring(0, 5);
                        WbgtRealtime.szWbgtOutStr = RsThreadClass.szWbgtRealtimeData.Substring(10, 5);

                        // outだったかinだったかを判定
                        if (WbgtRealtime.szWbgtInStr != WbgtRealtime.szWbgtOutStr)
                        {
                            // Only responses whose two values differ vote; the last logged WBGT
                            // string is then matched against each, and a match with neither leaves
                            // the count alone.
                            if (Wbgt.szWbgtStr == WbgtRealtime.szWbgtOutStr)
                            {
                                WbgtRealtime.nOutInCount++;
                            }
                            else if (Wbgt.szWbgtStr == WbgtRealtime.szWbgtInStr)
                            {
                                WbgtRealtime.nOutInCount--;
                            }
                        }

                        // nCount keeps falling past zero, so every later response repeats this
                        // check; example: 10 responses with 7 out-matches and 1 in-match give 6 >
                        // 5 and turn company mail on.
                        if (--WbgtRealtime.nCount <= 0)
                        {
                            if (WbgtRealtime.nOutInCount > 5)
                            {
                                bSendMailCompanyEnable = true;
                            }
                        }
                    }
                    break;

                //********************************************************
                // メンテナンス
                case WM_CHECKDAT:
                    // Each WM_CHECKDAT starts a new background Maintenance worker; the timer posts
                    // it only once.
                    MaintenanceClass = new Maintenance();
                    MaintenanceWorkThread = new Thread(MaintenanceClass.Worker);
                    MaintenanceWorkThread.IsBackground = true;
                    MaintenanceWorkThread.Start();
                    break;

                default:
                    break;
            }

            // ウィンドウプロシージャ
            base.WndProc(ref m);
        }

    //-------------------------------------------------------------------------------
    // 
    // 指定したコントロールをRoundRectにする
    //
    //-------------------------------------------------------------------------------
    private void SetRoundRect(Control ctl, float radius)
    {
        // Clips the control to a rounded rectangle of straight edges joined by quarter arcs whose
        // bounding squares are 2 × radius wide, so panel1 at 259 × 185 with radius 10 gets 20 × 20
        // corner squares; pixels outside the region are neither drawn nor hit-tested.
        int w = ctl.Width;
        int h = ctl.Height;

        System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
        gp.AddLine(radius, 0, (w - radius * 2), 0);
        gp.AddArc((w - radius * 2), 0, (radius * 2), (radius * 2), 270, 90);
        gp.AddLine(w, radius, w, h - radius * 2);
        gp.AddArc((w - radius * 2), h - radius * 2, radius * 2, radius * 2, 0, 90);
        gp.AddLine(w - radius * 2, h, radius, h);
        gp.AddArc(0, h - radius * 2, radius * 2, radius * 2, 90, 90);
        gp.AddLine(0, h - radius * 2, 0, radius);
        gp.AddArc(0, 0, radius * 2, radius * 2, 180, 90);
        gp.CloseFigure();
        // The region is built from the size at this moment, so a later resize keeps the old
        // outline.
        ctl.Region = new System.Drawing.Region(gp);
    }

    //-------------------------------------------------------------------------------
    // ＷＢＧＴ値がアラームかどうかをチェックする
    //-------------------------------------------------------------------------------
    private int CheckWbgtAlarm()
    {
        // The candidate level comes from the moving average, not the single newest reading.
        int nCheckAlarmLevel = GetAlarmLevel(Wbgt.dAvrData);

        // 警報レベルが変わっているかをチェック
        if (Wbgt.nAlarmLevel != nCheckAlarmLevel)
        {
            // 単発データによる警報判定回避の判定
            Wbgt.nContinuousCount++;
            // Worked example with nAlarmLevel 2 and nContinuousNumberUp 3: three averages in a row
            // at level 4 bring the count to 3, and on the third, if the newest single reading is
            // also level 4, level 4 is adopted, the count clears and 4 is returned.
            int nContinuousNumber = 1;
            // A rise uses the up count and a fall the down count, so rising and falling can need
            // different run lengths.
            if (nCheckAlarmLevel > Wbgt.nAlarmLevel)
            {
                nContinuousNumber = Wbgt.nContinuousNumberUp;
            }
            else
            {
                nContinuousNumber = Wbgt.nContinuousNumberDown;
            }

            // 連続データで設定回数以上になっているか
            if (Wbgt.nContinuousCount >= nContinuousNumber)
            {
                // 今回の値と最新のデータ値が等しいか
                if (nCheckAlarmLevel == GetAlarmLevel(Wbgt.dData[0]))
                {
                    // When the newest reading's level disagrees, the count is kept, so the next
                    // record whose average and reading agree can switch at once.
                    Wbgt.nAlarmLevel = nCheckAlarmLevel;
                    Wbgt.nContinuousCount = 0;
                    return Wbgt.nAlarmLevel;
                }
            }
        }
        else
        {
            // A reading back at the current level clears the count, so only an unbroken run of
            // differing averages changes the level; the differing levels need not match each
            // other, e.g. 4 then 5 both count.
            Wbgt.nContinuousCount = 0;
        }

        return -1;
    }


    //-------------------------------------------------------------------------------
    // WBGTのアラームレベルを求める
    //-------------------------------------------------------------------------------
    private int GetAlarmLevel(double dWbgt)
    {
        // 警報レベルの確認
        if(dWbgt >= Wbgt.dLevel5)
        {
            // Checked from the highest threshold down, so a value at or above several thresholds
            // gets the highest of their levels.
            return 7;       // レベル５
        }

        if (dWbgt >= Wbgt.dLevel4)
        {
            return 6;       // レベル４
        }

        if (dWbgt >= Wbgt.dLevel3)
        {
            return 5;       // レベル３
        }

        if (dWbgt >= Wbgt.dLevel2)
        {
            return 4;       // レベル２
        }

        if (dWbgt >= Wbgt.dLevel1)
        {
            return 3;       // レベル１
        }

        // Levels map to 3..7 for dLevel1..dLevel5 and 2 below dLevel1; e.g. with dLevel1 21.0 and
        // dLevel2 25.0, a value of 23.0 gives 3.
        return 2;          // 初期状態、レベルなし
    }


        //-------------------------------------------------------------------------------
        // FormClosingイベント
        //-------------------------------------------------------------------------------
    private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        // bDoubleRun skips the prompt and the wait because in those cases no worker thread was
        // created.
        if (bDoubleRun == false)
        {
            if (System.Windows.Forms.MessageBox.Show("終了しますか？", "確認", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
            {
                e.Cancel = true;
            }
            else
            {
                // ＲＳ２３２Ｃスレッドをすべて閉じる
                RsThreadClass.Close();

                // スレッドが終了するまで維持する
                while (RsWorkThread.IsAlive)
                {
                    // Pumps messages while waiting for the worker to end so the window stays
                    // responsive and any posts from the worker are still handled; the loop runs
                    // until the thread exits.
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }
    }

        /////////////////////////////////////////////////////////////////////////
        // 設定ファイルの読み込み
        // さらに設定項目をフォームにセット
        // さらに警報検出用変数にもセット
        /////////////////////////////////////////////////////////////////////////
        private void ReadParameter()
        {
            // Iniファイルの読み込み前にデフォルト値をセットする
            Parameter.Init();

            // iniファイルがある場合は読み込む
            Garlenor.Utility.KIni kini = new Garlenor.Utility.KIni();
            // Init has set defaults, and each GetValue passes the current value as its fallback,
            // so a key missing from the INI keeps its default.
            if (kini.FindIniFile())
            {
                // メール
                Parameter.Mail.szSmtpServer = kini.GetValue(Parameter.MAIL_INFO, Parameter.SMTPSERVER, Parameter.Mail.szSmtpServer);
                Parameter.Mail.szPopUserId = kini.GetValue(Parameter.MAIL_INFO, Parameter.POPUSERID, Parameter.Mail.szPopUserId);
                Parameter.Mail.szPopPassword = kini.GetValue(Parameter.MAIL_INFO, Parameter.POPPASSWORD, Parameter.Mail.szPopPassword);
                // bool.Parse accepts only True or False text, in any case, and throws on anything
                // else.
                Parameter.Mail.bSmtpAuth = bool.Parse(kini.GetValue(Parameter.MAIL_INFO, Parameter.SMTPAUTH, Parameter.Mail.bSmtpAuth.ToString()));
                Parameter.Mail.bSmtpAuthCramMd5 = bool.Parse(kini.GetValue(Parameter.MAIL_INFO, Parameter.SMTPAUTHCRAMMD5, Parameter.Mail.bSmtpAuthCramMd5.ToString()));
                Parameter.Mail.bSmtpAuthLogin = bool.Parse(kini.GetValue(Parameter.MAIL_INFO, Parameter.SMTPAUTHLOGIN, Parameter.Mail.bSmtpAuthLogin.ToString()));
                Parameter.Mail.bSmtpAuthPlain = bool.Parse(kini.GetValue(Parameter.MAIL_INFO, Parameter.SMTPAUTHPLAIN, Parameter.Mail.bSmtpAuthPlain.ToString()));
                Parameter.Mail.bSmtpUser = bool.Parse(kini.GetValue(Parameter.MAIL_INFO, Parameter.SMTPUSER, Parameter.Mail.bSmtpUser.ToString()));
                Parameter.Mail.szSmtpUserId = kini.GetValue(Parameter.MAIL_INFO, Parameter.SMTPUSERID, Parameter.Mail.szSmtpUserId);
                Parameter.Mail.szSmtpPassword = kini.GetValue(Parameter.MAIL_INFO, Parameter.SMTPPASSWORD, Parameter.Mail.szSmtpPassword);
                Parameter.Mail.bSmtps = bool.Parse(kini.GetValue(Parameter.MAIL_INFO, Parameter.SMTPS, Parameter.Mail.bSmtps.ToString()));

                //-----------------------------------------------
                // 文字列のデコード
                try
                {
                    // A stored password is Base64 of encrypted bytes, decoded as UTF-16 after
                    // decryption; any failure is swallowed and leaves the text as read.
                    byte[] szEncPopPassword = System.Convert.FromBase64String(Parameter.Mail.szPopPassword);
                    byte[] szDecPopPassword = Telsano.Utility.AwCryptogram.Decrypt(szEncPopPassword, Parameter.CryptogramKey);
                    Parameter.Mail.szPopPassword = System.Text.Encoding.Unicode.GetString(szDecPopPassword);
                }
                catch
                {
                }

                try
                {
                    byte[] szEncSmtpPassword = System.Convert.FromBase64String(Parameter.Mail.szSmtpPassword);
                    byte[] szDecSmtpPassword = Telsano.Utility.AwCryptogram.Decrypt(szEncSmtpPassword, Parameter.CryptogramKey);
                    Parameter.Mail.szSmtpPassword = System.Text.Encoding.Unicode.GetString(szDecSmtpPassword);
                }
                catch
                {
                }

                // ユーザ
                Parameter.User.szName = kini.GetValue(Parameter.USER_INFO, Parameter.NAME, Parameter.User.szName);
                Parameter.User.szFromAddress = kini.GetValue(Parameter.USER_INFO, Parameter.FROMADDRESS, Parameter.User.szFromAddress);
                Parameter.User.szToAddress = kini.GetValue(Parameter.USER_INFO, Parameter.TOADDRESS, Parameter.User.szToAddress);

                // システム
                Parameter.System.szMailDeliveryInterval = kini.GetValue(Parameter.SYSTEM_INFO, Parameter.MAILDELIVERYINTERVAL, Parameter.System.szMailDeliveryInterval);
                Parameter.System.szDataSaveInterval = kini.GetValue(Parameter.SYSTEM_INFO, Parameter.DATASAVEINTERVAL, Parameter.System.szDataSaveInterval);
                Parameter.System.bSaveDataToPc = bool.Parse(kini.GetValue(Parameter.SYSTEM_INFO, Parameter.SAVEDATATOPC, Parameter.System.bSaveDataToPc.ToString()));
                Parameter.System.szSaveDir = kini.GetValue(Parameter.SYSTEM_INFO, Parameter.SAVEDIR, Parameter.System.szSaveDir);
                Parameter.System.szMessageBody = kini.GetValueEx(Parameter.SYSTEM_INFO, Parameter.MESSAGEBODY, Parameter.System.szMessageBody);
                Parameter.System.szPostCode = kini.GetValue(Parameter.SYSTEM_INFO, Parameter.POSTCODE, Parameter.System.szPostCode);
                Parameter.System.szMailCompanyInterval = kini.GetValue(Parameter.SYSTEM_INFO, Parameter.MAILINTERVAL, Parameter.System.szMailCompanyInterval);
                Parameter.System.szAvrNumber = kini.GetValue(Parameter.SYSTEM_INFO, Parameter.AVRNUMBER, Parameter.System.szAvrNumber);
                Parameter.System.szContinuousNumberUp = kini.GetValue(Parameter.SYSTEM_INFO, Parameter.CONTINUOUSNUMBER_U, Parameter.System.szContinuousNumberUp);
                Parameter.System.szContinuousNumberDown = kini.GetValue(Parameter.SYSTEM_INFO, Parameter.CONTINUOUSNUMBER_D, Parameter.System.szContinuousNumberDown);
                Parameter.System.szCompanyUrl = kini.GetValue(Parameter.SYSTEM_INFO, Parameter.COMPANYURL, Parameter.System.szCompanyUrl);
                Parameter.System.szCompanyMailAddress = kini.GetValue(Parameter.SYSTEM_INFO, Parameter.COMPANYMAILADDRESS, Parameter.System.szCompanyMailAddress);
                Parameter.System.szIniFileVersion = kini.GetValue(Parameter.SYSTEM_INFO, Parameter.INIVERSION, Parameter.System.szIniFileVersion);
                // The averaging and confirmation counts are parsed here and again after the .dat
                // read, which may override them.
                Wbgt.nAvrNumber = int.Parse(Parameter.System.szAvrNumber);
                Wbgt.nContinuousNumberUp = int.Parse(Parameter.System.szContinuousNumberUp);
                Wbgt.nContinuousNumberDown = int.Parse(Parameter.System.szContinuousNumberDown);

                // 閾値
                Parameter.Threshold.szLevel1_U = kini.GetValue(Parameter.THRESHOLD_INFO, Parameter.LEVEL1, Parameter.Threshold.szLevel1_U);
                Parameter.Threshold.szLevel2_U = kini.GetValue(Parameter.THRESHOLD_INFO, Parameter.LEVEL2, Parameter.Threshold.szLevel2_U);
                Parameter.Threshold.szLevel3_U = kini.GetValue(Parameter.THRESHOLD_INFO, Parameter.LEVEL3, Parameter.Threshold.szLevel3_U);
                Parameter.Threshold.szLevel4_U = kini.GetValue(Parameter.THRESHOLD_INFO, Parameter.LEVEL4, Parameter.Threshold.szLevel4_U);
                Parameter.Threshold.szLevel5_U = kini.GetValue(Parameter.THRESHOLD_INFO, Parameter.LEVEL5, Parameter.Threshold.szLevel5_U);
                Parameter.Threshold.szContents01 = kini.GetValueEx(Parameter.THRESHOLD_INFO, Parameter.CONTENTS01, Parameter.Threshold.szContents01);
                Parameter.Threshold.szContents12 = kini.GetValueEx(Parameter.THRESHOLD_INFO, Parameter.CONTENTS12, Parameter.Threshold.szContents12);
                Parameter.Threshold.szContents23 = kini.GetValueEx(Parameter.THRESHOLD_INFO, Parameter.CONTENTS23, Parameter.Threshold.szContents23);
                Parameter.Threshold.szContents34 = kini.GetValueEx(Parameter.THRESHOLD_INFO, Parameter.CONTENTS34, Parameter.Threshold.szContents34);
                Parameter.Threshold.szContents45 = kini.GetValueEx(Parameter.THRESHOLD_INFO, Parameter.CONTENTS45, Parameter.Threshold.szContents45);
                Parameter.Threshold.szContents56 = kini.GetValueEx(Parameter.THRESHOLD_INFO, Parameter.CONTENTS56, Parameter.Threshold.szContents56);
                Parameter.Threshold.szLevelType = kini.GetValue(Parameter.THRESHOLD_INFO, Parameter.LEVELTYPE, Parameter.Threshold.szLevelType);

                // Iniファイルのバージョンアップ
                int nInput;
                int nTest;

                // Versions compare as integers after dots are removed, e.g. "2.10" becomes 210;
                // only the version key is rewritten when the program's value is higher.
                nInput = int.Parse(Parameter.System.szIniFileVersion.Replace(".", ""));
                nTest = int.Parse(Parameter.INIFILE_VERSION.Replace(".", ""));
                if (nTest > nInput)
                {
                    kini.WriteValue(Parameter.SYSTEM_INFO, Parameter.INIVERSION, Parameter.INIFILE_VERSION);
                }

                // Datファイルの読み込み
                string szDatFile = System.Windows.Forms.Application.StartupPath + @"\" + System.Windows.Forms.Application.ProductName + @".dat";
                // The .dat file sits next to the executable and is named after the product; its
                // values for the six system keys below override the INI ones.
                Garlenor.Utility.KIni iniDat = new Garlenor.Utility.KIni(szDatFile);
                if (iniDat.FindIniFile())
                {
                    Parameter.DatFile.szDatFile = iniDat.GetValue(Parameter.VERSION_INFO, Parameter.DATFILE, Parameter.DatFile.szDatFile);
                    Parameter.DatFile.szSoftware = iniDat.GetValue(Parameter.VERSION_INFO, Parameter.SOFTWARE, Parameter.DatFile.szSoftware);
                    Parameter.DatFile.szUpDateMessage = iniDat.GetValue(Parameter.VERSION_INFO, Parameter.UPDATEMSG, Parameter.DatFile.szUpDateMessage);

                    Parameter.System.szMailCompanyInterval = iniDat.GetValue(Parameter.SYSTEM_INFO, Parameter.MAILINTERVAL, Parameter.System.szMailCompanyInterval);
                    Parameter.System.szAvrNumber = iniDat.GetValue(Parameter.SYSTEM_INFO, Parameter.AVRNUMBER, Parameter.System.szAvrNumber);
                    Parameter.System.szContinuousNumberUp = iniDat.GetValue(Parameter.SYSTEM_INFO, Parameter.CONTINUOUSNUMBER_U, Parameter.System.szContinuousNumberUp);
                    Parameter.System.szContinuousNumberDown = iniDat.GetValue(Parameter.SYSTEM_INFO, Parameter.CONTINUOUSNUMBER_D, Parameter.System.szContinuousNumberDown);
                    Parameter.System.szCompanyUrl = iniDat.GetValue(Parameter.SYSTEM_INFO, Parameter.COMPANYURL, Parameter.System.szCompanyUrl);
                    Parameter.System.szCompanyMailAddress = iniDat.GetValue(Parameter.SYSTEM_INFO, Parameter.COMPANYMAILADDRESS, Parameter.System.szCompanyMailAddress);
                    Wbgt.nAvrNumber = int.Parse(Parameter.System.szAvrNumber);
                    Wbgt.nContinuousNumberUp = int.Parse(Parameter.System.szContinuousNumberUp);
                    Wbgt.nContinuousNumberDown = int.Parse(Parameter.System.szContinuousNumberDown);

                    // When the .dat names a higher software version than this program's, an update
                    // notice is shown, using the .dat message when it is not empty.
                    nInput = int.Parse(Parameter.DatFile.szSoftware.Replace(".", ""));
                    nTest = int.Parse(InfomationForm.SOFTWARE_VERSION.Replace(".", ""));

                    if (nInput > nTest)
                    {
                        string szMessage;
                        if (Parameter.DatFile.szUpDateMessage == "")
                        {
                            szMessage = "サーバに最新のソフトウェアがあります。\n弊社ホームページよりダウンロードしてご利用ください。";
                        }
                        else
                        {
                            szMessage = Parameter.DatFile.szUpDateMessage;
                        }

                        System.Windows.Forms.MessageBox.Show( szMessage, "情報", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    }
                }

                // Threshold strings are turned into numbers only after all reads, so
                // UpdateThreshold sees the final values.
                UpdateThreshold();
            }
            else
            {
                // 郵便番号ダイアログを開いて、郵便番号4桁のみの入力を行う
                PostCodeForm pForm = new PostCodeForm(Parameter.System.szPostCode);
                // Cancelling sets bDoubleRun and closes the form; MainForm_Load checks the flag
                // when this method returns.
                if (pForm.ShowDialog() != DialogResult.OK)
                {
                    pForm.Dispose();
                    bDoubleRun = true;
                    this.Close();
                    return;
                }
                else
                {
                    Parameter.System.szPostCode = pForm.szPostCode;

                    pForm.Dispose();
                }

                // iniファイルにデフォルト値をセットする
                kini.WriteValue(Parameter.MAIL_INFO, Parameter.SMTPSERVER, Parameter.Mail.szSmtpServer);
                kini.WriteValue(Parameter.MAIL_INFO, Parameter.POPUSERID, Parameter.Mail.szPopUserId);
                kini.WriteValue(Parameter.MAIL_INFO, Parameter.POPPASSWORD, Parameter.Mail.szPopPassword);
                kini.WriteValue(Parameter.MAIL_INFO, Parameter.SMTPAUTH, Parameter.Mail.bSmtpAuth.ToString());
                kini.WriteValue(Parameter.MAIL_INFO, Parameter.SMTPAUTHCRAMMD5, Parameter.Mail.bSmtpAuthCramMd5.ToString());
                kini.WriteValue(Parameter.MAIL_INFO, Parameter.SMTPAUTHLOGIN, Parameter.Mail.bSmtpAuthLogin.ToString());
                kini.WriteValue(Parameter.MAIL_INFO, Parameter.SMTPAUTHPLAIN, Parameter.Mail.bSmtpAuthPlain.ToString());
                kini.WriteValue(Parameter.MAIL_INFO, Parameter.SMTPUSER, Parameter.Mail.bSmtpUser.ToString());
                kini.WriteValue(Parameter.MAIL_INFO, Parameter.SMTPUSERID, Parameter.Mail.szSmtpUserId);
                kini.WriteValue(Parameter.MAIL_INFO, Parameter.SMTPPASSWORD, Parameter.Mail.szSmtpPassword);
                kini.WriteValue(Parameter.MAIL_INFO, Parameter.SMTPS, Parameter.Mail.bSmtps.ToString());

                kini.WriteValue(Parameter.USER_INFO, Parameter.NAME, Parameter.User.szName);
                kini.WriteValue(Parameter.USER_INFO, Parameter.FROMADDRESS, Parameter.User.szFromAddress);
                kini.WriteValue(Parameter.USER_INFO, Parameter.TOADDRESS, Parameter.User.szToAddress);

                kini.WriteValue(Parameter.SYSTEM_INFO, Parameter.MAILDELIVERYINTERVAL, Parameter.System.szMailDeliveryInterval);
                kini.WriteValue(Parameter.SYSTEM_INFO, Parameter.DATASAVEINTERVAL, Parameter.System.szDataSaveInterval);
                kini.WriteValue(Parameter.SYSTEM_INFO, Parameter.SAVEDATATOPC, Parameter.System.bSaveDataToPc.ToString());
                kini.WriteValue(Parameter.SYSTEM_INFO, Parameter.SAVEDIR, Parameter.System.szSaveDir);
                kini.WriteValueEx(Parameter.SYSTEM_INFO, Parameter.MESSAGEBODY, Parameter.System.szMessageBody);
                kini.WriteValue(Parameter.SYSTEM_INFO, Parameter.POSTCODE, Parameter.System.szPostCode);
                kini.WriteValue(Parameter.SYSTEM_INFO, Parameter.INIVERSION, Parameter.System.szIniFileVersion);

                kini.WriteValue(Parameter.THRESHOLD_INFO, Parameter.LEVEL1, Parameter.Threshold.szLevel1_U);
                kini.WriteValue(Parameter.THRESHOLD_INFO, Parameter.LEVEL2, Parameter.Threshold.szLevel2_U);
                kini.WriteValue(Parameter.THRESHOLD_INFO, Parameter.LEVEL3, Parameter.Threshold.szLevel3_U);
                kini.WriteValue(Parameter.THRESHOLD_INFO, Parameter.LEVEL4, Parameter.Threshold.szLevel4_U);
                kini.WriteValue(Parameter.THRESHOLD_INFO, Parameter.LEVEL5, Parameter.Threshold.szLevel5_U);
                kini.WriteValueEx(Parameter.THRESHOLD_INFO, Parameter.CONTENTS01, Parameter.Threshold.szContents01);
                kini.WriteValueEx(Parameter.THRESHOLD_INFO, Parameter.CONTENTS12, Parameter.Threshold.szContents12);
                kini.WriteValueEx(Parameter.THRESHOLD_INFO, Parameter.CONTENTS23, Parameter.Threshold.szContents23);
                kini.WriteValueEx(Parameter.THRESHOLD_INFO, Parameter.CONTENTS34, Parameter.Threshold.szContents34);
                kini.WriteValueEx(Parameter.THRESHOLD_INFO, Parameter.CONTENTS45, Parameter.Threshold.szContents45);
                kini.WriteValueEx(Parameter.THRESHOLD_INFO, Parameter.CONTENTS56, Parameter.Threshold.szContents56);
                kini.WriteValue(Parameter.THRESHOLD_INFO, Parameter.LEVELTYPE, Parameter.Threshold.szLevelType);

                // Same parsing as the read branch, here from the Init defaults.
                Wbgt.nAvrNumber = int.Parse(Parameter.System.szAvrNumber);
                Wbgt.nContinuousNumberUp = int.Parse(Parameter.System.szContinuousNumberUp);
                Wbgt.nContinuousNumberDown = int.Parse(Parameter.System.szContinuousNumberDown);

                UpdateThreshold();
            }
        }

        ///////////////////////////////////////////////////////////////////////
        // 測定データをファイルに保存する
        // Car Length Desc
        //  日時   21 ・ｙｙｙｙ／ｍｍ／ｄｄ　ｈｈ：ｍｍ：ｓｓ形式
        //  WBGT    5 ・ｘｘ．ｘ℃／３桁
        //  気温    5 ・ｘｘ．ｘ℃／３桁
        //  相対湿度 5 ・ｘｘ．ｘ％ＲＨ／３桁
        //  黒球温度 5 ・ｘｘ．ｘ℃／３桁
        ///////////////////////////////////////////////////////////////////////
        private bool SaveWbgtData(string szData)
        {
            string szFileName;
            // Appends one raw record per call to a per-day CSV under szSaveDir, creating the
            // folder when it is absent.
            bool bNewFile = false;
            bool bRet = true;

            // ディレクトリの確認
            if (System.IO.Directory.Exists( Parameter.System.szSaveDir ) == false)
            {
                System.IO.Directory.CreateDirectory( Parameter.System.szSaveDir );
            }

            // ファイル名の確認
            DateTime datetime = DateTime.Parse( Wbgt.szTimeStr );
            // The day comes from the record's own time, not the clock, and the name is the year,
            // two-digit month and two-digit day joined by dashes plus .csv.
            szFileName = Parameter.System.szSaveDir + @"\";
            szFileName = szFileName + datetime.Year.ToString() + "-" + datetime.Month.ToString("00") + "-" + datetime.Day.ToString("00") + ".csv";

            // Checked before opening because append mode creates a missing file; this decides
            // whether the header line goes first, and the text is written in the system's default
            // code page.
            if (System.IO.File.Exists( szFileName ) == false )
            {
                bNewFile = true;
            }
            // 書き込み
            StreamWriter sw = new StreamWriter(szFileName, true, System.Text.Encoding.Default);
            try
            {
                if (bNewFile == true)
                {
                    string szHead = "日時,WBGT,気温,相対湿度,黒球温度";
                    sw.WriteLine(szHead);
                }
                // The record is written unchanged, so CSV columns follow the record's own field
                // separators.
                sw.WriteLine(szData);
            }
            catch
            {
                // A write error returns false; the finally closes the file in every case.
                bRet = false;
            }
            finally
            {
                sw.Close();
            }

            return bRet;
        }

    //-------------------------------------------------------------------------------
    // LED操作関数
    //-------------------------------------------------------------------------------
    private void SetLedStatus(int nState)
    {
        // Any state other than LED_QUEUE is only written to the ring and the method returns;
        // LED_QUEUE reads one entry and applies it. Only the timer drains, so display lags queuing
        // by about 2 s per entry ahead of it.
        if (nState == LED_QUEUE)                // LEDステータス出力
        {
            // An empty queue leaves the LED as it is.
            if (LedCtrl.nReadPos == LedCtrl.nWritePos)
                return;

            nState = LedCtrl.Queue[LedCtrl.nReadPos];
            // Both positions wrap at MAX_LED_QUEUE, so the ring has 10 slots.
            if (++LedCtrl.nReadPos >= MAX_LED_QUEUE)
                LedCtrl.nReadPos = 0;
        }
        else
        {
            LedCtrl.Queue[LedCtrl.nWritePos] = nState;
            if(++LedCtrl.nWritePos>=MAX_LED_QUEUE)
                LedCtrl.nWritePos=0;
            return;
        }

        nLedStatus = nState;

        switch (nLedStatus)
        {
            case LED_OFF:           // 消灯
                lbStateLed.LedColor = System.Drawing.Color.Gray;
                lbStateLed.State = RenvoMex.IndustrialCtrls.Leds.LBLed.LedState.Off;
                return;

            case LED_NORUN:        // 待受け中
                lbStateLed.LedColor = System.Drawing.Color.Lime;
                lbStateLed.State = RenvoMex.IndustrialCtrls.Leds.LBLed.LedState.On;
                return;

            case LED_RUN:           // 測定中
                lbStateLed.LedColor = System.Drawing.Color.Lime;
                // Blinks while a receive timeout is armed and shows steady once it has run out or
                // before Start; the timeout is read when the state is shown, not when it was
                // queued.
                if (WbgtRealtime.nReciveTimeOut == -1)
                {
                    lbStateLed.State = RenvoMex.IndustrialCtrls.Leds.LBLed.LedState.On;
                }
                else
                {
                    lbStateLed.State = RenvoMex.IndustrialCtrls.Leds.LBLed.LedState.Blink;                    
                }
                return;
            
            case LED_SAVE_PC:       // ＰＣ保存中
                lbStateLed.LedColor = System.Drawing.Color.Aqua;
                lbStateLed.State = RenvoMex.IndustrialCtrls.Leds.LBLed.LedState.On;
                return;

            case LED_MAIL:          // 周期配信
                lbStateLed.LedColor = System.Drawing.Color.Blue;
                lbStateLed.State = RenvoMex.IndustrialCtrls.Leds.LBLed.LedState.On;
                return;

            case LED_ALARM_MAIL:   // 警報配信
                lbStateLed.LedColor = System.Drawing.Color.Red;
                lbStateLed.State = RenvoMex.IndustrialCtrls.Leds.LBLed.LedState.On;
                return;
        }
    }

    //-------------------------------------------------------------------------------
    // 閾値の値を変えてみる
    //-------------------------------------------------------------------------------
    private void UpdateThreshold()
    {
        // szLevelType must be an integer text or int.Parse throws.
        Wbgt.nLevelType = int.Parse( Parameter.Threshold.szLevelType );
        string szLevelStr = Parameter.GetThresholdLevel( 1 );
        double dTmp;
        // Any threshold text that fails to parse becomes 99.9, so that level is only reached at
        // 99.9 or above.
        if (double.TryParse(szLevelStr, out dTmp) == true)
        {
            Wbgt.dLevel1 = dTmp;
        }
        else
        {
            Wbgt.dLevel1 = 99.9;
        }

        szLevelStr = Parameter.GetThresholdLevel( 2 );
        if (double.TryParse(szLevelStr, out dTmp) == true)
        {
            Wbgt.dLevel2 = dTmp;
        }
        else
        {
            Wbgt.dLevel2 = 99.9;
        }

        szLevelStr = Parameter.GetThresholdLevel( 3 );
        if (double.TryParse(szLevelStr, out dTmp) == true)
        {
            Wbgt.dLevel3 = dTmp;
        }
        else
        {
            Wbgt.dLevel3 = 99.9;
        }

        szLevelStr = Parameter.GetThresholdLevel( 4 );
        if (double.TryParse(szLevelStr, out dTmp) == true)
        {
            Wbgt.dLevel4 = dTmp;
        }
        else
        {
            Wbgt.dLevel4 = 99.9;
        }

        szLevelStr = Parameter.GetThresholdLevel( 5 );
        if (double.TryParse(szLevelStr, out dTmp) == true)
        {
            Wbgt.dLevel5 = dTmp;
        }
        else
        {
            Wbgt.dLevel5 = 99.9;
        }
    }

        //-------------------------------------------------------------------------------
        // 配信成功か失敗かを表示する
        //-------------------------------------------------------------------------------
    private void SetSendMailInfo(bool bRet)
    {
        // The label stays visible until a later periodic or alarm send succeeds.
        if (bRet)
        {
            labelMailError.Visible = false;
        }
        else
        {
            labelMailError.Visible = true;
        }
    }

    }
}
