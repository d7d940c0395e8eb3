/*
 * Drives the main window's monitor controls as a user would and checks what the host log records:
 * switching all monitors off from three places, per-monitor power with the flyout's buttons
 * following, the guard around the monitor that holds the window, delayed brightness writes kept in
 * step between two sliders, and the flyout's contents. Each test starts from Host.Reset and
 * Host.Open, which clears the log after the initial brightness write-back, and ends with
 * Host.Close so the form's clock stops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PCTimerMonitorControll.Tests
{
    public class MonitorTests
    {
        /// <summary>
        /// These helpers read the form's private fields by reflection through Host.Get, so renaming
        /// _mainPowerBtn, _mons or _flyout breaks every test here; the dictionaries are keyed by
        /// the MonInfo objects held in _mons.
        /// </summary>
        static Dictionary<MonInfo, Button> Power(MainForm f) { return Host.Get<Dictionary<MonInfo, Button>>(f, "_mainPowerBtn"); }
        static MonInfo Mon(MainForm f, int i) { return Host.Get<List<MonInfo>>(f, "_mons")[i]; }
        static BrightFlyout Flyout(MainForm f) { return Host.Get<BrightFlyout>(f, "_flyout"); }

        [Fact]
        public void AllOffFromButtonTrayAndFlyout()
        {
            Host.Reset();
            MainForm f = Host.Open();
            // The all-off button's text is the state signal checked for every entry point,
            // whichever of the three started the switch-off.
            Button all = Host.Get<Button>(f, "_btnMon");
            var starts = new List<Action> {
                () => all.PerformClick(),
                () => Host.TrayItem(f, Loc.Tray_MonOff).PerformClick(),
                () => { Host.Call(f, "ToggleFlyout"); Host.Click(Flyout(f), "◐  " + Loc.Flyout_AllOff); } };
            // The log is cleared per round so the check at 500 ms sees only this round; the
            // switch-off is delayed, so nothing is logged yet at 500 ms, and it must appear within
            // two more seconds with the button enabled again.
            foreach (Action start in starts)
            {
                Host.ClearLog();
                start();
                Assert.Equal(Loc.Mon_TurningOff, all.Text);
                Host.Pump(500);
                Assert.DoesNotContain("monitors all off", Host.Log());
                Assert.True(Host.Until(() => Host.Log().Contains("monitors all off"), 2000));
                Assert.EndsWith(Loc.Mon_AllOff, all.Text);
                Assert.True(all.Enabled);
            }
            Host.Close(f);
        }

        [Fact]
        public void MonitorButtonSwitchesItOverDdcAndTheFlyoutFollows()
        {
            // The second monitor's flag makes it refuse the first power request, so the log below
            // shows the refusal followed by a plain power-off; the third monitor has no DDC at
            // all.
            Host.Reset("0,0,1920,1080,ddc;1920,0,1920,1080,nostandby;3840,0,1920,1080,noddc");
            MainForm f = Host.Open();
            Button b2 = Power(f)[Mon(f, 1)];
            // ElementAt(1) takes the flyout's second turn-off button, which relies on the flyout
            // listing the monitors in _mons order.
            Button fly2 = Host.All<Button>(Flyout(f)).Where(b => b.Text == Loc.Btn_TurnOff).ElementAt(1);
            b2.PerformClick();
            Assert.Equal(new[] { "monitor 2 refused power 4", "monitor 2 power off" }, Host.Log());
            Assert.Equal("Monitor 2" + Loc.Mon_OffSuffix, b2.Text);
            Assert.Equal(Loc.Btn_TurnOn, fly2.Text);
            Host.ClearLog();
            // The flyout is toggled open before its button is clicked, and only log lines starting
            // with "monitor" are compared.
            Host.Call(f, "ToggleFlyout");
            fly2.PerformClick();
            Assert.Equal(new[] { "monitor 2 power on" }, Host.Log().Where(l => l.StartsWith("monitor")));
            Assert.Equal("Monitor 2", b2.Text);
            Assert.Equal(Loc.Btn_TurnOff, fly2.Text);

            Host.ClearLog();
            var said = new List<string>();
            // Answer(0) dismisses the warning naming \\.\DISPLAY3; the monitor without DDC gets no
            // power command.
            using (Host.Answer(0, said)) Power(f)[Mon(f, 2)].PerformClick();
            Assert.Equal(string.Format(Loc.WarnDdcNo, @"\\.\DISPLAY3"), said.Single());
            Assert.Empty(Host.Log().Where(l => l.StartsWith("monitor")));
            Host.Close(f);
        }

        [Fact]
        public void SwitchingOffTheWindowsMonitorMovesItOrIsRefused()
        {
            // With the default layout the window sits on Monitor 1: choice 1 declines the move and
            // nothing is switched, while choice 0 accepts, sends monitor 1 to standby and moves
            // the window to x 1920 or more.
            Host.Reset();
            MainForm f = Host.Open();
            Button b1 = Power(f)[Mon(f, 0)];
            var said = new List<string>();
            using (Host.Answer(1, said)) b1.PerformClick();
            Assert.Equal(string.Format(Loc.BlindMoveMsg, "Monitor 2"), said.Single());
            Assert.Empty(Host.Log().Where(l => l.StartsWith("monitor")));
            using (Host.Answer(0)) b1.PerformClick();
            Assert.Contains("monitor 1 power standby", Host.Log());
            Assert.True(f.Left >= 1920);
            Host.Close(f);

            // The last lit monitor, with the window on it, is not switched off.
            Host.Reset();
            f = Host.Open();
            // Monitor 2 goes off first so Monitor 1 is the last one lit; its button then only
            // shows BlindLast and the log keeps just monitor 2's standby.
            Power(f)[Mon(f, 1)].PerformClick();
            said.Clear();
            using (Host.Answer(0, said)) Power(f)[Mon(f, 0)].PerformClick();
            Assert.Equal(Loc.BlindLast, said.Single());
            Assert.Equal(new[] { "monitor 2 power standby" }, Host.Log().Where(l => l.StartsWith("monitor")));
            Host.Close(f);
        }

        [Fact]
        public void BrightnessIsWrittenAfterThePauseAndBothSlidersFollow()
        {
            Host.Reset();
            MainForm f = Host.Open();
            MonInfo m = Mon(f, 0);
            MiniSlider main = Host.Get<Dictionary<MonInfo, MiniSlider>>(f, "_mainSliders")[m];
            MiniSlider fly = Host.Get<Dictionary<MonInfo, MiniSlider>>(Flyout(f), "_sl")[m];
            Button pct = Host.Get<Dictionary<MonInfo, Button>>(f, "_mainPct")[m];
            Host.ClearLog();
            // Three moves 40 ms apart stay inside the pause, so nothing is written until 300 ms
            // after the last; then only the final value 80 is written, once, and the flyout slider
            // and percentage button follow.
            foreach (int v in new[] { 60, 70, 80 }) { main.Value = v; Host.Pump(40); }
            Assert.Empty(Host.Log());
            Host.Pump(300);
            Assert.Equal(new[] { "monitor 1 brightness 80" }, Host.Log());
            Assert.Equal(80, fly.Value);
            Assert.Equal("80%", pct.Text);

            fly.Value = 20;
            Host.Pump(300);
            Assert.Equal(20, main.Value);
            Assert.Equal("monitor 1 brightness 20", Host.Log().Last());

            // Starting from 0, each click on the percentage button steps 0 → 50 → 100 → 0, and
            // each step is written after its own pause.
            fly.Value = 0;
            Host.Pump(300);
            var cycle = new List<int>();
            for (int i = 0; i < 3; i++) { pct.PerformClick(); Host.Pump(300); cycle.Add(main.Value); }
            Assert.Equal(new[] { 50, 100, 0 }, cycle);
            Assert.Equal("monitor 1 brightness 0", Host.Log().Last());
            Host.Close(f);
        }

        [Fact]
        public void FlyoutListsTheMonitorsAndDoesItsJobs()
        {
            Host.Reset();
            MainForm f = Host.Open();
            // Sleep is scheduled so the flyout's second label shows a countdown, matched below as
            // 00:5x:xx; the main window is hidden so Open can be seen to show it again.
            Host.Click(f, Loc.Action_Sleep);
            f.Hide();
            Host.Call(f, "ToggleFlyout");
            BrightFlyout fly = Flyout(f);
            Assert.True(fly.Visible);
            Assert.Equal(new[] { "Monitor 1 *", "Monitor 2" }, Host.All<Label>(fly).Where(l => l.Text.StartsWith("Monitor")).Select(l => l.Text));
            Assert.Equal(new[] { Mon(f, 0).Bright + "%", Mon(f, 1).Bright + "%" }, Host.All<Label>(fly).Where(l => l.Text.EndsWith("%")).Select(l => l.Text));
            // Side-by-side monitors give vertical sliders; the stacked layout further down, second
            // monitor at y 1080, gives horizontal ones.
            Assert.True(Host.All<MiniSlider>(fly).All(s => s.Vertical));
            Assert.Equal(2, Host.All<Button>(fly).Count(b => b.Text == Loc.Btn_TurnOff));
            Assert.Matches(@"^00:5\d:\d\d$", Host.All<Label>(fly).ElementAt(1).Text);
            Host.Click(fly, "▶  " + Loc.Flyout_Open);
            Assert.False(fly.Visible);
            Assert.True(f.Visible);
            Host.Call(f, "ToggleFlyout");
            // Answer(0) accepts any question Exit raises, after which the main window must be
            // disposed.
            using (Host.Answer(0)) Host.Click(fly, "✕  " + Loc.Flyout_Exit);
            Assert.True(f.IsDisposed);

            Host.Reset("0,0,1920,1080,ddc;0,1080,1920,1080,ddc");
            f = Host.Open();
            Assert.True(Host.All<MiniSlider>(Flyout(f)).All(s => !s.Vertical));
            Host.Close(f);
        }
    }
}
