/*
 * Checks the timer section end to end: quick buttons and the hour and minute boxes set the
 * countdown, each action registers a Task Scheduler task named by action and target time, a
 * pending task shows in the status panel and replacing it asks first, cancelling deletes the task
 * and aborts a shutdown, a refused registration shows its error, the lock holds sleep and
 * shutdown, and exiting with a task pending asks what to do. Tasks lists schtasks rows under the
 * program's task folder through MainForm.RunProcess, so an empty list means nothing is pending.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace PCTimerMonitorControll.Tests
{
    public class TimerTests
    {
        static List<string> Tasks()
        {
            // The CSV output is split by line and only rows inside the program's task folder are
            // kept.
            return Host.Run("schtasks.exe", "/Query /FO CSV /NH").Split('\n').Where(l => l.Contains(@"\PCTimerMonitorControll\")).ToList();
        }

        [Fact]
        public void QuickButtonsAndBoxesSetTheCountdownAndTarget()
        {
            Host.Reset();
            MainForm f = Host.Open();
            // "2 h" gives 120 minutes, the boxes 2 and 0, and a target label of now plus 120
            // minutes.
            Host.Click(f, "2 h");
            Assert.Equal(120, Host.Get<int>(f, "_minutes"));
            Assert.Equal(2, Host.Get<NumericUpDown>(f, "_numH").Value);
            Assert.Equal(0, Host.Get<NumericUpDown>(f, "_numM").Value);
            Assert.Equal(Loc.AtPrefix + DateTime.Now.AddMinutes(120).ToString("HH:mm"), Host.Get<Label>(f, "_lblTarget").Text);
            // With minutes still 0, setting hours to 0 gives 1 minute rather than 0; minutes 35
            // then gives 35.
            Host.Get<NumericUpDown>(f, "_numH").Value = 0;
            Assert.Equal(1, Host.Get<int>(f, "_minutes"));
            Host.Get<NumericUpDown>(f, "_numM").Value = 35;
            Assert.Equal(35, Host.Get<int>(f, "_minutes"));
            Host.Close(f);
        }

        [Fact]
        public void EachActionRegistersItsTaskAtTheTarget()
        {
            Host.Reset();
            MainForm f = Host.Open();
            Host.Click(f, "15 m");
            string exe = Application.ExecutablePath;
            // Each tuple holds the button text, the force checkbox state, the name part in the
            // task and the expected command: force shows only as /f on Shutdown, and Sleep's task
            // runs this executable with --sleep.
            var expected = new[] {
                Tuple.Create(Loc.Action_Sleep, false, "Sleep", exe + " --sleep"),
                Tuple.Create(Loc.Action_Shutdown, true, "Shutdown", "shutdown.exe /s /t 0 /f"),
                Tuple.Create(Loc.Action_Restart, false, "Restart", "shutdown.exe /r /t 0") };
            foreach (var x in expected)
            {
                Host.ClearLog();
                Host.Get<CheckBox>(f, "_chkForce").Checked = x.Item2;
                // The time in the task name has whole seconds, so it can fall up to one second
                // before now plus 15 minutes.
                DateTime before = DateTime.Now.AddMinutes(15).AddSeconds(-1);
                using (Host.Answer(0)) Host.Click(f, x.Item1);
                string reg = Host.Log().Last();
                // The log line gives the task path, whose name ends in the target time as
                // yyyyMMdd_HHmmss, the trigger time as yyyy-MM-dd HH:mm:ss and the command; the
                // two times must agree.
                Match m = Regex.Match(reg, @"^task registered \\PCTimerMonitorControll\\PCTimerMonitorControll_(\w+)_(\d{8}_\d{6}) at ([\d\- :]+): (.*)$");
                Assert.True(m.Success, reg);
                Assert.Equal(x.Item3, m.Groups[1].Value);
                DateTime when = DateTime.ParseExact(m.Groups[2].Value, "yyyyMMdd_HHmmss", null);
                Assert.InRange(when, before, DateTime.Now.AddMinutes(15));
                Assert.Equal(when.ToString("yyyy-MM-dd HH:mm:ss"), m.Groups[3].Value);
                Assert.Equal(x.Item4, m.Groups[4].Value);
                // One task per round: Answer(0) accepts the replace question, so each new action
                // replaces the one before.
                Assert.Single(Tasks());
            }
            Host.Close(f);
        }

        [Fact]
        public void PendingTaskShowsInThePanelAndReplacingAsksFirst()
        {
            Host.Reset();
            MainForm f = Host.Open();
            Host.Click(f, "30 m");
            Host.Click(f, Loc.Action_Shutdown);
            string first = Tasks().Single();
            DateTime when = DateTime.Now.AddMinutes(30);
            // The panel shows the action in upper case, AtSep and the target time, and the cancel
            // button appears.
            Assert.Equal(Loc.Action_Shutdown.ToUpper() + Loc.AtSep + when.ToString("HH:mm"), Host.Get<Label>(f, "_lblStAct").Text);
            Assert.True(Host.Get<Button>(f, "_btnCancel").Visible);
            SegmentClock clock = Host.Get<SegmentClock>(f, "_clock");
            string shown = clock.Value;
            // The clock starts at 00:30:00 or a few seconds less and must change within 3 s, which
            // shows it is ticking.
            Assert.Matches(@"^00:(29:5\d|30:00)$", shown);
            Assert.True(Host.Until(() => clock.Value != shown, 3000));

            var asked = new List<string>();
            Host.Click(f, "1 h");
            // Choice 1 declines the replace question: it is asked once and the first task stays;
            // choice 0 below replaces it with a Sleep task.
            using (Host.Answer(1, asked)) Host.Click(f, Loc.Action_Sleep);
            Assert.Single(asked);
            Assert.Equal(new[] { first }, Tasks());

            using (Host.Answer(0)) Host.Click(f, Loc.Action_Sleep);
            Assert.Contains("_Sleep_", Tasks().Single());
            Assert.Contains(Loc.Action_Sleep.ToUpper(), Host.Get<Label>(f, "_lblStAct").Text);
            Host.Close(f);
        }

        [Fact]
        public void CancelFromPanelOrTrayDeletesTheTaskAndAbortsShutdown()
        {
            Host.Reset();
            MainForm f = Host.Open();
            Host.Click(f, Loc.Action_Restart);
            // A pending system shutdown is started so that cancel's abort shows in the log.
            Host.Run("shutdown.exe", "/s /t 60");
            Host.Get<Button>(f, "_btnCancel").PerformClick();
            Assert.Empty(Tasks());
            Assert.Contains("shutdown aborted", Host.Log());
            Assert.Equal(Loc.State_Nothing, Host.Get<Label>(f, "_lblStAct").Text);

            Host.Click(f, Loc.Action_Sleep);
            Host.TrayItem(f, Loc.Tray_Cancel).PerformClick();
            Assert.Empty(Tasks());
            Assert.Null(Host.Get<PlannedItem>(f, "_current"));

            // A task whose time has passed is run by the Task Scheduler and gone at the next refresh.
            Host.Click(f, Loc.Action_Sleep);
            string json = Path.Combine(Host.Dir, "tasks.json");
            // The stored task time is moved to a past date; with _sec at 29, the TickUpdate call
            // must leave _current null and log the task as run.
            File.WriteAllText(json, Regex.Replace(File.ReadAllText(json), @"""time"": ""[^""]+""", @"""time"": ""2000-01-01 00:00:00"""));
            Host.SetField(f, "_sec", 29);
            Host.Call(f, "TickUpdate");
            Assert.Null(Host.Get<PlannedItem>(f, "_current"));
            Assert.Contains(Host.Log(), l => l.StartsWith(@"task run \PCTimerMonitorControll\PCTimerMonitorControll_Sleep_"));
            Host.Close(f);
        }

        [Fact]
        public void RefusedRegistrationShowsTheErrorAndSchedulesNothing()
        {
            Host.Reset();
            Host.Set("PCT_TASKS_REFUSE", "1");
            MainForm f = Host.Open();
            var said = new List<string>();
            using (Host.Answer(0, said)) Host.Click(f, Loc.Action_Sleep);
            // The message is ScheduleError, a blank line, then schtasks' error output unchanged,
            // trailing newline included.
            Assert.Equal(Loc.ScheduleError + "\r\n\r\nERR: Access is denied.\n", said.Single());
            Assert.Empty(Tasks());
            Assert.Null(Host.Get<PlannedItem>(f, "_current"));
            Host.Close(f);
        }

        [Fact]
        public void LockHoldsSleepAndShutdownAndIsReleased()
        {
            Host.Reset();
            MainForm f = Host.Open();
            Button guard = Host.Get<Button>(f, "_btnGuard");
            Host.Click(f, Loc.Action_Shutdown);
            Host.ClearLog();
            // Choice 1 at the lock's question leaves the lock off and the task in place; choice 0
            // deletes the task, turns the lock on, logs the execution state and block reason, and
            // disables all three action buttons.
            using (Host.Answer(1)) guard.PerformClick();
            Assert.Equal(Loc.Guard_Off, guard.Text);
            Assert.Single(Tasks());

            using (Host.Answer(0)) guard.PerformClick();
            Assert.Empty(Tasks());
            Assert.Equal(Loc.Guard_On, guard.Text);
            Assert.Contains("execution state 0x80000001", Host.Log());
            Assert.Contains(Host.Log(), l => l.StartsWith("shutdown block reason") && l.EndsWith(Loc.GuardReason));
            Assert.False(Host.Get<Button>(f, "_bSleep").Enabled || Host.Get<Button>(f, "_bShut").Enabled || Host.Get<Button>(f, "_bRest").Enabled);

            Host.ClearLog();
            // Clicking again releases the lock: only the 0x80000000 state is logged, the block
            // reason is destroyed and the actions come back.
            guard.PerformClick();
            Assert.Equal(new[] { "execution state 0x80000000" }, Host.Log().Where(l => l.StartsWith("execution")));
            Assert.Contains(Host.Log(), l => l.StartsWith("shutdown block reason destroyed"));
            Assert.True(Host.Get<Button>(f, "_bSleep").Enabled);

            // The lock is turned on again so that closing the window must release it, as the log
            // then shows.
            guard.PerformClick();
            Host.ClearLog();
            Host.Close(f);
            Assert.Contains("execution state 0x80000000", Host.Log());
        }

        [Fact]
        public void ExitWithATaskPendingAsks()
        {
            Host.Reset();
            MainForm f = Host.Open();
            Host.Click(f, Loc.Action_Sleep);
            // Exit asks first: choice 2 keeps the window and the task, choice 0 exits and leaves
            // the task, and choice 1 exits and deletes it.
            using (Host.Answer(2)) Host.TrayItem(f, Loc.Tray_Exit).PerformClick();
            Assert.False(f.IsDisposed);
            Assert.Single(Tasks());
            using (Host.Answer(0)) Host.TrayItem(f, Loc.Tray_Exit).PerformClick();
            Assert.True(f.IsDisposed);
            Assert.Single(Tasks());

            f = Host.Open();
            using (Host.Answer(1)) Host.TrayItem(f, Loc.Tray_Exit).PerformClick();
            Assert.True(f.IsDisposed);
            Assert.Empty(Tasks());
        }
    }
}
