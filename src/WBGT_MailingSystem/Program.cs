/*
 * Starts the Windows Forms message loop on an STA thread with MainForm as its window.
 */
using System;
using System.Windows.Forms;

namespace WBGT_MailingSystem
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイント
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
