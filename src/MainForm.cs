/*
 * Main borderless window of a tray utility that schedules a one-off sleep, shutdown or restart as
 * a Windows scheduled task, switches and dims monitors, edits power-plan timeouts and the lid
 * action, and can hold off system sleep and shutdown. The constructor loads settings and monitors,
 * builds the controls with BuildUi, then hands slow brightness and power-configuration reads to
 * LoadDeferred, which runs them on a pool thread and marshals the results back with BeginInvoke.
 * The scheduled tasks themselves are the shared state: Schedule registers them through a generated
 * PowerShell script, and QueryTasks reads them back from schtasks output. RefreshState picks the
 * earliest as _current, which the one-second tick, the mini clock, the tray tooltip and the flyout
 * all display. Closing or minimizing only hides the window to the tray unless an exit command sets
 * _allowClose first, and a language change tears down and rebuilds every control except the title
 * bar.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace PCTimerMonitorControll
{
    internal class MainForm : Form
    {
        /// <summary>
        /// Shown in the body as "v" plus this string, right-aligned beside the first section
        /// header.
        /// </summary>
        public const string Version = "1.12.3";
        /// <summary>
        /// W is the client width in pixels and M the outer margin; most layout in BuildUi derives
        /// from them, e.g. section panels are W − 24 = 436 wide and their inner content width is
        /// 436 − 16 = 420.
        /// </summary>
        const int W = 460, M = 12;
        /// <summary>
        /// Dark-theme palette; the CGrp* colors fill the four section panels, and the action colors
        /// below are restored on the action buttons whenever the sleep guard turns off.
        /// </summary>
        static readonly Color CBg = Color.Black, CPanel = Color.FromArgb(10, 10, 10), CGroup = Color.FromArgb(24, 24, 24);
        static readonly Color CGrpMon = Color.FromArgb(14, 30, 42), CGrpTimer = Color.FromArgb(16, 24, 50);
        static readonly Color CGrpPower = Color.FromArgb(30, 22, 44), CGrpApp = Color.FromArgb(26, 26, 30);
        static readonly Color CBtn = Color.FromArgb(44, 44, 44), CBorder = Color.FromArgb(96, 96, 96);
        static readonly Color CMonitor = Color.FromArgb(48, 108, 118), CMonOff = Color.FromArgb(52, 52, 52);
        static readonly Color CText = Color.White, CDim = Color.FromArgb(178, 178, 178);
        static readonly Color CSleep = Color.FromArgb(40, 110, 205), CShutdown = Color.FromArgb(200, 60, 60), CRestart = Color.FromArgb(190, 140, 40);

        /// <summary>
        /// Minute values offered in every timeout combo box, in ascending order; SelectTimeout
        /// relies on that order when it inserts a plan value that is not listed here.
        /// </summary>
        static readonly int[] TimeoutMins = { 0, 1, 2, 3, 5, 10, 15, 20, 25, 30, 45, 60, 90, 120, 180, 240, 300 };
        /// <summary>
        /// Flags for SetThreadExecutionState: CONTINUOUS together with SYSTEM_REQUIRED keeps the
        /// system from sleeping until the thread calls again with CONTINUOUS alone, which
        /// ToggleGuard and ReleaseGuard both do.
        /// </summary>
        const uint ES_CONTINUOUS = 0x80000000u, ES_SYSTEM_REQUIRED = 0x00000001;

        /// <summary>
        /// The shutdown block reason is tied to this window's handle; every path that turns the
        /// guard off calls Destroy with the same handle.
        /// </summary>
        [DllImport("kernel32.dll")] static extern uint SetThreadExecutionState(uint flags);
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern bool ShutdownBlockReasonCreate(IntPtr hWnd, string reason);
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool ShutdownBlockReasonDestroy(IntPtr hWnd);

        /// <summary>
        /// Timer length in minutes, kept at 1 or more by SetMinutes and the numeric boxes; quick
        /// buttons set up to 480.
        /// </summary>
        int _minutes = 60;
        /// <summary>
        /// Suppresses the numeric boxes' ValueChanged handler while SyncNumerics writes both boxes.
        /// </summary>
        bool _sync;
        Label _lblTarget, _lblStAct;
        SegmentClock _clock;
        Panel _pnlState;
        NumericUpDown _numH, _numM;
        CheckBox _chkForce;
        CheckBox _chkAutostart, _chkMini;
        /// <summary>
        /// Stops ToggleAutostart from running again when it reverts the checkbox after a failed
        /// change.
        /// </summary>
        bool _autostartSync;
        NotifyIcon _tray;
        MiniClock _mini;
        BrightFlyout _flyout;
        /// <summary>
        /// _inTray is true while the window is hidden to the notification area; _syncBright marks
        /// slider changes made by code so they are not queued as new brightness writes.
        /// </summary>
        bool _inTray, _syncBright;
        /// <summary>
        /// Per-monitor controls exist only in the multi-monitor layout; these maps are keyed by the
        /// shared MonInfo objects and are cleared in RebuildBody because their controls are
        /// disposed there.
        /// </summary>
        readonly Dictionary<MonInfo, MiniSlider> _mainSliders = new Dictionary<MonInfo, MiniSlider>();
        readonly Dictionary<MonInfo, Button> _mainPct = new Dictionary<MonInfo, Button>();
        readonly Dictionary<MonInfo, Button> _mainPowerBtn = new Dictionary<MonInfo, Button>();
        /// <summary>
        /// _brightTimer and _brightPending form the 150 ms write batcher that the main window and
        /// the flyout share, see QueueBrightness.
        /// </summary>
        Timer _brightTimer;
        readonly Dictionary<MonInfo, int> _brightPending = new Dictionary<MonInfo, int>();
        /// <summary>
        /// The timeout combos keep their minute values in Tag as a List&lt;int&gt; whose indices
        /// match Items, filled by FillTimeouts.
        /// </summary>
        ComboBox _cbAc, _cbDc, _cbMonAc, _cbMonDc, _cbLid;
        Button _btnApply;
        Label _lblPwr;
        Label _lblNoLid;
        Label _lblS0;
        Button _btnCancel, _btnMon, _btnGuard, _btnS0, _bSleep, _bShut, _bRest;
        /// <summary>
        /// True while the system is held awake and shutdown is blocked; while true, the Sleep,
        /// Shutdown and Restart buttons are disabled.
        /// </summary>
        bool _guard;
        /// <summary>
        /// Created on first use by MonitorsOff to delay switching monitors off by one second.
        /// </summary>
        Timer _monTimer;
        /// <summary>
        /// Enumerated once in the constructor; BuildUi, the flyout and the brightness code all use
        /// this same list, and its MonInfo objects carry mutable state such as Bright and IsOff.
        /// </summary>
        List<MonInfo> _mons = new List<MonInfo>();
        ToolTip _tt = new ToolTip();

        Timer _tick;
        /// <summary>
        /// Earliest scheduled task found by RefreshState, or null when there is none; every
        /// countdown display reads it.
        /// </summary>
        PlannedItem _current;
        readonly bool _startInTray;
        /// <summary>
        /// Set only by the Exit commands of the tray menu and the flyout; without it FormClosing
        /// turns every close into a hide to the tray.
        /// </summary>
        bool _allowClose;

        Panel _titleBar;

        /// <summary>
        /// Carries the force checkbox value across a rebuild, since BuildUi creates a new checkbox
        /// initialized from this field.
        /// </summary>
        bool _forceSaved;
        /// <summary>
        /// Lid presence as reported by the last power read; passed to PowerCfg.Apply together with
        /// the lid choice.
        /// </summary>
        bool _hasLid;
        /// <summary>
        /// Tick counter used by TickUpdate to re-query tasks on every 30th second.
        /// </summary>
        int _sec;

        /// <summary>
        /// Normal startup: the window is shown and not sent to the tray.
        /// </summary>
        public MainForm() : this(false) { }

        public MainForm(bool startInTray)
        {
            // Settings.Load runs before BuildUi because the autostart and mini-clock checkboxes
            // take their initial state from Settings.
            _startInTray = startInTray;
            Settings.Load();

            Text = Loc.AppTitle;
            StartPosition = FormStartPosition.CenterScreen;
            // No system frame: the custom title bar built below supplies moving, minimize and
            // close, and both of its buttons hide to the tray rather than closing.
            FormBorderStyle = FormBorderStyle.None; MaximizeBox = false; AutoScaleMode = AutoScaleMode.None;
            // Provisional size; BuildUi sets the final height from the laid-out sections.
            ClientSize = new Size(W, 328);

            _titleBar = new Panel();
            _titleBar.BackColor = Color.FromArgb(12, 12, 14);
            _titleBar.Bounds = new Rectangle(0, 0, W, 32);
            // A left press on the bar, and on its title label below, releases mouse capture and
            // sends a message to the form's own handle through NativeMethods.
            _titleBar.MouseDown += (s, e) => { if (e.Button == MouseButtons.Left) { NativeMethods.ReleaseCapture(); NativeMethods.SendMessage(Handle, 0xA1, (IntPtr)2, IntPtr.Zero); } };
            var lblBarTitle = new Label { Text = Loc.AppTitle, UseMnemonic = false, ForeColor = Color.White, Font = new Font("Segoe UI", 9.5f, FontStyle.Bold), BackColor = Color.Transparent, Bounds = new Rectangle(M, 0, 360, 32), TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = false };
            lblBarTitle.MouseDown += (s, e) => { if (e.Button == MouseButtons.Left) { NativeMethods.ReleaseCapture(); NativeMethods.SendMessage(Handle, 0xA1, (IntPtr)2, IntPtr.Zero); } };
            _titleBar.Controls.Add(lblBarTitle);
            var btnMin = new Button { Text = "–", Font = new Font("Segoe UI", 12f), ForeColor = Color.White, FlatStyle = FlatStyle.Flat, BackColor = Color.Transparent, Bounds = new Rectangle(372, 0, 44, 32) };
            btnMin.FlatAppearance.BorderSize = 0; btnMin.FlatAppearance.MouseOverBackColor = Color.FromArgb(60, 60, 60);
            // Minimize and close do the same thing here: both hide to the tray.
            btnMin.Click += (s, e) => { GoToTray(); };
            _titleBar.Controls.Add(btnMin);
            var btnX = new Button { Text = "✕", Font = new Font("Segoe UI", 10f), ForeColor = Color.White, FlatStyle = FlatStyle.Flat, BackColor = Color.Transparent, Bounds = new Rectangle(416, 0, 44, 32) };
            btnX.FlatAppearance.BorderSize = 0; btnX.FlatAppearance.MouseOverBackColor = Color.FromArgb(60, 60, 60);
            btnX.Click += (s, e) => { GoToTray(); };
            _titleBar.Controls.Add(btnX);
            Controls.Add(_titleBar);

            BackColor = CBg; ForeColor = CText;
            Font = new Font("Segoe UI", 9.75f);
            // The icon is optional: it is loaded from a file next to the executable when present,
            // and any failure keeps the default icon. SetupTray later reuses Icon for the tray.
            try { string ip = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "PCTimer & Monitor Controll.ico"); if (File.Exists(ip)) Icon = new Icon(ip); } catch { }

            // Monitors are enumerated before BuildUi because the monitor section's height and its
            // row of controls depend on their count.
            _mons = Monitors.Enumerate();
            BuildUi();
            // These run before SetupTray; RefreshState's call to UpdateMini returns early while
            // _mini is still null.
            SyncNumerics();
            UpdateTargetLabel();
            RefreshState();
            SetupTray();

            // Slow reads of brightness and power settings start only after the first show, queued
            // behind it with BeginInvoke.
            Shown += (s, e) => BeginInvoke(new Action(LoadDeferred));
            // Minimizing by any other route, such as from the taskbar, also goes to the tray.
            Resize += (s, e) => { if (WindowState == FormWindowState.Minimized && !_inTray) GoToTray(); };
            // Close requests are cancelled and turned into hiding unless an exit command set
            // _allowClose; only then does OnClosing get to ask about pending tasks.
            FormClosing += (s, e) => { if (!_allowClose) { e.Cancel = true; GoToTray(); return; } OnClosing(s, e); };
            // After a real close the sleep guard is released, and the tray icon is hidden before
            // disposal, together with the mini clock and flyout windows.
            FormClosed += (s, e) => { ReleaseGuard(); if (_tray != null) { _tray.Visible = false; _tray.Dispose(); } if (_mini != null) _mini.Dispose(); if (_flyout != null) _flyout.Dispose(); };

            // One-second UI tick driving the countdown, target time, mini clock and the 30-second
            // task re-query in TickUpdate.
            _tick = new Timer(); _tick.Interval = 1000; _tick.Tick += (s, e) => TickUpdate(); _tick.Start();
        }

        // ---------------------------------------------------------------- UI

        void BuildUi()
        {
            // Lays out the body top to bottom with a running y that Section advances past each
            // header and panel; the last step sizes the window from the final y. Every control is
            // created fresh here, which RebuildBody relies on.
            Panel pnl;
            // innerW is the usable width inside a section panel with 8 px padding on each side; y
            // = 40 starts just below the 32 px title bar.
            int panelW = W - 2 * M, innerW = panelW - 16, y = 40;

            var lblVer = new Label { Text = "v" + Version, Bounds = new Rectangle(356, y + 3, 90, 16), TextAlign = ContentAlignment.MiddleRight, Font = new Font("Segoe UI", 8.5f), ForeColor = Color.FromArgb(160, 160, 160) };
            Controls.Add(lblVer);

            // With two or more monitors the section gets an extra 30 px for a row of per-monitor
            // buttons and sliders; with one or none it shows a note instead.
            bool multi = _mons.Count >= 2;
            // Height is 80 + 30 + 8 = 118 with several monitors, 88 otherwise.
            pnl = Section(Loc.Sec_MonitorSwitch, ref y, 80 + (multi ? 30 : 0) + 8, CGrpMon);
            _btnMon = MakeAction("◐  " + Loc.Mon_AllOff, CMonitor, 8, 8, innerW); _btnMon.Height = 38;
            _btnMon.Font = new Font("Segoe UI", 10.5f, FontStyle.Bold);
            _btnMon.Click += (s, e) => MonitorsOff();
            _tt.SetToolTip(_btnMon, Loc.MonTooltip_AllOff);
            pnl.Controls.Add(_btnMon);

            int y2 = 52;
            if (multi)
            {
                const int gap = 5;
                // Equal widths with a 5 px gap between them. The last control takes the leftover
                // pixels so the row ends exactly at the panel edge. Example: innerW = 420 with 3
                // monitors gives (420 − 10) / 3 = 136.
                int cbw = (innerW - gap * (_mons.Count - 1)) / _mons.Count;
                // Each monitor gets a power toggle on top and, 34 px below it, a brightness slider
                // and a percent button sharing the same column.
                for (int i = 0; i < _mons.Count; i++)
                {
                    MonInfo m = _mons[i];
                    int x = 8 + i * (cbw + gap);
                    // The label is stored on the MonInfo so RefreshMonitorButtons and
                    // EnsureNotBlinding can reuse it.
                    m.Label = Loc.Mon_Label(i + 1, m.Primary);
                    var cb = new Button();
                    cb.Text = "◐  " + m.Label;
                    cb.Bounds = new Rectangle(x, y2, i == _mons.Count - 1 ? 8 + innerW - x : cbw, 28);
                    cb.FlatStyle = FlatStyle.Flat; cb.FlatAppearance.BorderSize = 0;
                    // Monitors without DDC get muted colors but stay clickable; TogglePower then
                    // explains why nothing happens.
                    cb.BackColor = m.HasDdc ? CMonOff : Color.FromArgb(32, 36, 42);
                    cb.ForeColor = m.HasDdc ? CText : Color.FromArgb(110, 115, 122);
                    cb.Font = new Font("Segoe UI", 8.5f);
                    cb.Tag = m; cb.Click += (s, e) => ToggleMonitor((Button)s);
                    // The button's Tag holds its MonInfo, which ToggleMonitor reads back on click.
                    _mainPowerBtn[m] = cb;
                    _tt.SetToolTip(cb, (string.IsNullOrEmpty(m.Desc) ? m.Device : m.Desc)
                        + "   " + m.Bounds.Width + "x" + m.Bounds.Height
                        + (m.Primary ? "   " + Loc.PrimaryTag : "")
                        + "\r\n" + (m.HasDdc ? Loc.DdcOkTooltip : Loc.DdcNoTooltip));
                    pnl.Controls.Add(cb);

                    // Same width rule as the button above, so the slider row lines up with it.
                    int w = i == _mons.Count - 1 ? 8 + innerW - x : cbw;
                    var sl = new MiniSlider();
                    // The slider starts disabled at 0 until LoadDeferred or ApplyBrightnessCached
                    // knows the monitor's brightness and maximum.
                    sl.Bounds = new Rectangle(x, y2 + 34, w - 50, 22); sl.Enabled = false; sl.Max = 100; sl.Value = 0; sl.Tag = m;
                    sl.Track = Color.FromArgb(52, 56, 68); sl.Fill = Color.FromArgb(90, 175, 210);
                    var pct = new Button();
                    // The percent button takes the last 44 px of the column and the slider w − 50
                    // px, leaving a 6 px gap between them.
                    pct.Bounds = new Rectangle(x + w - 44, y2 + 34, 44, 22);
                    pct.Font = new Font("Segoe UI", 8f, FontStyle.Bold);
                    pct.FlatStyle = FlatStyle.Flat; pct.FlatAppearance.BorderSize = 0;
                    pct.BackColor = Color.FromArgb(42, 44, 52); pct.ForeColor = Color.FromArgb(200, 205, 215);
                    pct.Text = "…";
                    // Clicking the percent readout cycles brightness through fixed steps.
                    pct.Tag = m; pct.Click += (s, e) => CycleBrightness((MonInfo)((Button)s).Tag);
                    _tt.SetToolTip(pct, Loc.BrightTooltip);
                    pnl.Controls.Add(pct);
                    // User changes go through SetBrightFrom; changes made by code set _syncBright
                    // first, so only the text updates. ValueCommitted queues the value again,
                    // which QueueBrightness merges with any pending write for the same monitor.
                    sl.ValueChanged += (s, e) => {
                        pct.Text = sl.Value + "%";
                        if (!_syncBright) SetBrightFrom(m, sl.Value, false);
                    };
                    sl.ValueCommitted += (s, e) => { if (!_syncBright) SetBrightFrom(m, sl.Value, false); };
                    _mainSliders[m] = sl; _mainPct[m] = pct;
                    _tt.SetToolTip(sl, Loc.BrightLoading);
                    pnl.Controls.Add(sl);
                }
            }
            else
            {
                // Single-monitor and no-monitor setups get a text note; the all-off button is then
                // the only monitor control.
                var note = new Label { Text = _mons.Count == 1 ? Loc.Mon_SingleInfo : Loc.Mon_None,
                    Bounds = new Rectangle(10, y2 + 4, innerW, 20), ForeColor = Color.FromArgb(120, 125, 132), Font = new Font("Segoe UI", 8.5f), BackColor = Color.Transparent };
                pnl.Controls.Add(note);
            }

            // ---------------- časovač ----------------
            pnl = Section(Loc.Sec_Timer, ref y, 282, CGrpTimer);
            // Rows inside the 282 px timer panel are placed with their own offset y3 from the
            // panel's top.
            int y3 = 8;
            string[] qLabels = { "15 m", "30 m", "1 h", "2 h", "4 h", "8 h" };
            int[] qMins = { 15, 30, 60, 120, 240, 480 };
            // Six equal quick buttons with 5 px gaps: (420 − 25) / 6 = 65 px each, and the last is
            // widened to 70 px to end at the panel edge.
            const int qGap = 5; int qw = (innerW - qGap * (qLabels.Length - 1)) / qLabels.Length;
            for (int i = 0; i < qLabels.Length; i++)
            {
                int x = 8 + i * (qw + qGap);
                var q = new Button();
                q.Text = qLabels[i]; q.Bounds = new Rectangle(x, y3, i == qLabels.Length - 1 ? 8 + innerW - x : qw, 30);
                q.FlatStyle = FlatStyle.Flat; q.FlatAppearance.BorderColor = CBorder; q.BackColor = CBtn; q.ForeColor = CText;
                // Copied into a local declared inside the loop so each click handler keeps its own
                // value instead of sharing the loop index.
                int mins = qMins[i];
                q.Click += (s, e) => SetMinutes(mins);
                _tt.SetToolTip(q, Loc.QuickTooltip(mins));
                pnl.Controls.Add(q);
            }
            y3 += 36;
            // Hours 0–23 in steps of 1 and minutes 0–59 in steps of 5; both boxes share the
            // handler built in MakeNum.
            _numH = MakeNum(pnl, 8, y3, 0, 23, 1); AddLabel(pnl, Loc.Hours, 114, y3 + 30, 18, CDim);
            _numM = MakeNum(pnl, 136, y3, 0, 59, 5); AddLabel(pnl, Loc.MinutesShort, 242, y3 + 30, 34, CDim);
            // Shows the clock time the timer would end at if started now, refreshed each tick
            // while the window is visible.
            _lblTarget = new Label { Bounds = new Rectangle(284, y3, innerW - 276, 52), TextAlign = ContentAlignment.MiddleRight,
                Font = new Font("Segoe UI", 15f, FontStyle.Bold), ForeColor = CText }; pnl.Controls.Add(_lblTarget);
            _tt.SetToolTip(_lblTarget, Loc.TimerTargetTooltip);
            y3 += 62;

            // Three action buttons with 8 px gaps: (420 − 16) / 3 = 134 px each; Restart starts at
            // x = 292 and takes the remaining 136 px.
            int aw = (innerW - 16) / 3;
            // The action string passed to Schedule also becomes part of the task name and is read
            // back by QueryTasks.
            _bSleep = MakeAction(Loc.Action_Sleep, CSleep, 8, y3, aw); _bSleep.Click += (s, e) => Schedule("Sleep"); _tt.SetToolTip(_bSleep, Loc.SleepTooltip); pnl.Controls.Add(_bSleep);
            _bShut = MakeAction(Loc.Action_Shutdown, CShutdown, 8 + aw + 8, y3, aw); _bShut.Click += (s, e) => Schedule("Shutdown"); _tt.SetToolTip(_bShut, Loc.ShutdownTooltip); pnl.Controls.Add(_bShut);
            _bRest = MakeAction(Loc.Action_Restart, CRestart, 8 + 2 * (aw + 8), y3, 8 + innerW - (8 + 2 * (aw + 8))); _bRest.Click += (s, e) => Schedule("Restart"); _tt.SetToolTip(_bRest, Loc.RestartTooltip); pnl.Controls.Add(_bRest);
            y3 += 48;

            // The checkbox is read only when scheduling Shutdown or Restart, where it appends /f.
            _chkForce = new CheckBox(); _chkForce.Text = Loc.ChkForce; _chkForce.Checked = _forceSaved;
            _chkForce.Bounds = new Rectangle(8, y3, innerW, 20); _chkForce.ForeColor = CDim; _chkForce.BackColor = Color.Transparent; _tt.SetToolTip(_chkForce, Loc.ForceTooltip); pnl.Controls.Add(_chkForce);
            y3 += 28;

            // State panel: action-and-time label, segment-clock countdown, and a cancel button
            // that RefreshState shows only while a task exists.
            _pnlState = new Panel(); _pnlState.Bounds = new Rectangle(8, y3, innerW, 92); _pnlState.BackColor = CPanel;
            pnl.Controls.Add(_pnlState);
            _lblStAct = new Label { Bounds = new Rectangle(M, 8, 230, 18), Font = new Font("Segoe UI", 9f, FontStyle.Bold), ForeColor = CDim };
            _pnlState.Controls.Add(_lblStAct);
            _clock = new SegmentClock(); _clock.Lit = CText; _clock.Off = Color.FromArgb(34, 34, 34);
            _clock.Bounds = new Rectangle(M, 26, _clock.PreferredWidth("00:00:00"), _clock.DigitH);
            _pnlState.Controls.Add(_clock);
            _btnCancel = new Button(); _btnCancel.Text = Loc.Btn_Cancel; _btnCancel.Bounds = new Rectangle(innerW - M - 92, 32, 92, 34);
            _btnCancel.FlatStyle = FlatStyle.Flat; _btnCancel.FlatAppearance.BorderColor = CBorder; _btnCancel.BackColor = CBtn; _btnCancel.ForeColor = CText;
            _btnCancel.Click += (s, e) => CancelCurrent(); _tt.SetToolTip(_btnCancel, Loc.CancelTooltip);
            _pnlState.Controls.Add(_btnCancel);

            // ---------------- zdroje ----------------
            Panel pnlPower = Section(Loc.Sec_PowerSettings, ref y, 211, CGrpPower); // header + 5 řádků + průhledné mezery
            {
                // Column geometry: labels at lx, outlet combos at acol, battery combos at dcol,
                // and the status label and Apply button at bx.
                int lx = 8, lw = 126, acol = 140, dcol = 248, cw = 92, bx = 340, bw = 88;
                int y4 = 8;
                AddLabel(pnlPower, Loc.Lbl_Outlet, acol, y4, cw, Color.FromArgb(150, 142, 172)).TextAlign = ContentAlignment.MiddleCenter;
                AddLabel(pnlPower, Loc.Lbl_Battery, dcol, y4, cw, Color.FromArgb(150, 142, 172)).TextAlign = ContentAlignment.MiddleCenter;
                _lblPwr = new Label { Bounds = new Rectangle(bx, y4, bw, 16), Font = new Font("Segoe UI", 9f), ForeColor = Color.FromArgb(140, 132, 160),
                    BackColor = Color.Transparent, TextAlign = ContentAlignment.MiddleRight }; pnlPower.Controls.Add(_lblPwr);
                y4 += 18;
                AddLabel(pnlPower, Loc.Lbl_TurnOffMonitor, lx, y4 + 5, lw, CDim);
                // Monitor-off and sleep timeouts each have an outlet and a battery combo with the
                // same TimeoutMins choices.
                _cbMonAc = MakeCombo(pnlPower, acol, y4, cw); _cbMonDc = MakeCombo(pnlPower, dcol, y4, cw);
                FillTimeouts(_cbMonAc); FillTimeouts(_cbMonDc);
                _tt.SetToolTip(_cbMonAc, Loc.MonAcTooltip); _tt.SetToolTip(_cbMonDc, Loc.MonDcTooltip);
                y4 += 30;
                AddLabel(pnlPower, Loc.Lbl_SleepPC, lx, y4 + 5, lw, CDim);
                _cbAc = MakeCombo(pnlPower, acol, y4, cw); _cbDc = MakeCombo(pnlPower, dcol, y4, cw);
                FillTimeouts(_cbAc); FillTimeouts(_cbDc);
                _tt.SetToolTip(_cbAc, Loc.SleepAcTooltip); _tt.SetToolTip(_cbDc, Loc.SleepDcTooltip);
                y4 += 30;
                AddLabel(pnlPower, Loc.Lbl_Lid, lx, y4 + 5, lw, CDim);
                // The lid combo spans both columns; its item order is used as a plain index,
                // selected from the read lid value and sent unchanged to PowerCfg.Apply.
                _cbLid = MakeCombo(pnlPower, acol, y4, dcol + cw - acol);
                _cbLid.Items.AddRange(new object[] { Loc.Lid_DoNothing, Loc.Lid_Sleep, Loc.Lid_Hibernate, Loc.Lid_Shutdown });
                _tt.SetToolTip(_cbLid, Loc.LidTooltip);
                // Shown instead of the lid combo by LoadPowerSettings when no lid is reported.
                _lblNoLid = new Label { Text = Loc.Lid_NoLid, Bounds = new Rectangle(acol + 2, y4 + 5, 190, 18),
                    Font = new Font("Segoe UI", 8.5f, FontStyle.Italic), ForeColor = Color.FromArgb(130, 122, 150), BackColor = Color.Transparent, Visible = false };
                pnlPower.Controls.Add(_lblNoLid);
                _btnApply = new Button(); _btnApply.Text = Loc.Btn_Apply; _btnApply.Bounds = new Rectangle(bx, y4, bw, 28);
                _btnApply.FlatStyle = FlatStyle.Flat; _btnApply.FlatAppearance.BorderSize = 0;
                _btnApply.BackColor = Color.FromArgb(96, 72, 140); _btnApply.ForeColor = Color.White; _btnApply.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
                _btnApply.Click += (s, e) => ApplyPowerSettings();
                _tt.SetToolTip(_btnApply, Loc.ApplyTooltip);
                pnlPower.Controls.Add(_btnApply);
                y4 += 36;

                // One-pixel divider between the power timeouts and the modern standby row.
                Panel hr = new Panel { Bounds = new Rectangle(8, y4, innerW, 1), BackColor = Color.FromArgb(58, 48, 76) };
                pnlPower.Controls.Add(hr); y4 += 9;
                AddLabel(pnlPower, Loc.Lbl_ModernStandby, lx, y4 + 5, lw, CDim);
                _lblS0 = new Label { Bounds = new Rectangle(acol, y4 + 5, 104, 18), Font = new Font("Segoe UI", 8.5f, FontStyle.Bold), BackColor = Color.Transparent };
                pnlPower.Controls.Add(_lblS0);
                // Right-aligned 186 px button: x = 8 + 420 − 186 = 242.
                _btnS0 = new Button { Bounds = new Rectangle(8 + innerW - 186, y4, 186, 28), FlatStyle = FlatStyle.Flat, Font = new Font("Segoe UI", 8.5f, FontStyle.Bold) };
                _btnS0.FlatAppearance.BorderSize = 0;
                _btnS0.Click += (s, e) => ToggleModernStandby();
                pnlPower.Controls.Add(_btnS0);
                y4 += 38;

                // UpdateGuardUi also restyles the Sleep, Shutdown and Restart buttons created
                // earlier, so it runs after they exist.
                _btnGuard = new Button(); _btnGuard.Bounds = new Rectangle(8, y4, innerW, 34); _btnGuard.FlatStyle = FlatStyle.Flat;
                _btnGuard.FlatAppearance.BorderSize = 0; _btnGuard.ForeColor = Color.White; _btnGuard.Font = new Font("Segoe UI", 9.5f, FontStyle.Bold);
                _btnGuard.Click += (s, e) => ToggleGuard();
                pnlPower.Controls.Add(_btnGuard);
                UpdateGuardUi();

                // Placeholders until LoadDeferred fills in the power settings and modern standby
                // state.
                _lblPwr.Text = Loc.Loading;
                _lblS0.Text = "…";
            }

            // -------- aplikace --------
            Panel pnlApp = Section(Loc.Sec_App, ref y, 38, CGrpApp);
            // Both checkboxes start from Settings; the autostart handler may set its box back if
            // the change fails.
            _chkAutostart = new CheckBox(); _chkAutostart.Text = Loc.Chk_Autostart; _chkAutostart.Bounds = new Rectangle(8, 8, 216, 20);
            _chkAutostart.ForeColor = CDim; _chkAutostart.BackColor = Color.Transparent; _chkAutostart.Checked = Settings.Autostart;
            _chkAutostart.CheckedChanged += (s, e) => ToggleAutostart();
            _tt.SetToolTip(_chkAutostart, Loc.AutostartTooltip);
            pnlApp.Controls.Add(_chkAutostart);

            _chkMini = new CheckBox(); _chkMini.Text = Loc.Chk_Mini;
            _chkMini.Bounds = new Rectangle(238, 8, 180, 20);
            _chkMini.ForeColor = CDim; _chkMini.BackColor = Color.Transparent; _chkMini.Checked = Settings.ShowMini;
            // The mini-clock option is saved at once and takes effect immediately through
            // UpdateMini.
            _chkMini.CheckedChanged += (s, e) => { Settings.ShowMini = _chkMini.Checked; Settings.Save(); UpdateMini(); };
            _tt.SetToolTip(_chkMini, Loc.MiniTooltip);
            pnlApp.Controls.Add(_chkMini);

            // Patička: vlevo text, za ním odkaz na licenci, vpravo přepínač jazyka.
            {
                // Footer row on the form itself: the language switch and licence link are placed
                // right to left from measured text widths, and the footer text gets the width that
                // remains on the left.
                var f8 = new Font("Segoe UI", 8f);
                var f8u = new Font("Segoe UI", 8f, FontStyle.Underline);
                var f9b = new Font("Segoe UI", 9f, FontStyle.Bold);
                Size noLimit = new Size(int.MaxValue, int.MaxValue);
                Size sLic = TextRenderer.MeasureText(Loc.LicenceLink, f8u, noLimit, TextFormatFlags.NoPadding);
                Size sCode = TextRenderer.MeasureText(Loc.CodeFromLang(Loc.Current).ToUpper(), f9b, noLimit, TextFormatFlags.NoPadding);
                // The bold font is needed only for measuring and is disposed at once; the code
                // label below creates its own.
                f9b.Dispose();

                // vpravo: vlajka + kód jazyka + šipka nabídky
                const int FL_W = 32, FL_H = 20, CH_W = 16, PADDING = 10, GAP = 8;
                const int LINK_GAP = 6, DROP_GAP = M;
                // Worked layout: a 20 px code gives codeW = max(40, 38) = 40 and reserve = 32 + 10
                // + 40 + 12 + 16 = 110, so flagX = 460 − 12 − 110 = 338; a 50 px licence link sits
                // at 338 − 8 − 50 = 280 and the footer text gets max(40, 280 − 6 − 12) = 262 px.
                int codeW = Math.Max(40, sCode.Width + 18);
                int reserve = FL_W + PADDING + codeW + DROP_GAP + CH_W;
                int flagX = W - M - reserve;
                int licX = flagX - GAP - sLic.Width;
                int footerW = Math.Max(40, licX - LINK_GAP - M);

                // AutoEllipsis shortens the footer text to its computed width.
                var lblFooter = new Label {
                    Text = Loc.Footer, AutoEllipsis = true,
                    Bounds = new Rectangle(M, y + 13, footerW, 18),
                    Font = f8, ForeColor = Color.FromArgb(130, 130, 130), BackColor = Color.Transparent, TextAlign = ContentAlignment.MiddleLeft,
                    Cursor = Cursors.Hand
                };
                // Opening the link is best effort; any failure is ignored.
                lblFooter.Click += (s, e) => { try { Process.Start("https://www.timerapp.example"); } catch { } };
                _tt.SetToolTip(lblFooter, Loc.FooterTooltip);
                Controls.Add(lblFooter);

                var licenceLink = new Label {
                    Text = Loc.LicenceLink,
                    Cursor = Cursors.Hand,
                    Bounds = new Rectangle(licX, y + 13, sLic.Width, 18),
                    Font = f8u, ForeColor = Color.FromArgb(130, 130, 130), BackColor = Color.Transparent,
                    TextAlign = ContentAlignment.MiddleLeft
                };
                licenceLink.Click += (s, e) => {
                    // The licence text uses the same dark choice dialog with a single option, and
                    // its returned choice is not used.
                    using (var dlg = new ChoiceDialog(Loc.LicenceTitle, Loc.LicenceText, new string[] { Loc.Btn_Cancel }, -1)) dlg.ShowDialog(this);
                };
                _tt.SetToolTip(licenceLink, Loc.LicenceTooltip);
                Controls.Add(licenceLink);


                // přepínač jazyka: aktuální jazyk, klik rozbalí nabídku
                var flag = new FlagControl(Loc.Current)
                    { Bounds = new Rectangle(flagX, y + M, FL_W, FL_H), Selected = true, Cursor = Cursors.Hand };
                // The flag, the language code and the arrow all open the same menu, anchored below
                // the arrow button.
                Controls.Add(flag);
                var lblCode = new Label {
                    Text = Loc.CodeFromLang(Loc.Current).ToUpper(), Font = new Font("Segoe UI", 9f, FontStyle.Bold), ForeColor = Color.White,
                    BackColor = Color.Transparent, TextAlign = ContentAlignment.MiddleCenter,
                    Bounds = new Rectangle(flagX + FL_W + PADDING, y + M, codeW, FL_H), Cursor = Cursors.Hand };
                Controls.Add(lblCode);
                var btnDrop = new Button { Text = "▼", Font = new Font("Segoe UI", 6.5f), ForeColor = Color.FromArgb(180, 185, 195),
                    BackColor = Color.FromArgb(36, 38, 46), FlatStyle = FlatStyle.Flat, FlatAppearance = { BorderSize = 0 },
                    Bounds = new Rectangle(flagX + FL_W + PADDING + codeW + DROP_GAP, y + M, CH_W, FL_H) };
                Controls.Add(btnDrop);

                var langMenu = new ContextMenuStrip();
                langMenu.BackColor = Color.Black; langMenu.ForeColor = Color.White;
                langMenu.ShowImageMargin = true; langMenu.Renderer = new DarkMenu();
                // One item per language with its flag; picking one calls SetLanguage, which
                // rebuilds the whole body.
                foreach (Loc.Lang lg in Loc.AllLangs)
                {
                    var mi = new ToolStripMenuItem(Loc.CodeFromLang(lg).ToUpper());
                    mi.Image = FlagControl.FlagImage(lg, FL_W, FL_H); mi.ImageScaling = ToolStripItemImageScaling.None;
                    mi.Click += (s, e) => SetLanguage(lg);
                    langMenu.Items.Add(mi);
                }
                EventHandler showLangMenu = (s, e) => langMenu.Show(btnDrop, new Point(0, btnDrop.Height));
                flag.Click += showLangMenu; lblCode.Click += showLangMenu; btnDrop.Click += showLangMenu;
            }
            // Footer row height; the client height is the final y plus 2 px.
            y += 44;
            ClientSize = new Size(W, y + 2);
        }

        // ---------------------------------------------------------------- jazyk

        void SetLanguage(Loc.Lang l)
        {
            // Picking the current language again does nothing, so no rebuild happens.
            if (Loc.Current == l) return;
            Loc.Current = l;
            // The choice is stored and saved as a language code before the rebuild, so BuildUi
            // already reads text in the new language.
            Settings.Language = Loc.CodeFromLang(l);
            Settings.Save();
            RebuildBody();
        }

        void RebuildBody()
        {
            // Rebuilds everything but the title bar. The force checkbox value is saved first
            // because BuildUi reads it back from _forceSaved.
            if (_chkForce != null) _forceSaved = _chkForce.Checked;
            // Controls are copied to an array first because removing them while enumerating
            // Controls would change the collection being walked.
            Control[] snapshot = new Control[Controls.Count];
            Controls.CopyTo(snapshot, 0);
            foreach (Control c in snapshot)
                if (c != _titleBar) { Controls.Remove(c); c.Dispose(); }
            // The maps pointed at disposed controls. Pending brightness writes are dropped, and
            // stopping the timers cancels a queued monitor-off or write; the next MonitorsOff or
            // QueueBrightness creates a fresh timer.
            _mainSliders.Clear(); _mainPct.Clear(); _mainPowerBtn.Clear(); _brightPending.Clear();
            if (_brightTimer != null) { _brightTimer.Stop(); _brightTimer = null; }
            if (_monTimer != null) { _monTimer.Stop(); _monTimer = null; }

            // Same setup sequence as the constructor, followed by guard styling, cached
            // brightness, a new tray menu and flyout with the new texts, and a fresh background
            // load.
            BuildUi();
            SyncNumerics();
            UpdateTargetLabel();
            RefreshState();
            UpdateGuardUi();
            ApplyBrightnessCached();  // nové ovladače hned ukážou uložený jas, bez čekání na čtení DDC
            if (_tray != null) _tray.ContextMenuStrip = BuildTrayMenu();
            // The flyout is recreated so it shows the new language; RebuildFlyout also rewires its
            // events.
            RebuildFlyout();
            RefreshMonitorButtons();
            UpdateMini();
            // Refills the power settings and modern standby state, which the new controls show
            // only as placeholders until then.
            LoadDeferred();
        }

        void ApplyBrightnessCached()
        {
            // Copies brightness already stored on each MonInfo into the rebuilt controls; monitors
            // without brightness support get a disabled slider at 0 and a dash. Only the
            // multi-monitor layout has entries in the maps, so with fewer monitors nothing
            // changes.
            foreach (MonInfo m in _mons)
            {
                MiniSlider sl;
                Button pct;
                if (_mainSliders.TryGetValue(m, out sl))
                {
                    sl.Max = m.HasBright ? m.BrightMax : 100;
                    sl.Value = m.HasBright ? m.Bright : 0;
                    sl.Enabled = m.HasBright;
                }
                if (_mainPct.TryGetValue(m, out pct))
                {
                    pct.Text = m.HasBright ? (m.Bright + "%") : "–";
                    pct.Enabled = m.HasBright;
                    pct.ForeColor = m.HasBright ? Color.White : Color.FromArgb(90, 95, 102);
                }
            }
        }

        void RebuildFlyout()
        {
            // Errors while disposing the old flyout are ignored so the rebuild continues.
            if (_flyout != null) { try { _flyout.Dispose(); } catch { } }
            _flyout = new BrightFlyout(_mons);
            WireFlyout();
        }

        void WireFlyout()
        {
            // Each flyout event goes to the same method the main window and tray menu use.
            // Brightness from the flyout passes fromFlyout = true, so the main sliders follow
            // instead of the flyout being synced back to itself.
            if (_flyout == null) return;
            _flyout.OnBright += (m, v) => SetBrightFrom(m, v, true);
            // The buttons are refreshed only when TogglePower reports that the state changed.
            _flyout.OnPower += (m) => { if (TogglePower(m)) RefreshMonitorButtons(); };
            _flyout.OpenRequested += (s, e) => RestoreFromTray();
            _flyout.AllOffRequested += (s, e) => MonitorsOff();
            // Exit from the flyout is a real close, so _allowClose is set before Close.
            _flyout.ExitRequested += (s, e) => { _allowClose = true; Close(); };
        }

        // ---------------------------------------------------------------- načtení odkládaných dat

        static bool IsHibernationEnabled()
        {
            // powercfg /a vypisuje dostupné stavy, bez admina:
            try
            {
                // RunProcess returns any failure as text, so the catch below is reached only by
                // other exceptions. The output counts as enabled when neither the first phrase nor
                // "Hibernace" appears, or when "Hibernate" appears without "not been enabled". The
                // result only chooses a lid tooltip in LoadDeferred.
                string o = RunProcess("powercfg.exe", "/a");
                // text "Hibernation has not been enabled" značí, že hibernace je vypnutá
                return o.IndexOf("Hibernation has not been enabled", StringComparison.OrdinalIgnoreCase) < 0 && o.IndexOf("Hibernace", StringComparison.OrdinalIgnoreCase) < 0
                    || o.IndexOf("Hibernate", StringComparison.OrdinalIgnoreCase) >= 0 && o.IndexOf("not been enabled", StringComparison.OrdinalIgnoreCase) < 0;
            }
            catch { return true; }
        }

        void LoadDeferred()
        {
            // Both reads can be slow, so they run on a pool thread; the controls are touched only
            // inside the BeginInvoke callback on the UI thread.
            System.Threading.ThreadPool.QueueUserWorkItem((s) =>
            {
                // Brightness is read into the shared MonInfo objects, whose HasBright, Bright and
                // BrightMax the callback reads afterwards.
                foreach (MonInfo m in _mons) Monitors.ReadBrightness(m);
                int ac, dc, monAc, monDc, lid;
                bool hasLid;
                bool ok = PowerCfg.Read(out ac, out dc, out monAc, out monDc, out lid, out hasLid);

                // BeginInvoke throws when the window handle no longer exists, for example after
                // the form closed; the catch drops the results in that case.
                try
                {
                    BeginInvoke(new Action(() =>
                    {
                        // Same control update as ApplyBrightnessCached, now with the freshly read
                        // values.
                        foreach (MonInfo m in _mons)
                        {
                            MiniSlider sl; Button pct;
                            if (_mainSliders.TryGetValue(m, out sl))
                            {
                                sl.Max = m.HasBright ? m.BrightMax : 100;
                                sl.Value = m.HasBright ? m.Bright : 0;
                                sl.Enabled = m.HasBright;
                            }
                            if (_mainPct.TryGetValue(m, out pct))
                            {
                                pct.Text = m.HasBright ? (m.Bright + "%") : "–";
                                pct.Enabled = m.HasBright;
                                pct.ForeColor = m.HasBright ? Color.White : Color.FromArgb(90, 95, 102);
                            }
                        }

                        // On success the lid combo is shown and enabled even when no lid is
                        // reported; lid values outside 0–3 fall back to the first item.
                        if (ok)
                        {
                            _hasLid = hasLid;
                            _cbLid.Visible = true; _lblNoLid.Visible = false;
                            _cbLid.Enabled = true;
                            _cbLid.SelectedIndex = (lid >= 0 && lid < 4) ? lid : 0;
                            // Runs powercfg on the UI thread; hibernation being off takes
                            // precedence over the no-lid hint when choosing the tooltip.
                            bool hibernate = IsHibernationEnabled();
                            if (!hibernate && _cbLid.Items.Count > 2) _tt.SetToolTip(_cbLid, Loc.HibernateOffTooltip);
                            else if (!hasLid) _tt.SetToolTip(_cbLid, Loc.LidNoLidTooltip);
                            // SelectTimeout adds any minute value missing from the list, so
                            // unusual plan values still display.
                            SelectTimeout(_cbAc, ac);
                            SelectTimeout(_cbDc, dc);
                            SelectTimeout(_cbMonAc, monAc);
                            SelectTimeout(_cbMonDc, monDc);
                            _lblPwr.Text = "";
                        }
                        else
                        {
                            // On failure the combos keep their empty selection and only the status
                            // text changes.
                            _lblPwr.Text = Loc.CantLoad;
                        }

                        // jas už je načtený - synchronizuj okno jasu (a její otevřené slidery)
                        if (_flyout != null)
                            foreach (MonInfo m in _mons)
                            {
                                // Monitors without brightness support are synced as 0.
                                _flyout.Sync(m, m.HasBright ? m.Bright : 0);
                            }
                        UpdateModernStandbyUi();
                    }));
                }
                catch { }
            });
        }

        Panel Section(string title, ref int y, int height, Color bg)
        {
            // Adds a header label at y and a colored panel 20 px below it, then advances y past
            // the panel plus a 10 px gap. Example: y = 40 and height 118 put the label at 40 and
            // the panel at 60–178, leaving y = 188.
            Label lbl = new Label { Text = title, Bounds = new Rectangle(14, y, 300, 18),
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold), ForeColor = Color.FromArgb(205, 212, 225) };
            Controls.Add(lbl); y += 20;
            Panel pnl = new Panel(); pnl.Bounds = new Rectangle(M, y, W - 24, height); pnl.BackColor = bg;
            Controls.Add(pnl); y += height + 10;
            return pnl;
        }

        ComboBox MakeCombo(Control parent, int x, int y, int w)
        {
            ComboBox cb = new ComboBox();
            // DropDownList prevents typing, so the selection is always a listed item or none.
            cb.DropDownStyle = ComboBoxStyle.DropDownList;
            cb.FlatStyle = FlatStyle.Flat;
            cb.BackColor = CPanel;
            cb.ForeColor = CText;
            cb.Font = new Font("Segoe UI", 9f);
            cb.Bounds = new Rectangle(x, y, w, 26);
            parent.Controls.Add(cb);
            return cb;
        }

        static void FillTimeouts(ComboBox c)
        {
            // Each combo gets its own copy because SelectTimeout may insert into it; the list
            // stays index-aligned with Items.
            List<int> mins = new List<int>(TimeoutMins);
            c.Tag = mins;
            foreach (int m in mins) c.Items.Add(Loc.TimeoutLabel(m));
        }

        static void SelectTimeout(ComboBox c, int minutes)
        {
            List<int> mins = (List<int>)c.Tag;
            // Requires FillTimeouts to have set Tag. Example: 7 minutes is not listed, so it is
            // added and sorted into place between 5 and 10 at index 5, and a matching label is
            // inserted into Items at index 5 before it is selected. A value already listed is only
            // selected.
            int idx = mins.IndexOf(minutes);
            if (idx < 0)
            {
                mins.Add(minutes); mins.Sort();
                idx = mins.IndexOf(minutes);
                c.Items.Insert(idx, Loc.TimeoutLabel(minutes));
            }
            c.SelectedIndex = idx;
        }

        static int SelectedMinutes(ComboBox c)
        {
            List<int> mins = (List<int>)c.Tag;
            // No selection counts as 0 minutes; otherwise the index maps straight into the Tag
            // list.
            return (c.SelectedIndex < 0) ? 0 : mins[c.SelectedIndex];
        }

        // sjednoceny davkovac zapisu jasu (hlavni okno i panel pod ikonou)
        void QueueBrightness(MonInfo m, int value)
        {
            // Only the latest value per monitor is kept. Each call restarts the 150 ms timer, so
            // nothing is written while a slider keeps moving; 150 ms after the last change, one
            // write per touched monitor goes out and Bright is updated. Example: 40, 45 and 50 in
            // quick succession give a single write of 50.
            _brightPending[m] = value;
            if (_brightTimer == null) {
                _brightTimer = new Timer(); _brightTimer.Interval = 150;
                _brightTimer.Tick += (s, e) => {
                    _brightTimer.Stop();
                    // The tick runs on the UI thread, so each monitor write takes place there.
                    foreach (KeyValuePair<MonInfo, int> kv in new List<KeyValuePair<MonInfo, int>>(_brightPending))
                        { Monitors.SetBrightness(kv.Key, kv.Value); kv.Key.Bright = kv.Value; }
                    _brightPending.Clear();
                };
            }
            _brightTimer.Stop(); _brightTimer.Start();
        }

        void SetupTray()
        {
            // The tray icon exists from startup but is visible only while the window is hidden; it
            // uses the form's icon, or the generic application icon when none was loaded.
            _tray = new NotifyIcon();
            _tray.Icon = (Icon != null) ? Icon : SystemIcons.Application;
            _tray.Text = Loc.AppTitle;
            _tray.Visible = false;
            // A double click hides a flyout the first click may have opened, then restores the
            // window.
            _tray.DoubleClick += (s, e) => { if (_flyout != null) _flyout.Hide(); RestoreFromTray(); };
            _tray.MouseClick += (s, e) => {
                if (e.Button == MouseButtons.Left) ToggleFlyout();
            };
            _tray.ContextMenuStrip = BuildTrayMenu();

            // The mini clock and flyout are created once here; RebuildBody later replaces only the
            // flyout.
            _mini = new MiniClock();
            _mini.Clicked += (s, e) => RestoreFromTray();

            _flyout = new BrightFlyout(_mons);
            WireFlyout();
        }

        ContextMenuStrip BuildTrayMenu()
        {
            // Built anew for each language; Exit is the only item that really closes, by setting
            // _allowClose before Close.
            ContextMenuStrip cm = new ContextMenuStrip();
            cm.BackColor = Color.FromArgb(28, 28, 32); cm.ForeColor = CText;
            cm.ShowImageMargin = false; cm.Renderer = new DarkMenu();
            ToolStripMenuItem open = new ToolStripMenuItem(Loc.Tray_Open);
            open.Click += (s, e) => RestoreFromTray();
            cm.Items.Add(open);
            ToolStripMenuItem off = new ToolStripMenuItem(Loc.Tray_MonOff);
            off.Click += (s, e) => MonitorsOff();
            cm.Items.Add(off);
            ToolStripMenuItem cancel = new ToolStripMenuItem(Loc.Tray_Cancel);
            cancel.Click += (s, e) => CancelCurrent();
            cm.Items.Add(cancel);
            cm.Items.Add(new ToolStripSeparator());
            ToolStripMenuItem exit = new ToolStripMenuItem(Loc.Tray_Exit);
            exit.Click += (s, e) => { _allowClose = true; Close(); };
            cm.Items.Add(exit);
            return cm;
        }

        void ToggleFlyout()
        {
            if (_flyout == null) return;
            // A second click hides an open flyout. Before showing it, monitors with known
            // brightness are synced, and the countdown is set, or cleared when nothing is
            // scheduled.
            if (_flyout.Visible) { _flyout.Hide(); return; }
            foreach (MonInfo m in _mons) { if (m.HasBright) _flyout.Sync(m, m.Bright); }
            _flyout.SetCountdown(_current != null ? CountdownText() : "");
            _flyout.ShowNear();
        }

        void SetBrightFrom(MonInfo m, int value, bool fromFlyout)
        {
            // The write is queued first, then only the other view is updated. From the flyout, the
            // main slider is moved under _syncBright so its ValueChanged does not queue the same
            // value again, and the percent text is set directly; from the main window, the flyout
            // is synced.
            QueueBrightness(m, value);
            if (fromFlyout)
            {
                MiniSlider sl; Button pct;
                if (_mainSliders.TryGetValue(m, out sl) && sl.Value != value) { _syncBright = true; sl.Value = value; _syncBright = false; }
                if (_mainPct.TryGetValue(m, out pct)) pct.Text = value + "%";
            }
            else if (_flyout != null) _flyout.Sync(m, value);
        }

        void CycleBrightness(MonInfo m)
        {
            // Does nothing for monitors without brightness control.
            if (!m.HasBright) return;
            int v = m.Bright;
            // Cycles 0 → half → full → 0. Below 40 (0 included) goes to half, below 80 to full,
            // otherwise back to 0. Half and full scale with BrightMax; for example BrightMax = 100
            // gives 50 then 100.
            int next = v < 40 ? 50 : (v < 80 ? 100 : 0);
            if (next == 50) next = m.BrightMax / 2;
            if (next == 100) next = m.BrightMax;
            MiniSlider sl; Button pct;
            // Controls are updated under _syncBright so the slider change is not queued as a
            // second write; Bright is set at once so a quick second click continues from the new
            // value.
            if (_mainSliders.TryGetValue(m, out sl)) { _syncBright = true; sl.Value = next; _syncBright = false; }
            if (_mainPct.TryGetValue(m, out pct)) pct.Text = next + "%";
            if (_flyout != null) _flyout.Sync(m, next);
            QueueBrightness(m, next); m.Bright = next;
        }

        // ---------------------------------------------------------------- tray / mini

        void GoToTray()
        {
            // _inTray and tray visibility are set before UpdateMini, which shows the mini clock
            // and tray tooltip only in that state.
            _inTray = true;
            _tray.Visible = true;
            ShowInTaskbar = false;
            Hide();
            UpdateMini();
        }

        void RestoreFromTray()
        {
            // Reverses GoToTray and re-queries tasks so the state panel and countdown are current
            // at once.
            _inTray = false;
            if (_mini != null) _mini.Hide();
            _tray.Visible = false;
            ShowInTaskbar = true;
            Show();
            WindowState = FormWindowState.Normal;
            Activate();
            RefreshState();
        }

        void UpdateMini()
        {
            if (_mini == null) return;
            // The mini clock shows only while hidden to the tray, enabled in settings and with a
            // task pending; it is placed at its default spot each time it reappears.
            bool show = _inTray && Settings.ShowMini && _current != null;
            if (show)
            {
                if (!_mini.Visible) { _mini.PlaceDefault(); _mini.Show(); }
                _mini.SetText(CountdownText());
            }
            else if (_mini.Visible) _mini.Hide();

            if (_tray != null && _tray.Visible)
            {
                // Tray tooltip: action, time and countdown, or the title with a nothing-scheduled
                // note; the cut to 62 characters keeps it within what NotifyIcon.Text accepts.
                string t = _current != null ? (Loc.ActionName(_current.Action) + Loc.AtSmall + _current.When.ToString("HH:mm") + "  " + CountdownText()) : (Loc.AppTitle + " - " + Loc.Tray_Nothing);
                if (t.Length > 62) t = t.Substring(0, 62);
                _tray.Text = t;
            }
        }

        string CountdownText()
        {
            // Hours are total hours, so 1 day 2 h 3 min 4 s reads 26:03:04; a time already passed
            // reads 00:00:00.
            if (_current == null) return "00:00:00";
            TimeSpan diff = _current.When - DateTime.Now;
            if (diff.TotalSeconds <= 0) return "00:00:00";
            return ((int)diff.TotalHours).ToString("00") + ":" + diff.Minutes.ToString("00") + ":" + diff.Seconds.ToString("00");
        }

        void ToggleAutostart()
        {
            if (_autostartSync) return;
            // A non-null result is treated as an error message: it is shown and the checkbox is
            // set back to the stored Settings.Autostart under _autostartSync, which keeps this
            // handler from running again.
            string e = Settings.SetAutostart(_chkAutostart.Checked);
            if (e != null)
            {
                MessageBox.Show(this, Loc.AutostartError + "\r\n\r\n" + e, Loc.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _autostartSync = true;
                _chkAutostart.Checked = Settings.Autostart;
                _autostartSync = false;
            }
        }

        // Modern Standby (S0) - stav a prepinac pod sekci napajeni.
        void UpdateModernStandbyUi()
        {
            // Reads the state, then either hides the button when unsupported or shows
            // Active-and-not-Overridden as the current state. The toggle is enabled only when
            // running as administrator; otherwise it stays visible with an admin hint.
            ModernStandby.Read();
            if (!ModernStandby.Supported) {
                _lblS0.Text = Loc.S0_NotSupported; _lblS0.ForeColor = Color.FromArgb(140, 134, 158);
                _btnS0.Visible = false;
                _tt.SetToolTip(_lblS0, Loc.S0NotSupportedTooltip); return; }
            bool active = ModernStandby.Active && !ModernStandby.Overridden;
            _lblS0.Text = active ? Loc.S0_Active : Loc.S0_Disabled;
            _lblS0.ForeColor = active ? Color.FromArgb(0xEB, 0xC3, 0x6E) : Color.FromArgb(150, 200, 150);
            bool isAdmin = ModernStandby.IsAdmin();
            _btnS0.Visible = true;
            _btnS0.Enabled = isAdmin;
            _btnS0.Text = isAdmin ? (active ? Loc.S0_Disable : Loc.S0_Enable) : Loc.S0_Admin;
            _btnS0.BackColor = isAdmin ? Color.FromArgb(96, 72, 140) : Color.FromArgb(46, 42, 58);
            _btnS0.ForeColor = isAdmin ? Color.White : Color.FromArgb(120, 114, 138);
            _tt.SetToolTip(_btnS0, isAdmin ? Loc.S0EnableTooltip : Loc.S0AdminTooltip);
        }

        void ToggleModernStandby()
        {
            // The same Active-and-not-Overridden test as the label decides the direction, so the
            // button flips the state the label shows.
            bool a = ModernStandby.Active && !ModernStandby.Overridden;
            string msg = a ? Loc.S0DisableAsk : Loc.S0EnableAsk;
            // Choice 0 is the action button; any other result keeps the current state.
            int r = Ask(msg, new string[] { a ? Loc.BtnDisable : Loc.BtnEnable, Loc.BtnKeep }, a ? 0 : -1);
            if (r != 0) return;    // 0 = provést
            // Set returns null on success and error text otherwise; either way the state is
            // re-read afterwards.
            string err = ModernStandby.Set(!a);
            if (err != null) MessageBox.Show(this, Loc.S0WriteError + "\r\n\r\n" + err, Loc.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            else MessageBox.Show(this, Loc.S0Done, Loc.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            UpdateModernStandbyUi();
        }

        // ---------------------------------------------------------------- ochrana před usnutím

        void ToggleGuard()
        {
            // Turning the guard on while tasks are scheduled first asks to delete them; declining
            // leaves the guard off. The prompt describes only the first listed task, but all found
            // tasks are deleted. Turning the guard off asks nothing.
            if (!_guard)
            {
                List<PlannedItem> tasks = QueryTasks();
                if (tasks.Count > 0)
                {
                    PlannedItem it = tasks[0];
                    string msg = string.Format(Loc.GuardAsk, Loc.ActionName(it.Action), it.When.ToString("HH:mm"), Loc.Remaining(it.When));
                    int resp = Ask(msg, new string[] { Loc.BtnCancelActionLock, Loc.BtnKeepScheduled }, 0);
                    if (resp != 0) return;
                    DeleteTasks(tasks);
                    RefreshState();
                }
            }
            _guard = !_guard;
            if (_guard)
            {
                SetThreadExecutionState(ES_CONTINUOUS | ES_SYSTEM_REQUIRED); // drž probuzený systém
                ShutdownBlockReasonCreate(Handle, Loc.GuardReason);          // důvod blokace vypnutí
            }
            else { SetThreadExecutionState(ES_CONTINUOUS); ShutdownBlockReasonDestroy(Handle); }
            UpdateGuardUi();
        }

        // uvolní blokaci, kdyz se okno zavírá (jistota, takze nic nezustane zablokovane)
        void ReleaseGuard()
        {
            // Called from FormClosed; does nothing when the guard is off. Errors from removing the
            // block reason are ignored so the close goes on.
            if (!_guard) return;
            _guard = false;
            SetThreadExecutionState(ES_CONTINUOUS);
            try { ShutdownBlockReasonDestroy(Handle); } catch {}
        }

        void UpdateGuardUi()
        {
            _btnGuard.Text = _guard ? Loc.Guard_On : Loc.Guard_Off;
            _btnGuard.BackColor = _guard ? Color.FromArgb(170, 92, 30) : Color.FromArgb(64, 64, 78);
            _tt.SetToolTip(_btnGuard, _guard ? Loc.GuardTooltipOn : Loc.GuardTooltipOff);
            // SetActionEnabled skips null buttons, so calling this before the action buttons exist
            // does nothing to them.
            SetActionEnabled(_bSleep, CSleep);
            SetActionEnabled(_bShut, CShutdown);
            SetActionEnabled(_bRest, CRestart);
        }

        void SetActionEnabled(Button b, Color live)
        {
            if (b == null) return;
            // While the guard is on the button is disabled and greyed; when it turns off the
            // button gets back the color passed in.
            b.Enabled = !_guard;
            b.BackColor = _guard ? Color.FromArgb(46, 48, 58) : live;
            b.ForeColor = _guard ? Color.FromArgb(105, 108, 118) : Color.White;
        }

        // ---------------------------------------------------------------- napájení

        void LoadPowerSettings()
        {
            // Synchronous re-read used after applying. Unlike LoadDeferred, a failed read disables
            // every power control including Apply, and a missing lid hides the combo behind the
            // note label; the out parameter writes _hasLid directly.
            int ac, dc, monAc, monDc, lid;
            if (!PowerCfg.Read(out ac, out dc, out monAc, out monDc, out lid, out _hasLid))
            {
                _lblPwr.Text = Loc.CantLoad;
                _cbAc.Enabled = _cbDc.Enabled = _cbMonAc.Enabled = _cbMonDc.Enabled = _cbLid.Enabled = _btnApply.Enabled = false;
                return;
            }
            SelectTimeout(_cbAc, ac);
            SelectTimeout(_cbDc, dc);
            SelectTimeout(_cbMonAc, monAc);
            SelectTimeout(_cbMonDc, monDc);
            if (_hasLid)
            {
                _cbLid.Enabled = true; _cbLid.SelectedIndex = lid;
                _tt.SetToolTip(_cbLid, Loc.LidTooltip);
            }
            else
            {
                _cbLid.Visible = false; _lblNoLid.Visible = true;
            }
            // Mono's X11 WinForms has no PowerStatus; there the tooltip stays as it is.
            try { if (SystemInformation.PowerStatus.BatteryChargeStatus == BatteryChargeStatus.NoSystemBattery)
                _tt.SetToolTip(_cbDc, Loc.NoBatteryTooltip); } catch (NotImplementedException) { }
        }

        void ApplyPowerSettings()
        {
            // Minutes come from the Tag lists; a combo without a selection gives 0 and the lid
            // combo gives −1.
            int ac = SelectedMinutes(_cbAc);
            int dc = SelectedMinutes(_cbDc);
            int mAc = SelectedMinutes(_cbMonAc);
            int mDc = SelectedMinutes(_cbMonDc);
            int lid = _cbLid.SelectedIndex;

            // Apply is locked and a wait cursor shown during the call; the finally restores both
            // even when Apply throws.
            _btnApply.Enabled = false;
            _lblPwr.Text = Loc.Saving;
            Cursor = Cursors.WaitCursor;
            string err;
            try { err = PowerCfg.Apply(ac, dc, mAc, mDc, lid, _hasLid); }
            finally { Cursor = Cursors.Default; _btnApply.Enabled = true; }

            // A non-null result is error text; the status shows an error and the settings are not
            // re-read.
            if (err != null)
            {
                _lblPwr.Text = Loc.Err;
                MessageBox.Show(this, Loc.PowerApplyError + "\r\n\r\n" + err + "\r\n\r\n" + Loc.PowerApplyErrorHint, Loc.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // On success the plan is re-read so the combos show what was actually stored, then the
            // save time is stamped.
            LoadPowerSettings();
            _lblPwr.Text = Loc.SavedAt + " " + DateTime.Now.ToString("HH:mm");
        }

        Label AddLabel(Control parent, string text, int x, int y, int w, Color c)
        {
            // Fixed 20 px height; the label is returned so callers can change its alignment.
            Label l = new Label { Text = text, Bounds = new Rectangle(x, y, w, 20), ForeColor = c, BackColor = Color.Transparent };
            parent.Controls.Add(l); return l;
        }

        NumericUpDown MakeNum(Control parent, int x, int y, int min, int max, int step)
        {
            NumericUpDown n = new NumericUpDown();
            n.Minimum = min; n.Maximum = max; n.Increment = step; n.Font = new Font("Segoe UI", 22f);
            n.TextAlign = HorizontalAlignment.Center; n.BackColor = CPanel; n.ForeColor = CText;
            n.BorderStyle = BorderStyle.FixedSingle;
            n.Bounds = new Rectangle(x, y, 100, 52);
            // Both boxes share this handler: total minutes are recomputed from both, so 1 h and 30
            // m give 90, and 0 h 0 m is raised to 1. Writes from SyncNumerics are skipped through
            // _sync; otherwise setting the hours first would recompute from the old minutes value.
            n.ValueChanged += (s, e) => { if (_sync) return; int m = (int)_numH.Value * 60 + (int)_numM.Value; _minutes = (m < 1) ? 1 : m; UpdateTargetLabel(); };
            _tt.SetToolTip(n, Loc.NumTooltip);
            parent.Controls.Add(n);
            return n;
        }

        Button MakeAction(string text, Color c, int x, int y, int w)
        {
            // Flat 42 px colored button; callers attach the click handler and tooltip.
            Button b = new Button();
            b.Text = text;
            b.Bounds = new Rectangle(x, y, w, 42);
            b.FlatStyle = FlatStyle.Flat;
            b.FlatAppearance.BorderSize = 0;
            b.BackColor = c;
            b.ForeColor = Color.White;
            b.Font = new Font("Segoe UI", 10.5f, FontStyle.Bold);
            return b;
        }

        // ---------------------------------------------------------------- casovac

        void SetMinutes(int m) { _minutes = (m < 1) ? 1 : m; SyncNumerics(); UpdateTargetLabel(); }

        void SyncNumerics()
        {
            // Splits _minutes across the two boxes, e.g. 125 becomes 2 h and 5 m.
            _sync = true;
            _numH.Value = _minutes / 60;
            _numM.Value = _minutes % 60;
            _sync = false;
        }

        void UpdateTargetLabel()
        {
            // Adds day and month when the end falls on another date: at 23:30 a 60-minute timer
            // shows 00:30 followed by the next day's date.
            DateTime t = DateTime.Now.AddMinutes(_minutes);
            _lblTarget.Text = Loc.AtPrefix + t.ToString("HH:mm") + ((t.Date != DateTime.Now.Date) ? ("  (" + t.ToString("d.M.") + ")") : "");
        }

        // ---------------------------------------------------------------- monitory

        // Počká sekundu, pak vypne všechny monitory
        void MonitorsOff()
        {
            // The button is disabled and relabeled during the one-second wait, and repeated calls
            // reuse one timer and restart the wait. The tick reads _btnMon when it fires, so it
            // updates whichever button exists then.
            _btnMon.Enabled = false;
            _btnMon.Text = Loc.Mon_TurningOff;
            if (_monTimer == null) {
                _monTimer = new Timer(); _monTimer.Interval = 1000;
                _monTimer.Tick += (s, e) => { _monTimer.Stop(); Monitors.AllOff(); _btnMon.Enabled = true; _btnMon.Text = Loc.Mon_AllOff; };
            }
            _monTimer.Start();
        }

        MonInfo MonitorOfVisibleUi()
        {
            // Picks the area the user is looking at: the open flyout, else the main window when it
            // is not hidden, else a 1×1 point at the taskbar corner. Returns the monitor whose
            // bounds equal the containing screen's bounds, or null when none match.
            Rectangle r;
            if (_flyout != null && _flyout.Visible) r = _flyout.Bounds;
            else if (!_inTray) r = Bounds;
            else r = new Rectangle(Taskbar.Corner(new Size(1, 1)), new Size(1, 1));
            Screen s = Screen.FromRectangle(r);
            foreach (MonInfo m in _mons) if (m.Bounds == s.Bounds) return m;
            return null;
        }

        void MoveToMonitor(MonInfo m)
        {
            Rectangle r = m.Bounds;
            // Centers the window on the monitor; the Math.Max clamps keep its top-left inside the
            // monitor when the window is larger than it.
            Location = new Point(r.X + Math.Max(0, (r.Width - Width) / 2), r.Y + Math.Max(0, (r.Height - Height) / 2));
            Show(); WindowState = FormWindowState.Normal; Activate();
        }

        bool EnsureNotBlinding(MonInfo target)
        {
            // Returns true at once when the UI is on another monitor. Otherwise it needs a monitor
            // not marked off to move the window to: with none it refuses, and with one it asks
            // and, on consent, shows the window there before allowing the power-off.
            if (MonitorOfVisibleUi() != target) return true;
            MonInfo other = null;
            foreach (MonInfo x in _mons) if (x != target && !x.IsOff) { other = x; break; }
            if (other == null)
            {
                MessageBox.Show(this, Loc.BlindLast, Loc.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // Label is set only in the multi-monitor layout, so the device name is the fallback.
            string name = other.Label != null ? other.Label : other.Device;
            string msg = string.Format(Loc.BlindMoveMsg, name);
            int resp = Ask(msg, new string[] { Loc.BtnMoveAndOff, Loc.BtnKeepOn }, -1);
            if (resp != 0) return false;
            if (_flyout != null && _flyout.Visible) _flyout.Hide();
            if (_inTray) RestoreFromTray();
            MoveToMonitor(other);
            return true;
        }

        void ToggleMonitor(Button b) { if (TogglePower((MonInfo)b.Tag)) RefreshMonitorButtons(); }

        bool TogglePower(MonInfo m)
        {
            // Returns whether the power state changed, which callers use to decide on refreshing
            // the buttons.
            if (!m.HasDdc)
            {
                Warn(string.Format(Loc.WarnDdcNo, (string.IsNullOrEmpty(m.Desc) ? m.Device : m.Desc)), MessageBoxIcon.Information);
                return false;
            }
            // The cached IsOff decides the direction; only turning off is checked against blanking
            // the screen the UI is on, and IsOff changes only after SetPower succeeds.
            bool turnOn = m.IsOff;
            if (!turnOn && !EnsureNotBlinding(m)) return false;
            if (!Monitors.SetPower(m, turnOn)) { Warn(Loc.WarnDdcRefused, MessageBoxIcon.Warning); return false; }
            m.IsOff = !turnOn;
            return true;
        }

        void Warn(string text, MessageBoxIcon icon)
        {
            // The owner is passed only while this window is visible, so a message raised from the
            // tray does not attach to a hidden form.
            if (Visible) MessageBox.Show(this, text, Loc.AppTitle, MessageBoxButtons.OK, icon);
            else MessageBox.Show(text, Loc.AppTitle, MessageBoxButtons.OK, icon);
        }

        void RefreshMonitorButtons()
        {
            // Off monitors get a suffix and the accent color; the flyout's power buttons are
            // synced as well.
            foreach (KeyValuePair<MonInfo, Button> kv in _mainPowerBtn)
            {
                MonInfo m = kv.Key;
                kv.Value.Text = m.IsOff ? (m.Label + Loc.Mon_OffSuffix) : m.Label;
                kv.Value.BackColor = m.IsOff ? CMonitor : CMonOff;
            }
            if (_flyout != null) _flyout.SyncPower();
        }

        // ---------------------------------------------------------------- plánované úkony

        void Schedule(string action)
        {
            // A timer below one minute is corrected, and nothing is scheduled on this click.
            if (_minutes < 1) { SetMinutes(1); return; }
            // If any task exists, the user is asked to replace it, and all found tasks are deleted
            // before the new one is registered.
            List<PlannedItem> existing = QueryTasks();
            if (existing.Count > 0)
            {
                PlannedItem it = existing[0];
                string msg = string.Format(Loc.ScheduleAsk, Loc.ActionName(it.Action), it.When.ToString("HH:mm"), Loc.Remaining(it.When), Loc.ActionName(action), DateTime.Now.AddMinutes(_minutes).ToString("HH:mm"));
                int resp = Ask(msg, new string[] { Loc.BtnReplace, Loc.BtnKeepOriginal }, -1);
                if (resp != 0) return;
                DeleteTasks(existing);
            }

            DateTime target = DateTime.Now.AddMinutes(_minutes);
            // Drops fractional seconds so the task name, the script's date string and the later
            // parse in QueryTasks all use the same second.
            target = new DateTime(target.Year, target.Month, target.Day, target.Hour, target.Minute, target.Second);

            string exe, args, desc;
            // Sleep runs this executable with --sleep; Shutdown and Restart call shutdown.exe with
            // zero delay, plus /f when the force box is checked.
            if (action == "Sleep") { exe = Application.ExecutablePath; args = "--sleep"; desc = Loc.TaskDescSleep; }
            else if (action == "Shutdown") { exe = "shutdown.exe"; args = "/s /t 0" + (_chkForce.Checked ? " /f" : ""); desc = Loc.TaskDescShutdown; }
            else { exe = "shutdown.exe"; args = "/r /t 0" + (_chkForce.Checked ? " /f" : ""); desc = Loc.TaskDescRestart; }

            // Prefix, action, date and time are joined so QueryTasks can split the name back, e.g.
            // a Sleep task due at 14:05:09 gets a name ending in Sleep_, the date as yyyyMMdd,
            // then _140509.
            string taskName = Program.Prefix + action + "_" + target.ToString("yyyyMMdd_HHmmss");
            // One-time trigger whose end boundary is 20 minutes after the start; the task may
            // start on battery, is deleted 1 minute after expiring and is stopped after 5 minutes.
            // Single quotes inside quoted values are doubled, as PowerShell single-quoted strings
            // require, and the script prints OK or ERR with the exception text.
            string script =
                "$ErrorActionPreference='Stop'\r\n" +
                "try {\r\n" +
                "  $at = [datetime]::ParseExact('" + target.ToString("yyyy-MM-dd HH:mm:ss") + "','yyyy-MM-dd HH:mm:ss',$null)\r\n" +
                "  $tr = New-ScheduledTaskTrigger -Once -At $at\r\n" +
                "  $tr.EndBoundary = $at.AddMinutes(20).ToString('yyyy-MM-ddTHH:mm:ss')\r\n" +
                "  $ac = New-ScheduledTaskAction -Execute '" + exe.Replace("'", "''") + "' -Argument '" + args.Replace("'", "''") + "'\r\n" +
                "  $st = New-ScheduledTaskSettingsSet -AllowStartIfOnBatteries -DontStopIfGoingOnBatteries" +
                    " -DeleteExpiredTaskAfter (New-TimeSpan -Minutes 1) -ExecutionTimeLimit (New-TimeSpan -Minutes 5)\r\n" +
                "  Register-ScheduledTask -TaskPath '" + Program.TaskFolder + "' -TaskName '" + taskName + "' -Trigger $tr -Action $ac -Settings $st -Description '" + (desc ?? "").Replace("'", "''") + "' -Force | Out-Null\r\n" +
                "  Write-Output 'OK'\r\n" +
                "} catch { Write-Output ('ERR: ' + $_.Exception.Message) }\r\n";

            string o = RunPowerShell(script);
            // Success is detected by OK in the output; otherwise the full output is shown.
            if (o.IndexOf("OK", StringComparison.Ordinal) < 0)
            {
                MessageBox.Show(this, Loc.ScheduleError + "\r\n\r\n" + o, Loc.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The state is re-read from schtasks, so the registered task becomes _current only if
            // it is actually listed.
            RefreshState();
        }

        void CancelCurrent()
        {
            // Deletes every task found, not only the earliest, then refreshes.
            List<PlannedItem> tasks = QueryTasks();
            if (tasks.Count > 0) DeleteTasks(tasks);
            RefreshState();
        }

        void DeleteTasks(List<PlannedItem> items)
        {
            StringBuilder err = new StringBuilder();
            foreach (PlannedItem it in items)
            {
                // Each task is deleted by folder plus name with /F to skip confirmation; output
                // containing either error marker is collected, since RunProcess also returns its
                // own failures as text starting with ERROR.
                string o = RunProcess("schtasks.exe", "/Delete /TN \"" + Program.TaskFolder + it.TaskName + "\" /F");
                if (o.IndexOf("ERROR", StringComparison.OrdinalIgnoreCase) >= 0 || o.IndexOf("CHYBA", StringComparison.OrdinalIgnoreCase) >= 0)
                    err.AppendLine(it.TaskName + ": " + o.Trim());
            }
            // shutdown /a also aborts a shutdown or restart already counting down; its output is
            // ignored.
            RunProcess("shutdown.exe", "/a");
            // Failures are reported together once, after all deletions.
            if (err.Length > 0) MessageBox.Show(this, Loc.DeleteError + "\r\n\r\n" + err, Loc.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        void RefreshState()
        {
            // Sorted by time so _current is the earliest task; other callers of QueryTasks take
            // tasks[0] in the order listed.
            List<PlannedItem> tasks = QueryTasks();
            tasks.Sort((a, b) => a.When.CompareTo(b.When));
            _current = (tasks.Count > 0) ? tasks[0] : null;

            if (_current != null)
            {
                DateTime t = _current.When;
                _lblStAct.Text = Loc.ActionName(_current.Action).ToUpper() + Loc.AtSep + t.ToString("HH:mm") + ((t.Date != DateTime.Now.Date) ? ("   (" + t.ToString("d.M.") + ")") : "");
                _lblStAct.ForeColor = CText;
                // With a task the action label is 240 px wide, ending before the cancel button on
                // the right.
                _lblStAct.Bounds = new Rectangle(M, 4, 240, 18);
                _clock.Lit = CText;
                _btnCancel.Visible = true;
            }
            else
            {
                _lblStAct.Text = Loc.State_Nothing;
                _lblStAct.ForeColor = CDim;
                _lblStAct.Bounds = new Rectangle(M, 4, _pnlState.Width - 24, 18);
                _clock.Value = "00:00:00";
                // Without a task the clock shows zeros drawn in the unlit color.
                _clock.Lit = _clock.Off;
                _btnCancel.Visible = false;
            }
            _clock.Invalidate();
            UpdateCountdown();
            UpdateMini();
        }

        // překreslí jen, když se hodnota změnila
        void UpdateCountdown()
        {
            if (_current == null) return;
            TimeSpan diff = _current.When - DateTime.Now;
            string txt = (diff.TotalSeconds <= 0) ? "00:00:00"
                : (((int)diff.TotalHours).ToString("00") + ":" + diff.Minutes.ToString("00") + ":" + diff.Seconds.ToString("00"));
            if (_clock.Value != txt) { _clock.Value = txt; _clock.Invalidate(); }
        }

        // dotaz na úkoly - odolný vůči datovému formátu a výslovně včetně \PCTimerMonitorControll\
        List<PlannedItem> QueryTasks()
        {
            List<PlannedItem> items = new List<PlannedItem>();

            // Lists all tasks as CSV without a header; lines outside the app's task folder or
            // without the name prefix are skipped, and the name runs from the prefix up to the
            // next quote.
            string o = RunProcess("schtasks.exe", "/Query /FO CSV /NH");
            foreach (string line in o.Split('\n'))
            {
                if (line.IndexOf(Program.TaskFolder, StringComparison.OrdinalIgnoreCase) < 0) continue;
                int i = line.IndexOf(Program.Prefix, StringComparison.Ordinal);
                if (i < 0) continue;
                string name = line.Substring(i);
                int q = name.IndexOf('"'); if (q > 0) name = name.Substring(0, q);
                name = name.Trim();

                string[] p = name.Split('_'); // PCTimerMonitorControll_Action_yyyyMMdd_HHmmss
                DateTime when;
                // Parts 2 and 3 are parsed together as yyyyMMddHHmmss with the invariant culture,
                // so the date format schtasks prints is never parsed; names that do not parse are
                // ignored.
                if (p.Length >= 4 && DateTime.TryParseExact(p[2] + p[3], "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out when))
                {
                    // A name seen on an earlier line is added only once.
                    bool dup = false;
                    foreach (PlannedItem it in items) if (it.TaskName == name) { dup = true; break; }
                    if (!dup) items.Add(new PlannedItem { TaskName = name, Action = p[1], When = when });
                }
            }
            return items;
        }

        void OnClosing(object sender, FormClosingEventArgs e)
        {
            // System shutdown and Task Manager closes pass without asking.
            if (e.CloseReason == CloseReason.WindowsShutDown || e.CloseReason == CloseReason.TaskManagerClosing) return;
            List<PlannedItem> tasks = QueryTasks();
            if (tasks.Count == 0) return;
            PlannedItem it = tasks[0];
            string msg = string.Format(Loc.CloseAsk, Loc.ActionName(it.Action), it.When.ToString("HH:mm"), Loc.Remaining(it.When));
            // Choice 0 closes and leaves the tasks scheduled, choice 1 deletes them and closes,
            // and any other result cancels the close.
            int resp = Ask(msg, new string[] { Loc.BtnLeaveRunning, Loc.BtnCancelAction, Loc.BtnDontClose }, 1);
            if (resp == 1) { DeleteTasks(tasks); RefreshState(); }
            else if (resp != 0) e.Cancel = true;
        }

        // Vlastní modální dotaz v tmavém vzhledu. Při skrytém hlavním okně se vycentruje
        // na obrazovku panelu jasu, případně na obrazovku s hlavním panelem.
        int Ask(string message, string[] options, int destructiveIndex)
        {
            using (ChoiceDialog frm = new ChoiceDialog(Loc.AppTitle, message, options, destructiveIndex))
            {
                // Returns the dialog's Choice, which callers treat as the index of the chosen
                // option.
                if (Visible) { frm.ShowDialog(this); return frm.Choice; }
                Rectangle r = (_flyout != null && _flyout.Visible) ? _flyout.Bounds : new Rectangle(Taskbar.Corner(new Size(1, 1)), new Size(1, 1));
                Rectangle wa = Screen.FromRectangle(r).WorkingArea;
                frm.StartPosition = FormStartPosition.Manual;
                // Centering example: a 400 px wide dialog on a working area starting at x = 0 and
                // 1920 px wide lands at x = (1920 − 400) / 2 = 760.
                frm.Location = new Point(wa.X + (wa.Width - frm.Width) / 2, wa.Y + (wa.Height - frm.Height) / 2);
                frm.ShowDialog();
                return frm.Choice;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Runs after base.OnShown has raised Shown, which queued LoadDeferred, so a start into
            // the tray still loads the data; _inTray prevents a second hide.
            if (_startInTray && !_inTray) GoToTray();
        }

        void TickUpdate()
        {
            // While hidden, the window's own labels are not updated; the mini clock and tray
            // tooltip still are, every second.
            if (!_inTray) { UpdateTargetLabel(); UpdateCountdown(); }
            UpdateMini();
            if (++_sec % 30 == 0) RefreshState(); // jednou za 30 s znovu načti naplánované úkoly
        }

        // --------------------------------------------------------------- spouštění procesů

        internal static string RunProcess(string file, string args)
        {
            try
            {
                // Runs without a window and captures both streams as UTF-8, returning standard
                // output followed by standard error. Any exception comes back as text beginning
                // with ERROR:, which callers detect by searching the output.
                ProcessStartInfo si = new ProcessStartInfo(file, args);
                si.UseShellExecute = false; si.CreateNoWindow = true;
                si.RedirectStandardOutput = true; si.RedirectStandardError = true;
                si.StandardOutputEncoding = Encoding.UTF8; si.StandardErrorEncoding = Encoding.UTF8;
                using (Process p = Process.Start(si))
                {
                    // Standard output is read to its end before standard error; WaitForExit then
                    // waits at most 30 s after both streams have closed.
                    string a = p.StandardOutput.ReadToEnd();
                    string b = p.StandardError.ReadToEnd();
                    p.WaitForExit(30000);
                    return a + b;
                }
            }
            catch (Exception ex) { return "ERROR: " + ex.Message; }
        }

        string RunPowerShell(string script)
        {
            // The script goes to a uniquely named temp file and runs without a profile and with
            // the execution policy bypassed for this process. The finally deletes the file and
            // restores the cursor, and an exception from writing the file reaches the caller after
            // that cleanup.
            string path = Path.Combine(Path.GetTempPath(), "pctimer_" + Guid.NewGuid().ToString("N") + ".ps1");
            string o;
            try
            {
                File.WriteAllText(path, script, new UTF8Encoding(true)); // BOM => PowerShell čte správně UTF-8
                Cursor = Cursors.WaitCursor;
                o = RunProcess("powershell.exe", "-NoProfile -NonInteractive -ExecutionPolicy Bypass -File \"" + path + "\"");
            }
            finally
            {
                Cursor = Cursors.Default;
                try { File.Delete(path); } catch { }
            }
            return o;
        }
    }
}
