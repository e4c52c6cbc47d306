// テスト共通: 画面の操作、ダイアログへの応答、既定の ini、ロガー代替の起動、スクリプトで答えるサーバ
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Garlenor.Utility;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace WBGT_MailingSystem.Tests
{
    /// <summary>
    /// Shared test helpers that drive WinForms screens through the message loop, answer dialogs as
    /// they open, rebuild the default ini, start the logger script and run scripted TCP servers on
    /// the loopback address.
    /// </summary>
    static class TestEnv
    {
        /// <summary>
        /// Root is five folders above the folder of the test assembly, and StartLogger resolves the
        /// logger script path against it.
        /// </summary>
        public static readonly string Root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(TestEnv).Assembly.Location), "../../../../.."));

        // KIni() の既定の ini (実行ファイルのフォルダ\製品名.ini)
        public static string DefaultIni
        {
            get { return (Application.StartupPath + "\\" + Application.ProductName + ".ini").Replace('\\', '/'); }
        }

        // 既定の ini を作り直す (null なら消すだけ)
        public static void WriteDefaultIni(string[,] values)
        {
            // File.Delete does not throw when the file is missing, so the ini can be rebuilt on a
            // clean folder, and rows from earlier tests are not kept.
            File.Delete(DefaultIni);
            KIni ini = new KIni();
            // Each row of values is a triple passed in column order to WriteValue; a null array
            // skips the loop, so nothing is written.
            for (int i = 0; values != null && i < values.GetLength(0); i++)
                ini.WriteValue(values[i, 0], values[i, 1], values[i, 2]);
        }

        // 条件が満たされるまでメッセージを処理しながら待つ
        public static bool Pump(Func<bool> cond, int ms = 10000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // The condition is checked before each pump, so one that is already true returns at
            // once; on timeout the final cond() gives false instead of throwing, and the caller
            // asserts.
            while (!cond() && sw.ElapsedMilliseconds < ms)
            {
                // DoEvents lets the timers set up by Answer fire and lets forms handle their
                // messages on this same thread, which a plain sleep would block.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return cond();
        }

        // 次に開くフォーム (モーダルを含む) が条件に合えば act で応答する
        public static void Answer(Func<Form, bool> match, Action<Form> act)
        {
            // A WinForms timer ticks on the UI thread, including inside a modal dialog's own
            // message loop, so it can reach a dialog that ShowDialog is blocking on; call Answer
            // before the step that opens the form.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // It polls every 50 ms with no timeout and takes the last visible matching form in
                // OpenForms.
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && match(f));
                if (form != null)
                {
                    // The timer is stopped and disposed before act runs, so each Answer handles at
                    // most one form, even if act opens another modal loop.
                    timer.Stop();
                    timer.Dispose();
                    act(form);
                }
            };
            timer.Start();
        }

        // 次に開く郵便番号ダイアログに szCode を入れて登録する
        public static void AnswerPostCode(string szCode)
        {
            Answer(f => f is PostCodeForm, f =>
            {
                Find<MaskedTextBox>(f, "maskedTextPostCode").Text = szCode;
                Click(f, "bnRegist");
            });
        }

        // メッセージボックスの text を含むものにボタン button で答え、その本文を返す
        public static Func<string> AnswerMessageBox(string button)
        {
            // text stays null until the box has been answered, so call the returned function only
            // after the box has closed.
            string text = null;
            Answer(f => f.GetType().Name == "MessageBoxForm", f =>
            {
                // The child controls' texts come first, then the body read by reflection, so a
                // test can search either one with Contains.
                text = string.Join("\n", f.Controls.Cast<Control>().Select(c => c.Text)) + "\n" + TextOf(f);
                Click(f, button);
            });
            return () => text;
        }

        // Mono の MessageBoxForm は本文を描画するだけなので、フィールドから読む
        static string TextOf(Form f)
        {
            // If the form has no such field, an empty body is returned instead of failing.
            FieldInfo fi = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return fi == null ? "" : (string)fi.GetValue(f);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // The search covers all descendants; if no control has that name, indexing the empty
            // result throws, and the cast throws when the control is of another type.
            return (T)parent.Controls.Find(name, true)[0];
        }

        // 名前かテキストが szButton のボタンを押す
        public static void Click(Control parent, string szButton)
        {
            // First throws when nothing matches; Name and Text count equally, and the first button
            // in depth-first order wins.
            Button button = All(parent).OfType<Button>().First(b => b.Name == szButton || b.Text == szButton);
            // Every enclosing TabPage is selected, including pages in nested TabControls, so the
            // whole chain up to the button is shown.
            for (Control c = button; c != null; c = c.Parent)
                if (c is TabPage)
                    ((TabControl)c.Parent).SelectedTab = (TabPage)c;      // 見えているボタンだけが押せる
            button.PerformClick();
        }

        static IEnumerable<Control> All(Control parent)
        {
            // Pre-order recursion: each control is followed by all of its descendants.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        public static object Field(object obj, string name)
        {
            // Private fields declared only in a base class are not found; an unknown name makes
            // GetField return null, and GetValue then throws.
            return obj.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obj);
        }

        // WM_SYSCOMMAND (システムメニューの選択) をフォームの WndProc へ
        public static void SysCommand(Form form, int id)
        {
            // The id goes in wParam and lParam is zero; reading form.Handle creates the window if
            // it does not exist yet.
            Message m = Message.Create(form.Handle, 0x0112, (IntPtr)id, IntPtr.Zero);
            // Invoking the protected WndProc runs the form's own handling directly, without the
            // message queue, so the handling has finished when this returns.
            typeof(Form).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { m });
        }

        // 127.0.0.1 の空きポートで1回だけ接続を受け、session が終われば切断して待受けもやめる
        public static int ServeOne(Action<NetworkStream> session)
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint after
            // Start.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() =>
            {
                // Only one client is accepted; the listener stops after session returns, so later
                // connection attempts are refused.
                using (TcpClient client = listener.AcceptTcpClient())
                    session(client.GetStream());
                listener.Stop();
            }) { IsBackground = true }.Start();
            // The port is returned as soon as the listener is running, so the client can connect
            // while the thread is still waiting to accept.
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        // replies[0] を接続直後に、残りを1行受けるごとに送り、最後に切断するサーバ
        public static int ServeAndClose(params string[] replies)
        {
            return ServeOne(stream =>
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                for (int i = 0; i < replies.Length; i++)
                {
                    // For example, ServeAndClose("220 a\r\n", "250 b\r\n") sends the first reply
                    // at once, waits for one line, sends the second, then disconnects. Replies are
                    // written as given, so they need their own line endings.
                    if (i > 0)
                        reader.ReadLine();
                    byte[] b = Encoding.ASCII.GetBytes(replies[i]);
                    stream.Write(b, 0, b.Length);
                }
            });
        }

        // f が5秒以内に終わること (止まったままにならないこと) を確かめて結果を返す
        public static T Within<T>(Func<T> f)
        {
            // f runs on a thread-pool thread; after a timeout it keeps running, and Result
            // rethrows any failure wrapped in an AggregateException.
            System.Threading.Tasks.Task<T> task = System.Threading.Tasks.Task.Run(f);
            Xunit.Assert.True(task.Wait(5000), "応答待ちのまま戻らない");
            return task.Result;
        }

        // ロガー代替 (stubs/wbgt-logger) を起動し、/de が用意されるまで待つ
        public static Process StartLogger(string readings, double seconds, bool outdoor = false)
        {
            // The readings reach the script through a temporary file, which is not removed here.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, readings);
            ProcessStartInfo psi = new ProcessStartInfo("python3",
                string.Format("\"{0}\" \"{1}\" --seconds {2}{3}", Path.Combine(Root, "stubs/wbgt-logger/wbgt_logger.py"), file,
                    seconds.ToString(System.Globalization.CultureInfo.InvariantCulture), outdoor ? " --outdoor" : ""));
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            Process p = Process.Start(psi);
            // The first line on stdout is the readiness signal, whatever it says; if the process
            // exits first, ReadLine returns null and stderr goes into the exception.
            if (p.StandardOutput.ReadLine() == null)
                throw new Exception("logger: " + p.StandardError.ReadToEnd());
            return p;
        }
    }

    // SMTP サーバ (テスト用): 受け取ったメールと AUTH の結果を記録する
    class SmtpServer : IDisposable
    {
        public class Mail
        {
            public string From;
            public List<string> To = new List<string>();
            public string Data;
        }

        /// <summary>
        /// Both lists are filled on the server thread under their own lock, so readers should lock
        /// them too, as WaitMail does.
        /// </summary>
        public readonly List<Mail> Mails = new List<Mail>();
        public readonly List<string> Commands = new List<string>();
        /// <summary>
        /// Sent as given after "250 AUTH" in the EHLO reply; change it before the client connects
        /// to limit the mechanisms.
        /// </summary>
        public string Offered = "CRAM-MD5 LOGIN PLAIN";
        /// <summary>
        /// Compared with the RCPT TO address after its angle brackets are removed.
        /// </summary>
        public string Refused = "";                 // RCPT TO を拒否する宛先
        public string User = "user", Password = "secret";
        /// <summary>
        /// Holds the mechanism name of the last successful AUTH and stays null until one succeeds.
        /// </summary>
        public string AuthenticatedBy;
        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        readonly TcpListener listener;

        public SmtpServer(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            // Stopping the listener makes the blocked AcceptTcpClient throw, which ends Serve
            // through its catch.
            listener.Stop();
        }

        void Serve()
        {
            try
            {
                // Sessions run one after another on this single thread, so a second client waits
                // until the first session ends.
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                        Session(client.GetStream());
                }
            }
            catch (Exception)
            {
            }
        }

        void Session(NetworkStream stream)
        {
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            Action<string> send = s => { byte[] b = Encoding.ASCII.GetBytes(s + "\r\n"); stream.Write(b, 0, b.Length); };
            Mail mail = null;
            send("220 test ESMTP");
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                // Only command lines are recorded; lines read inside Authenticate and message body
                // lines are not.
                lock (Commands) Commands.Add(line);
                // Upper case is used only for matching; addresses are cut from the original line,
                // so their case is kept.
                string cmd = line.ToUpper();
                if (cmd.StartsWith("EHLO"))
                    send("250-test\r\n250 AUTH " + Offered);
                else if (cmd.StartsWith("AUTH "))
                    send(Authenticate(cmd.Substring(5).Trim(), reader, send) ? "235 ok" : "535 refused");
                else if (cmd.StartsWith("MAIL FROM:"))
                {
                    // From keeps everything after the colon, including brackets and spaces; only
                    // recipients are trimmed.
                    mail = new Mail { From = line.Substring(10) };
                    send("250 ok");
                }
                else if (cmd.StartsWith("RCPT TO:"))
                {
                    // A refused recipient is answered 550 and not added, so when every recipient
                    // is refused, DATA gets 503.
                    if (line.Substring(8).Trim('<', '>') == Refused)
                    {
                        send("550 no such user");
                        continue;
                    }
                    mail.To.Add(line.Substring(8).Trim('<', '>'));
                    send("250 ok");
                }
                else if (cmd == "DATA" && mail.To.Count == 0)
                    send("503 no valid recipients");
                else if (cmd == "DATA")
                {
                    send("354 go");
                    StringBuilder data = new StringBuilder();
                    // Body lines up to the single dot are stored with CRLF endings, exactly as
                    // received.
                    while ((line = reader.ReadLine()) != null && line != ".")
                        data.Append(line).Append("\r\n");
                    mail.Data = data.ToString();
                    lock (Mails) Mails.Add(mail);
                    send("250 queued");
                }
                else if (cmd == "QUIT")
                {
                    send("221 bye");
                    return;
                }
                else
                    send("250 ok");
            }
        }

        static string B64(string s) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)); }
        static string UnB64(string s) { return Encoding.UTF8.GetString(Convert.FromBase64String(s)); }

        /// <summary>
        /// Returns true only when the credentials match User and Password; any other mechanism
        /// leaves ok false, and the caller answers 535.
        /// </summary>
        bool Authenticate(string mechanism, StreamReader reader, Action<string> send)
        {
            bool ok = false;
            if (mechanism == "CRAM-MD5")
            {
                string challenge = "<1896.697170952@test>";
                send("334 " + B64(challenge));
                // The client's reply decodes to a user name, a space and a digest.
                string[] answer = UnB64(reader.ReadLine()).Split(' ');
                byte[] hash = new HMACMD5(Encoding.UTF8.GetBytes(Password)).ComputeHash(Encoding.ASCII.GetBytes(challenge));
                // The expected digest is HMAC-MD5 of the challenge, keyed by Password and written
                // as lowercase hex, so with the defaults the reply decodes to "user " followed by
                // 32 hex digits.
                ok = answer[0] == User && answer[1] == BitConverter.ToString(hash).Replace("-", "").ToLower();
            }
            else if (mechanism == "LOGIN")
            {
                send("334 " + B64("Username:"));
                string user = UnB64(reader.ReadLine());
                send("334 " + B64("Password:"));
                ok = user == User && UnB64(reader.ReadLine()) == Password;
            }
            else if (mechanism.StartsWith("PLAIN"))
            {
                // An initial response may follow the mechanism on the AUTH line; if it is absent,
                // an empty 334 asks for it.
                string initial = mechanism.Substring(5).Trim();
                if (initial == "")
                {
                    send("334 ");
                    initial = reader.ReadLine();
                }
                // The decoded form is an empty authorization identity, NUL, user, NUL, password,
                // which is "\0user\0secret" with the defaults.
                ok = UnB64(initial) == "\0" + User + "\0" + Password;
            }
            if (ok)
                AuthenticatedBy = mechanism.Split(' ')[0];
            return ok;
        }

        public Mail WaitMail(int count = 1, int ms = 10000)
        {
            // Pumping instead of sleeping lets UI-thread code keep sending meanwhile; the result
            // is the count-th mail, or null if it does not arrive within ms.
            TestEnv.Pump(() => { lock (Mails) return Mails.Count >= count; }, ms);
            lock (Mails) return Mails.Count >= count ? Mails[count - 1] : null;
        }
    }
}
