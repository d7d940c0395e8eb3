/*
 * Checks the Power Settings section against the powercfg host: loading the current timeouts and
 * lid action into the combos, applying them and reporting a refusal, a failed load, the
 * hibernation warning, and the modern-standby switch kept in the registry. Choose selects a combo
 * item by its text and Shown reads the selected text, both through reflection on the form's
 * private fields. Variables set with Host.Set after Reset shape what the host reports before
 * Host.Open reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace PCTimerMonitorControll.Tests
{
    public class PowerTests
    {
        /// <summary>
        /// Scheme GUID that every applied value and the final activation are logged against.
        /// </summary>
        const string Balanced = "381b4222-f694-41f0-9685-ff5bb260df2e";

        /// <summary>
        /// Switches the effective user id; the modern-standby test uses it to run the UI update as
        /// a non-administrator.
        /// </summary>
        [DllImport("libc")] static extern int seteuid(int uid);

        static string Shown(MainForm f, string combo) { return Host.Get<ComboBox>(f, combo).SelectedItem as string; }

        static void Choose(MainForm f, string combo, string item)
        {
            ComboBox c = Host.Get<ComboBox>(f, combo);
            // IndexOf gives -1 for an item not in the list, which clears the selection instead of
            // throwing.
            c.SelectedIndex = c.Items.IndexOf(item);
        }

        [Fact]
        public void SectionLoadsTheCurrentValuesAndInsertsAnUnlistedTimeout()
        {
            Host.Reset();
            // 420 s is not a preset, so the form inserts "7 min" in order between "5 min" and "10
            // min".
            Host.Run("powercfg.exe", "/setacvalueindex SCHEME_CURRENT SUB_SLEEP STANDBYIDLE 420");
            MainForm f = Host.Open();
            // An empty status label means the load finished without error.
            Assert.Equal("", Host.Get<Label>(f, "_lblPwr").Text);
            ComboBox ac = Host.Get<ComboBox>(f, "_cbAc");
            Assert.Equal("7 min", Shown(f, "_cbAc"));
            Assert.Equal("5 min", ac.Items[ac.SelectedIndex - 1]);
            Assert.Equal("10 min", ac.Items[ac.SelectedIndex + 1]);
            Assert.Equal("15 min", Shown(f, "_cbDc"));
            Assert.Equal("10 min", Shown(f, "_cbMonAc"));
            Assert.Equal("5 min", Shown(f, "_cbMonDc"));
            Assert.Equal(Loc.Lid_Sleep, Shown(f, "_cbLid"));
            Assert.Equal(Loc.LidTooltip, Host.Get<ToolTip>(f, "_tt").GetToolTip(Host.Get<ComboBox>(f, "_cbLid")));
            Host.Close(f);
        }

        [Fact]
        public void ApplyWritesTheFiveValuesOrShowsTheRefusal()
        {
            Host.Reset();
            Host.Set("PCT_LID", "0");
            MainForm f = Host.Open();
            // The combo texts become seconds for the ac and dc writes: "1 h" → 3600, Never → 0, "2
            // min" → 120, "1 min" → 60.
            Choose(f, "_cbAc", "1 h"); Choose(f, "_cbDc", Loc.TimeoutNever); Choose(f, "_cbMonAc", "2 min"); Choose(f, "_cbMonDc", "1 min");
            Choose(f, "_cbLid", Loc.Lid_Shutdown);
            Host.Get<Button>(f, "_btnApply").PerformClick();
            List<string> log = Host.Log();
            foreach (string v in new[] { "SUB_SLEEP/STANDBYIDLE ac 3600", "SUB_SLEEP/STANDBYIDLE dc 0", "SUB_VIDEO/VIDEOIDLE ac 120", "SUB_VIDEO/VIDEOIDLE dc 60" })
                Assert.Contains("power " + Balanced + " " + v, log);
            // Without a lid the lid action goes to every scheme.
            Assert.Equal(6, log.Count(l => l.Contains("SUB_BUTTONS/LIDACTION") && l.EndsWith(" 3")));
            // Activating the scheme is the last step, after every value has been written.
            Assert.Equal("power scheme active " + Balanced, log.Last());
            Assert.Equal(Loc.SavedAt + " " + DateTime.Now.ToString("HH:mm"), Host.Get<Label>(f, "_lblPwr").Text);

            // Locking the scheme makes the first write fail; the message gives PowerApplyError, a
            // blank line, the failing command and powercfg's output, and the status label turns to
            // Err.
            Host.Set("PCT_POWERCFG_LOCKED", Balanced);
            var said = new List<string>();
            using (Host.Answer(0, said)) Host.Get<Button>(f, "_btnApply").PerformClick();
            Assert.StartsWith(Loc.PowerApplyError + "\r\n\r\npowercfg /setacvalueindex SCHEME_CURRENT SUB_SLEEP STANDBYIDLE 3600\r\nAn unexpected error condition has occurred.  Access is denied.", said.Single());
            Assert.Equal(Loc.Err, Host.Get<Label>(f, "_lblPwr").Text);
            Host.Close(f);
        }

        [Fact]
        public void UnreadablePowercfgLeavesCannotLoad()
        {
            Host.Reset();
            // An unreadable powercfg leaves CantLoad in the status and no selection in the combos.
            Host.Set("PCT_POWERCFG_BROKEN", "1");
            MainForm f = Host.Open();
            Assert.Equal(Loc.CantLoad, Host.Get<Label>(f, "_lblPwr").Text);
            Assert.Null(Shown(f, "_cbAc"));
            Host.Close(f);
        }

        [Fact]
        public void HibernationOffWarnsOnTheLidCombo()
        {
            Host.Reset();
            // With hibernation off the lid combo's tooltip becomes HibernateOffTooltip instead of
            // LidTooltip.
            Host.Set("PCT_HIBERNATE", "0");
            MainForm f = Host.Open();
            Assert.Equal(Loc.HibernateOffTooltip, Host.Get<ToolTip>(f, "_tt").GetToolTip(Host.Get<ComboBox>(f, "_cbLid")));
            Host.Close(f);
        }

        [Fact]
        public void ModernStandbyShowsItsStateAndSwitchesForAnAdministrator()
        {
            Host.Reset();
            MainForm f = Host.Open();
            // By default the host reports no modern standby, so the state says not supported and
            // the switch is hidden.
            Assert.Equal(Loc.S0_NotSupported, Host.Get<Label>(f, "_lblS0").Text);
            Assert.False(Host.Get<Button>(f, "_btnS0").Visible);
            Host.Close(f);

            // With S0 reported, disabling asks first, then confirms and writes
            // PlatformAoAcOverride = 0; enabling again deletes the value.
            Host.Set("PCT_SLEEP", "S0");
            f = Host.Open();
            Label state = Host.Get<Label>(f, "_lblS0");
            Button b = Host.Get<Button>(f, "_btnS0");
            Assert.Equal(Loc.S0_Active, state.Text);
            Assert.Equal(Loc.S0_Disable, b.Text);
            var said = new List<string>();
            using (Host.Answer(0, said)) b.PerformClick();
            Assert.Equal(Loc.S0DisableAsk, said[0]);
            Assert.Equal(Loc.S0Done, said[1]);
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Power"))
                Assert.Equal(0, k.GetValue("PlatformAoAcOverride"));
            Assert.Equal(Loc.S0_Disabled, state.Text);
            Assert.Equal(Loc.S0_Enable, b.Text);

            using (Host.Answer(0)) b.PerformClick();
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Power"))
                Assert.Null(k.GetValue("PlatformAoAcOverride"));
            Assert.Equal(Loc.S0_Active, state.Text);

            // Another user than an administrator sees the reason instead of the switch.
            seteuid(65534);
            // The finally puts the effective user back to 0 so later tests run as root even if the
            // call throws.
            try { Host.Call(f, "UpdateModernStandbyUi"); }
            finally { seteuid(0); }
            Assert.False(b.Enabled);
            Assert.Equal(Loc.S0_Admin, b.Text);
            Host.Close(f);
        }
    }
}
