using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using PCTimerMonitorControll;

namespace PCTimerMonitorControll.Tests
{
    /// <summary>
    /// The test run's host: the stand-ins' folder and log, their configuration (environment),
    /// the registry, and the ways a test drives the program's forms as a user would.
    /// </summary>
    internal static class Host
    {
        public static readonly string Dir = Environment.GetEnvironmentVariable("PCT_HOST");
        static readonly string[] Config = { "PCT_MONITORS", "PCT_LID", "PCT_SLEEP", "PCT_HIBERNATE", "PCT_TASKS_REFUSE", "PCT_POWERCFG_LOCKED", "PCT_POWERCFG_BROKEN" };

        /// <summary>A fresh machine: default stand-ins, no tasks, no settings, no log.</summary>
        public static void Reset(string monitors = null)
        {
            foreach (string v in Config) Environment.SetEnvironmentVariable(v, null);
            Environment.SetEnvironmentVariable("PCT_MONITORS", monitors);
            foreach (string f in Directory.GetFiles(Dir)) File.Delete(f);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\PCTimerMonitorControll", false);
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run")) k.DeleteValue("PCTimerMonitorControll", false);
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Control\Power")) k.DeleteValue("PlatformAoAcOverride", false);
            Settings.Language = "cs"; Settings.LangChosen = false; Settings.ShowMini = true;
            Loc.Current = Loc.Lang.CS;
        }

        public static void Set(string name, string value) { Environment.SetEnvironmentVariable(name, value); }

        /// <summary>The stand-ins' log, without the timestamps.</summary>
        public static List<string> Log()
        {
            string p = Path.Combine(Dir, "host.log");
            if (!File.Exists(p)) return new List<string>();
            return File.ReadAllLines(p).Select(l => l.Length > 20 ? l.Substring(20) : l).ToList();
        }

        public static void ClearLog() { File.Delete(Path.Combine(Dir, "host.log")); }

        public static string Run(string exe, string args) { return MainForm.RunProcess(exe, args); }

        // ---------------------------------------------------------------- the forms

        public static T Get<T>(object o, string field)
        {
            return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static void SetField(object o, string field, object value)
        {
            o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
        }

        public static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        public static void Pump(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(10); }
        }

        public static bool Until(Func<bool> done, int ms = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!done()) { if (DateTime.Now > end) return false; Application.DoEvents(); Thread.Sleep(10); }
            return true;
        }

        /// <summary>The main window as the program opens it, shown and with its slow reads done.</summary>
        public static MainForm Open(bool inTray = false)
        {
            var f = new MainForm(inTray);
            StopClockOnClose(f);
            f.Show();
            Label pwr = Get<Label>(f, "_lblPwr");
            Until(() => pwr.Text != Loc.Loading && Get<Label>(f, "_lblS0").Text != "…");
            // The sliders take the brightness read and write it back once, after the pause.
            Pump(300);
            ClearLog();
            return f;
        }

        public static void Close(MainForm f)
        {
            SetField(f, "_allowClose", true);
            using (Answer(0)) f.Close();
            f.Dispose();
        }

        /// <summary>The program's process ends with its window; here the closed window's clock is
        /// stopped instead, so that it can't reach later tests.</summary>
        public static void StopClockOnClose(MainForm f)
        {
            f.FormClosed += (s, e) => Get<System.Windows.Forms.Timer>(f, "_tick").Stop();
        }

        public static IEnumerable<T> All<T>(Control root) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T) yield return (T)c;
                foreach (T t in All<T>(c)) yield return t;
            }
        }

        public static Control Find(Control root, string text)
        {
            return All<Control>(root).First(c => c.Text == text);
        }

        public static void Click(Control root, string text) { ((Button)Find(root, text)).PerformClick(); }

        public static ToolStripItem TrayItem(MainForm f, string text)
        {
            return Get<NotifyIcon>(f, "_tray").ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == text);
        }

        /// <summary>
        /// Runs handler once for every form that opens while the watcher lives, from a timer on
        /// this thread, so it also reaches modal dialogs.
        /// </summary>
        public static IDisposable Watch(Action<Form> handler)
        {
            var seen = new HashSet<Form>();
            var t = new System.Windows.Forms.Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if ((f.Visible || f is MainForm) && seen.Add(f)) handler(f);
            };
            t.Start();
            return t;
        }

        /// <summary>Answers every ChoiceDialog with the button at index choice (-1 closes it) and
        /// notes its message; message boxes are noted and closed.</summary>
        public static IDisposable Answer(int choice, List<string> asked = null)
        {
            return Watch(f =>
            {
                if (f is ChoiceDialog)
                {
                    if (asked != null) asked.Add(f.Controls.OfType<Label>().Last().Text);
                    Button[] b = f.Controls.OfType<Button>().ToArray();
                    if (choice >= 0 && choice < b.Length) b[choice].PerformClick(); else f.Close();
                }
                else if (f.GetType().Name == "MessageBoxForm")
                {
                    if (asked != null) asked.Add(MessageText(f));
                    f.Close();
                }
            });
        }

        public static string MessageText(Form box)
        {
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
        }
    }
}
