/*
 * Runs the program's entry point in-process and checks start-up: the first-launch language chooser
 * and its default when closed, the tray start, the --sleep argument, the refusal of a second
 * instance, and the main window's per-monitor controls. RunMain installs a Host.Watch handler
 * before invoking Main by reflection; the handler records each form's type, lets the test act on
 * it, and closes the main window with _allowClose set so that Main returns. Stored reads what
 * Settings saved under the program's registry key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace PCTimerMonitorControll.Tests
{
    public class StartTests
    {
        static void Main(params string[] args)
        {
            // Main is static and non-public, so it is invoked by reflection with args wrapped as
            // its single parameter.
            typeof(Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
        }

        static object Stored(string name)
        {
            // Yields null when the key is missing, as it is right after Host.Reset deletes it.
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(@"Software\PCTimerMonitorControll")) return k == null ? null : k.GetValue(name);
        }

        /// <summary>Runs Program.Main; onForm sees each form that opens, and the main window is
        /// closed once it has been seen. Returns the forms' types in the order they opened.</summary>
        static List<string> RunMain(string[] args, Action<Form> onForm)
        {
            var opened = new List<string>();
            using (Host.Watch(f =>
            {
                opened.Add(f.GetType().Name);
                onForm(f);
                // The clock is stopped on close so it cannot tick into later tests, and closing
                // the main window lets Main return.
                if (f is MainForm) { Host.StopClockOnClose((MainForm)f); Host.SetField(f, "_allowClose", true); f.Close(); }
            }))
                Main(args);
            return opened;
        }

        [Fact]
        public void FirstLaunchChoiceSetsAndSavesTheLanguage()
        {
            Host.Reset();
            var texts = new List<string>();
            var opened = RunMain(new string[0], f =>
            {
                // Choosing English makes Loc EN, saves "en" with LangChosen = 1, and the main
                // window's labels come out in English.
                if (f is LanguageChooser) Host.Click(f, "English");
                if (f is MainForm) texts.AddRange(Host.All<Label>(f).Select(l => l.Text));
            });
            Assert.Equal(new[] { "LanguageChooser", "MainForm" }, opened);
            Assert.Equal(Loc.Lang.EN, Loc.Current);
            Assert.Equal("en", Stored("Language"));
            Assert.Equal(1, Stored("LangChosen"));
            Assert.Subset(new HashSet<string>(texts), new HashSet<string> { "Monitor Switch", "PC Timer", "Power Settings", "App", "License" });
        }

        [Fact]
        public void ClosingTheChooserGivesCzechAndMarksTheChoiceMade()
        {
            Host.Reset();
            // Current starts as EN so the CS result shows that closing the chooser sets Czech
            // rather than leaving the language as it was.
            Loc.Current = Loc.Lang.EN;
            RunMain(new string[0], f => { if (f is LanguageChooser) f.Close(); });
            Assert.Equal(Loc.Lang.CS, Loc.Current);
            Assert.Equal("cs", Stored("Language"));
            Assert.Equal(1, Stored("LangChosen"));
        }

        [Fact]
        public void TrayStartNeverShowsTheChooser()
        {
            Host.Reset();
            bool visible = true;
            // A tray start opens the main form but hides it within 3 s, never shows the chooser
            // and stores no LangChosen.
            var opened = RunMain(new[] { "--tray" }, f => { if (f is MainForm) { Host.Until(() => !f.Visible, 3000); visible = f.Visible; } });
            Assert.DoesNotContain("LanguageChooser", opened);
            Assert.False(visible);
            Assert.Null(Stored("LangChosen"));
        }

        [Fact]
        public void SleepArgumentSuspendsBeforeAnyWindow()
        {
            Host.Reset();
            // --sleep suspends and returns before any form opens; the single log line holds the
            // suspend call's arguments.
            var opened = RunMain(new[] { "--sleep" }, f => { });
            Assert.Empty(opened);
            Assert.Equal(new[] { "suspend hibernate=0 force=1 disablewake=0" }, Host.Log());
        }

        [Fact]
        public void SecondInstanceSaysAlreadyRunningInTheSavedLanguage()
        {
            Host.Reset();
            // German is saved while Loc is CS, so the German message shows that the refusal reads
            // the saved setting.
            Settings.Language = "de"; Settings.LangChosen = true; Settings.Save();
            Loc.Current = Loc.Lang.CS;
            string said = null;
            var release = new ManualResetEvent(false);
            // Another thread takes the named mutex and holds it until release is set; the 200 ms
            // sleep gives it time to take it before Main runs.
            var held = new Thread(() => { var m = new Mutex(true, "PCTimerMonitorControll_SingleInstance"); release.WaitOne(); m.ReleaseMutex(); m.Close(); });
            held.Start();
            Thread.Sleep(200);
            var opened = RunMain(new string[0], f => { if (f.GetType().Name == "MessageBoxForm") { said = Host.MessageText(f); f.Close(); } });
            release.Set(); held.Join();
            // The refused launch's own handle on the mutex goes only with its process; here with a collection.
            GC.Collect(); GC.WaitForPendingFinalizers();
            Assert.Equal(new[] { "MessageBoxForm" }, opened);
            Assert.Equal("PCTimer & Monitor Controll läuft bereits.", said);
        }

        [Fact]
        public void MainWindowHasAPowerButtonAndSliderPerMonitor()
        {
            Host.Reset();
            MainForm f = Host.Open();
            // The default two monitors give two power buttons and two sliders, labelled in monitor
            // order with "*" on Monitor 1.
            Assert.Equal(2, Host.Get<Dictionary<MonInfo, Button>>(f, "_mainPowerBtn").Count);
            Assert.Equal(2, Host.Get<Dictionary<MonInfo, MiniSlider>>(f, "_mainSliders").Count);
            Assert.Equal(new[] { "◐  Monitor 1 *", "◐  Monitor 2" }, Host.Get<Dictionary<MonInfo, Button>>(f, "_mainPowerBtn").Values.Select(b => b.Text));
            Host.Close(f);

            // With a single monitor no power buttons are made and Mon_SingleInfo is shown instead.
            Host.Reset("0,0,1920,1080,ddc");
            f = Host.Open();
            Assert.Empty(Host.Get<Dictionary<MonInfo, Button>>(f, "_mainPowerBtn"));
            Assert.NotNull(Host.Find(f, Loc.Mon_SingleInfo));
            Host.Close(f);
        }
    }
}
