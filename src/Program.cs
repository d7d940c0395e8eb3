/*
 * Either puts the machine to sleep when started with "--sleep", or runs the windowed application
 * as a single instance. Settings load first so the saved language applies to any message. A named
 * mutex stops a second copy. On the first start that is not a "--tray" start, a language dialog
 * runs and its result is saved before MainForm opens.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace PCTimerMonitorControll
{
    internal static class Program
    {
        public const string TaskFolder = @"\PCTimerMonitorControll\";
        public const string Prefix = "PCTimerMonitorControll_";

        [DllImport("powrprof.dll", CharSet=CharSet.Auto, SetLastError=true)]
        private static extern bool SetSuspendState(bool hibernate, bool forceCritical, bool disableWakeEvent);

        [STAThread]
        private static void Main(string[] args)
        {
            if (args.Length > 0 && args[0].Equals("--sleep", StringComparison.OrdinalIgnoreCase))
            {
                // The first argument false asks for sleep rather than hibernation. This branch
                // returns before the mutex is created, so it works even while the main application
                // is open.
                SetSuspendState(false, true, false);
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Load errors are ignored, so startup continues with whatever values Settings already
            // holds.
            try { Settings.Load(); } catch { }

            bool createdNew;
            // createdNew is false when another process already holds this name.
            Mutex mutex = new Mutex(true, "PCTimerMonitorControll_SingleInstance", out createdNew);
            if (!createdNew)
            {
                MessageBox.Show(Loc.AlreadyRunning, Loc.AppTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            try
            {
                bool fromTray = args.Length > 0 && args[0].Equals("--tray", StringComparison.OrdinalIgnoreCase);

                // first launch only: let the user pick a language. Never shown for "--tray" runs.
                if (!Settings.LangChosen && !fromTray)
                {
                    using (LanguageChooser chooser = new LanguageChooser())
                    {
                        if (chooser.ShowDialog() == DialogResult.OK)
                        {
                            Settings.Language = Loc.CodeFromLang(chooser.Selected);
                            Loc.Current = chooser.Selected;
                        }
                        else
                        {
                            // Cancelling or closing the dialog falls back to Czech. LangChosen is
                            // still set, so the dialog does not appear again.
                            Settings.Language = "cs";
                            Loc.Current = Loc.Lang.CS;
                        }
                        Settings.LangChosen = true;
                        Settings.Save();
                    }
                }
                Application.Run(new MainForm(fromTray));
            }
            finally
            {
                // Errors from the release are ignored so that Close still runs.
                try { mutex.ReleaseMutex(); } catch { }
                mutex.Close();
            }
        }
    }
}
