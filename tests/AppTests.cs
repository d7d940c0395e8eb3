using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace PCTimerMonitorControll.Tests
{
    public class AppTests
    {
        const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// The protected handler is found by the exact argument type, so a MouseEventArgs reaches
        /// the MouseEventArgs overload.
        /// </summary>
        static void Raise(object o, string method, EventArgs e)
        {
            o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(o, new object[] { e });
        }

        /// <summary>
        /// Null when the Run key does not exist.
        /// </summary>
        static object RunValue()
        {
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(RunKey)) return k == null ? null : k.GetValue("PCTimerMonitorControll");
        }

        static NotifyIcon Tray(MainForm f) { return Host.Get<NotifyIcon>(f, "_tray"); }

        [Fact]
        public void StartWithWindowsWritesAndRemovesTheRunEntry()
        {
            Host.Reset();
            MainForm f = Host.Open();
            CheckBox box = Host.Get<CheckBox>(f, "_chkAutostart");
            Assert.False(box.Checked);
            box.Checked = true;
            // The entry quotes the executable path and adds --tray.
            Assert.Equal("\"" + Application.ExecutablePath + "\" --tray", RunValue());
            box.Checked = false;
            Assert.Null(RunValue());

            // A key that cannot be written: a file stands where the registry keeps the key.
            Registry.CurrentUser.DeleteSubKeyTree(RunKey, false);
            // Mono keeps registry keys as folders under this path, so a file here makes creating
            // the Run key fail.
            string blocker = Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".mono/registry/CurrentUser/software/microsoft/windows/currentversion/run");
            File.WriteAllText(blocker, "");
            var said = new List<string>();
            // The blocking file is deleted in every case, so later tests can write the key again.
            try { using (Host.Answer(0, said)) box.Checked = true; }
            finally { File.Delete(blocker); }
            Assert.StartsWith(Loc.AutostartError + "\r\n\r\n", said.Single());
            // After the failure the box is set back to unchecked.
            Assert.False(box.Checked);
            Host.Close(f);
        }

        [Fact]
        public void TrayStartAndTheWayToAndFromTheTray()
        {
            Host.Reset();
            MainForm f = Host.Open(true);
            Assert.True(Host.Until(() => !f.Visible, 3000), "tray start");
            Assert.True(Tray(f).Visible);

            // A double click on the tray icon shows the window and hides the icon again.
            Raise(Tray(f), "OnDoubleClick", EventArgs.Empty);
            Assert.True(f.Visible);
            Assert.False(Tray(f).Visible);

            Host.Click(f, "–");
            Assert.False(f.Visible);
            Host.TrayItem(f, Loc.Tray_Open).PerformClick();
            Assert.True(f.Visible);

            // "✕" hides the window to the tray and does not dispose it.
            Host.Click(f, "✕");
            Assert.False(f.Visible);
            Assert.False(f.IsDisposed);
            Host.Close(f);
        }

        [Fact]
        public void CountdownNearTheClockFollowsTheTrayAndIsKept()
        {
            Host.Reset();
            MainForm f = Host.Open();
            Host.Click(f, Loc.Action_Sleep);
            MiniClock mini = Host.Get<MiniClock>(f, "_mini");
            Assert.False(mini.Visible);
            Host.Click(f, "–");
            Assert.True(mini.Visible);
            Label text = mini.Controls.OfType<Label>().Single();
            // The countdown is under an hour, with 50 to 59 minutes left.
            Assert.Matches(@"^00:5\d:\d\d$", text.Text);
            Assert.Matches(Loc.Action_Sleep + Loc.AtSmall + @"\d\d:\d\d  00:5\d:\d\d$", Tray(f).Text);

            // A press and release without movement counts as a click. It brings back the main
            // window and hides the small clock.
            Raise(text, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Raise(text, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Assert.True(f.Visible);
            Assert.False(mini.Visible);

            Host.Get<CheckBox>(f, "_chkMini").Checked = false;
            Host.Click(f, "–");
            Assert.False(mini.Visible);
            Host.Close(f);

            // The flag in memory is set back to true, but the reopened window still shows the box
            // unchecked.
            Settings.ShowMini = true;
            f = Host.Open();
            Assert.False(Host.Get<CheckBox>(f, "_chkMini").Checked);
            Host.Close(f);
        }

        [Fact]
        public void LanguageMenuTurnsEveryTextAndKeepsForceClose()
        {
            Host.Reset();
            MainForm f = Host.Open();
            Host.Get<CheckBox>(f, "_chkForce").Checked = true;
            Host.Click(f, "◐  Monitor 2");
            Button drop = (Button)Host.Find(f, "▼");
            // The language menu is reached through the ▼ button's private Click handler. Its
            // closure holds the field langMenu.
            var events = (EventHandlerList)typeof(Component).GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(drop);
            Delegate show = events[typeof(Control).GetField("ClickEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)];
            var menu = (ContextMenuStrip)show.Target.GetType().GetField("langMenu").GetValue(show.Target);
            menu.Items.Cast<ToolStripItem>().First(i => i.Text == "DE").PerformClick();

            Assert.Equal(Loc.Lang.DE, Loc.Current);
            var texts = Host.All<Control>(f).Select(c => c.Text).ToList();
            Assert.Contains("Energieeinstellungen", texts);
            Assert.Contains("◐  Alle Monitore ausschalten", texts);
            Assert.Contains("Nichts geplant", texts);
            Assert.DoesNotContain("Power Settings", texts);
            Assert.Equal("Öffnen", Tray(f).ContextMenuStrip.Items[0].Text);
            Assert.Contains("▶  PCTimer & Monitor Controll öffnen", Host.All<Button>(Host.Get<BrightFlyout>(f, "_flyout")).Select(b => b.Text));
            Assert.True(Host.Get<CheckBox>(f, "_chkForce").Checked);
            // A monitor switched off before the language change keeps its state in the new texts.
            Assert.Contains("Monitor 2 - aus", texts);
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(@"Software\PCTimerMonitorControll")) Assert.Equal("de", k.GetValue("Language"));
            Host.Close(f);
        }

        [Fact]
        public void LicenceLinkOpensTheLicenceAndItsButtonClosesIt()
        {
            Host.Reset();
            MainForm f = Host.Open();
            var said = new List<string>();
            int open = -1;
            using (Host.Watch(d => { if (d is ChoiceDialog) open = Application.OpenForms.Count; }))
            using (Host.Answer(0, said))
                Raise(Host.Find(f, Loc.LicenceLink), "OnClick", EventArgs.Empty);
            Assert.Equal(Loc.LicenceText, said.Single());
            // Main window plus dialog while it is open, and only the main window once the answer
            // closes it.
            Assert.Equal(2, open);
            Assert.Equal(1, Application.OpenForms.Count);
            Host.Close(f);
        }
    }
}
