/*
 * Enumerates display monitors, reads and sets their brightness over DDC/CI with a WMI fallback,
 * switches their power, and shows a borderless flyout beside the taskbar with one slider and one
 * power button per monitor. Monitors.Enumerate builds the MonInfo list, ReadBrightness fills its
 * brightness fields, and BrightFlyout lays the list out as rows when the displays are stacked and
 * as columns otherwise. The flyout does not change hardware itself: it hands user input to the
 * OnBright and OnPower callbacks and to its events, and the caller pushes state back with Sync and
 * SyncPower. Those calls must pass the same MonInfo instances the flyout was built with, because
 * they are its dictionary keys.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PCTimerMonitorControll
{
    internal class PlannedItem
    {
        public string TaskName;
        public string Action;
        public DateTime When;
    }

    /// <summary>
    /// One record per display. Physical is a dxva2 handle that is meaningful only when HasDdc is
    /// true. Bright lies within 0..BrightMax only after a successful ReadBrightness. Monitors never
    /// assigns Label or IsOff, and the flyout shows Device when Label is null.
    /// </summary>
    internal class MonInfo
    {
        public IntPtr Physical = IntPtr.Zero;
        public bool HasDdc;
        public string Device;
        public string Desc;
        public Rectangle Bounds;
        public bool Primary, IsOff;
        public string Label;
        public bool HasBright;
        public int Bright, BrightMax;
    }

    // ================= DDC/CI + WMI monitor control =================
    internal static class Monitors
    {
        /// <summary>
        /// Sequential Unicode layout for GetMonitorInfo. cbSize must hold the struct's marshalled
        /// size before the call, and szDevice is a fixed 32-character buffer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct MONITORINFOEX
        {
            public int cbSize;
            public RECT rcMonitor;
            public RECT rcWork;
            public uint dwFlags;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szDevice;
        }
        struct RECT
        {
            public int Left, Top, Right, Bottom;
        }
        /// <summary>
        /// One physical monitor as returned by dxva2: a handle for VCP calls and a fixed
        /// 128-character description.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct PHYSICAL_MONITOR
        {
            public IntPtr hPhysicalMonitor;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szDescription;
        }

        [DllImport("user32.dll")] static extern bool EnumDisplayMonitors(IntPtr hdc, IntPtr rect, MonitorEnumProc proc, IntPtr data);
        [DllImport("user32.dll", CharSet = CharSet.Unicode)] static extern bool GetMonitorInfo(IntPtr hMon, ref MONITORINFOEX mi);
        [DllImport("dxva2.dll", SetLastError = true)]
        static extern bool GetNumberOfPhysicalMonitorsFromHMONITOR(IntPtr hMon, out uint count);
        [DllImport("dxva2.dll", SetLastError = true)]
        static extern bool GetPhysicalMonitorsFromHMONITOR(IntPtr hMon, uint count, [Out] PHYSICAL_MONITOR[] arr);
        [DllImport("dxva2.dll", SetLastError = true)]
        static extern bool SetVCPFeature(IntPtr hMonitor, byte code, uint value);
        [DllImport("dxva2.dll", SetLastError = true)]
        static extern bool GetVCPFeatureAndVCPFeatureReply(IntPtr hMonitor, byte code, IntPtr type, out uint current, out uint max);
        [DllImport("user32.dll")] static extern IntPtr SendMessageTimeout(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam, uint flags, uint timeout, out IntPtr result);
        /// <summary>
        /// Broadcasting WM_SYSCOMMAND with SC_MONITORPOWER and lParam 2 asks Windows to power off
        /// every display at once.
        /// </summary>
        static readonly IntPtr HWND_BROADCAST = new IntPtr(0xFFFF);
        static readonly IntPtr SC_MONITORPOWER = new IntPtr(0xF170);
        const uint WM_SYSCOMMAND = 0x0112;
        /// <summary>
        /// With this flag, SendMessageTimeout gives up on a hung window instead of waiting out the
        /// whole timeout.
        /// </summary>
        const uint SMTO_ABORTIFHUNG = 2;
        const byte VCP_POWER_MODE = 0xD6;
        const byte VCP_BRIGHTNESS = 0x10;
        const uint POWER_ON = 1, POWER_STANDBY = 4, POWER_OFF = 5;

        delegate bool MonitorEnumProc(IntPtr hMon, IntPtr hdc, IntPtr rect, IntPtr data);

        /// <summary>
        /// Tries DDC first. BrightMax falls back to 100 when the monitor reports 0, and the current
        /// value is capped, so cur 120 with max 100 gives 100. If DDC is unavailable or fails, the
        /// first WmiMonitorBrightness instance is used instead. Any WMI exception is swallowed, and
        /// the method returns false with HasBright left false.
        /// </summary>
        public static bool ReadBrightness(MonInfo m)
        {
            // Cleared first so a failed read leaves the monitor marked as having no brightness
            // control.
            m.HasBright = false;
            uint cur, max;
            if (m.HasDdc && GetVCPFeatureAndVCPFeatureReply(m.Physical, VCP_BRIGHTNESS, IntPtr.Zero, out cur, out max))
            {
                m.BrightMax = max > 0 ? (int)max : 100;
                m.Bright = (int)cur;
                if (m.Bright > m.BrightMax) m.Bright = m.BrightMax;
                m.HasBright = true;
                return true;
            }
            try
            {
                using (var s = new ManagementObjectSearcher(@"root\WMI", "SELECT CurrentBrightness, Levels FROM WmiMonitorBrightness"))
                {
                    foreach (ManagementObject o in s.Get())
                    {
                        // The query has no filter tying it to m, so whichever instance comes first
                        // supplies the values.
                        byte cur2 = (byte)o["CurrentBrightness"];
                        int maxv = 100;
                        byte[] arr = o["Levels"] as byte[];
                        // The last entry of Levels is taken as the maximum. A null or empty array
                        // keeps 100, and a last entry of 0 is turned back into 100 below.
                        if (arr != null && arr.Length > 0) maxv = arr[arr.Length - 1];
                        m.Bright = cur2;
                        m.BrightMax = maxv > 0 ? maxv : 100;
                        m.HasBright = true;
                        return true;
                    }
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Works only after ReadBrightness has set HasBright. The value is clamped to 0..BrightMax,
        /// so 150 with a max of 100 becomes 100. DDC is tried first, and WMI is used only when DDC
        /// is absent or SetVCPFeature fails.
        /// </summary>
        public static bool SetBrightness(MonInfo m, int value)
        {
            if (!m.HasBright) return false;
            if (value < 0) value = 0; if (value > m.BrightMax) value = m.BrightMax;
            if (m.HasDdc && SetVCPFeature(m.Physical, VCP_BRIGHTNESS, (uint)value)) return true;
            try
            {
                using (var s = new ManagementObjectSearcher(@"root\WMI", "SELECT * FROM WmiMonitorBrightnessMethods"))
                {
                    foreach (ManagementObject o in s.Get())
                    {
                        // The arguments are a timeout of 0 and the level cast to a byte, applied
                        // through the first instance returned.
                        o.InvokeMethod("WmiSetBrightness", new object[] { (uint)0, (byte)value });
                        return true;
                    }
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Waits at most 2000 ms per window, and the result is ignored, so callers get no
        /// indication of failure.
        /// </summary>
        public static void AllOff()
        {
            IntPtr res;
            SendMessageTimeout(HWND_BROADCAST, WM_SYSCOMMAND, SC_MONITORPOWER, new IntPtr(2), SMTO_ABORTIFHUNG, 2000, out res);
        }

        /// <summary>
        /// The callback returns true to keep enumeration going. A monitor whose GetMonitorInfo
        /// fails is skipped, and one without physical-monitor data is still listed with HasDdc
        /// false. Only the first physical monitor behind each HMONITOR is kept.
        /// </summary>
        public static List<MonInfo> Enumerate()
        {
            var list = new List<MonInfo>();
            EnumDisplayMonitors(IntPtr.Zero, IntPtr.Zero, delegate(IntPtr hMon, IntPtr hdc, IntPtr r, IntPtr d)
            {
                var mi = new MONITORINFOEX();
                mi.cbSize = Marshal.SizeOf(typeof(MONITORINFOEX));
                if (!GetMonitorInfo(hMon, ref mi)) return true;
                var info = new MonInfo();
                info.Device = mi.szDevice;
                // Bit 1 of dwFlags marks the primary display.
                info.Primary = (mi.dwFlags & 1) != 0;
                info.Bounds = new Rectangle(mi.rcMonitor.Left, mi.rcMonitor.Top,
                    mi.rcMonitor.Right - mi.rcMonitor.Left, mi.rcMonitor.Bottom - mi.rcMonitor.Top);
                uint cnt;
                if (GetNumberOfPhysicalMonitorsFromHMONITOR(hMon, out cnt) && cnt > 0)
                {
                    var arr = new PHYSICAL_MONITOR[cnt];
                    if (GetPhysicalMonitorsFromHMONITOR(hMon, cnt, arr))
                    {
                        info.Physical = arr[0].hPhysicalMonitor;
                        info.HasDdc = true;
                        info.Desc = arr[0].szDescription;
                    }
                }
                list.Add(info);
                return true;
            }, IntPtr.Zero);

            // Stacked layouts sort by Top and then Left, and side-by-side layouts sort by Left and
            // then Top. Either way, list order matches the on-screen order the flyout uses.
            bool stacked = IsStacked(list);
            list.Sort(delegate(MonInfo a, MonInfo b)
            {
                int c = stacked ? a.Bounds.Top.CompareTo(b.Bounds.Top) : a.Bounds.Left.CompareTo(b.Bounds.Left);
                if (c != 0) return c;
                return stacked ? a.Bounds.Left.CompareTo(b.Bounds.Left) : a.Bounds.Top.CompareTo(b.Bounds.Top);
            });
            return list;
        }

        /// <summary>
        /// Compares the spread of top edges with the spread of left edges. Displays at (0,0) and
        /// (0,1080) have a Y spread of 1080 and an X spread of 0, so they are stacked. Displays at
        /// (0,0) and (1920,0) are not. Equal spreads and lists with fewer than two entries return
        /// false.
        /// </summary>
        public static bool IsStacked(List<MonInfo> list)
        {
            if (list.Count < 2) return false;
            int minX = int.MaxValue, maxX = int.MinValue, minY = int.MaxValue, maxY = int.MinValue;
            foreach (var m in list)
            {
                if (m.Bounds.Left < minX) minX = m.Bounds.Left;
                if (m.Bounds.Left > maxX) maxX = m.Bounds.Left;
                if (m.Bounds.Top < minY) minY = m.Bounds.Top;
                if (m.Bounds.Top > maxY) maxY = m.Bounds.Top;
            }
            return (maxY - minY) > (maxX - minX);
        }

        /// <summary>
        /// Returns false without DDC. Turning a monitor off tries standby and falls back to the off
        /// value only when the standby write fails. IsOff is not updated here.
        /// </summary>
        public static bool SetPower(MonInfo m, bool on)
        {
            if (!m.HasDdc) return false;
            if (on) return SetVCPFeature(m.Physical, VCP_POWER_MODE, POWER_ON);
            return SetVCPFeature(m.Physical, VCP_POWER_MODE, POWER_STANDBY) ||
                   SetVCPFeature(m.Physical, VCP_POWER_MODE, POWER_OFF);
        }
    }

    internal static class Taskbar
    {
        [StructLayout(LayoutKind.Sequential)]
        struct RECT { public int Left, Top, Right, Bottom; }
        [DllImport("user32.dll", CharSet = CharSet.Unicode)] static extern IntPtr FindWindow(string cls, string win);
        [DllImport("user32.dll")] static extern bool GetWindowRect(IntPtr h, out RECT r);
        /// <summary>
        /// Anchors a window of the given size beside the taskbar. With a horizontal 1920x40 taskbar
        /// at y 1040 and a 360x400 size, the result is x = 1920-360-12 = 1548 and y = 1040-400-8 =
        /// 632. A taskbar within 4 px of the screen's top or left edge puts the window below it or
        /// to its right instead.
        /// </summary>
        public static Point Corner(Size size)
        {
            try
            {
                IntPtr h = FindWindow("Shell_TrayWnd", null);
                if (h != IntPtr.Zero)
                {
                    RECT r;
                    if (GetWindowRect(h, out r))
                    {
                        Rectangle tb = Rectangle.FromLTRB(r.Left, r.Top, r.Right, r.Bottom);
                        if (tb.Width > 0 && tb.Height > 0)
                        {
                            Screen s = Screen.FromRectangle(tb);
                            if (tb.Width >= tb.Height)
                            {
                                int y = tb.Top - size.Height - 8;
                                if (tb.Top <= s.Bounds.Top + 4) y = tb.Bottom + 8;
                                return new Point(tb.Right - size.Width - 12, y);
                            }
                            else
                            {
                                int x = tb.Left - size.Width - 8;
                                if (tb.Left <= s.Bounds.Left + 4) x = tb.Right + 8;
                                return new Point(x, tb.Bottom - size.Height - 12);
                            }
                        }
                    }
                }
            }
            catch { }
            // Fallback when no taskbar is found, its rectangle is empty, or anything throws: the
            // bottom-right of the primary work area with a 12 px margin.
            Rectangle wa = Screen.PrimaryScreen.WorkingArea;
            return new Point(wa.Right - size.Width - 12, wa.Bottom - size.Height - 12);
        }
    }

    // ================= BRIGHTNESS FLYOUT =================
    internal class BrightFlyout : Form
    {
        static readonly Color CBack = Color.FromArgb(16, 18, 22), CTxt = Color.White, CDim = Color.FromArgb(160, 168, 180);
        /// <summary>
        /// These dictionaries are keyed by MonInfo reference, because MonInfo does not override
        /// equality.
        /// </summary>
        readonly Dictionary<MonInfo, MiniSlider> _sl = new Dictionary<MonInfo, MiniSlider>();
        readonly Dictionary<MonInfo, Label> _pc = new Dictionary<MonInfo, Label>();
        readonly Dictionary<MonInfo, Button> _pw = new Dictionary<MonInfo, Button>();
        readonly Label _cnt;
        /// <summary>
        /// Set while Sync writes to a slider, so its ValueChanged updates only the label and does
        /// not echo back through OnBright.
        /// </summary>
        bool _sync;
        public Action<MonInfo, int> OnBright;
        public Action<MonInfo> OnPower;
        public event EventHandler OpenRequested;
        public event EventHandler AllOffRequested, ExitRequested;
        [DllImport("user32.dll")] static extern bool SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// Environment.TickCount at the last ShowNear, used by OnDeactivate.
        /// </summary>
        int _shownTick;

        public BrightFlyout(List<MonInfo> mons)
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            BackColor = CBack;
            Font = new Font("Segoe UI", 9F);
            bool stacked = Monitors.IsStacked(mons);
            // A stacked layout is fixed at 360 px. Side by side, each monitor gets 104 px plus 20
            // px of margin, with at least 360 px, so 4 monitors give 436 px and 2 give 360 px.
            int W = stacked ? 360 : Math.Max(360, mons.Count * 104 + 20);
            int y = 10;

            var title = new Label { Text = Loc.AppTitle, UseMnemonic = false, Bounds = new Rectangle(10, y, W - 20 - 135, 18), Font = new Font("Segoe UI", 9.5F, FontStyle.Bold), ForeColor = CTxt };
            Controls.Add(title);
            _cnt = new Label { Bounds = new Rectangle(W - 10 - 130, y, 130, 18), TextAlign = ContentAlignment.MiddleRight, Font = new Font("Consolas", 9.5F, FontStyle.Bold), ForeColor = CDim };
            Controls.Add(_cnt);
            y += 24;

            if (stacked)
            {
                foreach (MonInfo m in mons) { AddRow(m, 10, y, W); y += 28; }
            }
            else
            {
                int groupW = mons.Count * 104;
                // Centers the columns: 2 monitors span 208 px, so they start at (360-208)/2 = 76.
                int startX = (W - groupW) / 2;
                for (int i = 0; i < mons.Count; i++) AddColumn(mons[i], startX + i * 104, y, 104, 190);
                y += 190;
            }
            y += 4;

            Button bOpen = MakeBtn("▶  " + Loc.Flyout_Open, 10, y, W - 20, 32, Color.FromArgb(48, 108, 118));
            // Each button hides the flyout before raising its event.
            bOpen.Click += delegate { Hide(); if (OpenRequested != null) OpenRequested(this, EventArgs.Empty); };
            Controls.Add(bOpen); y += 38;

            Button bOff = MakeBtn("◐  " + Loc.Flyout_AllOff, 10, y, W - 20, 70, Color.FromArgb(28, 28, 32));
            bOff.Font = new Font("Segoe UI", 12F, FontStyle.Bold);
            bOff.Click += delegate { Hide(); if (AllOffRequested != null) AllOffRequested(this, EventArgs.Empty); };
            Controls.Add(bOff); y += 70;

            Button bExit = MakeBtn("✕  " + Loc.Flyout_Exit, 10, y, W - 20, 28, Color.FromArgb(120, 40, 40));
            bExit.Click += delegate { Hide(); if (ExitRequested != null) ExitRequested(this, EventArgs.Empty); };
            Controls.Add(bExit); y += 28;

            // y has accumulated every row, column and button height, so it sets the client height.
            ClientSize = new Size(W, y + 10);
        }

        /// <summary>
        /// Lays out one horizontal row: a 74 px name, a 50 px power button, a slider filling the
        /// middle, and a right-aligned 40 px percentage. With w 360 and p 10, the slider is
        /// 360-20-132-44 = 164 px wide.
        /// </summary>
        void AddRow(MonInfo m, int p, int y, int w)
        {
            var lbl = new Label { Text = m.Label ?? m.Device, Bounds = new Rectangle(p, y + 3, 74, 18), ForeColor = m.HasBright ? CDim : Color.FromArgb(96, 100, 108) };
            Controls.Add(lbl);
            Button btnPw = NewPower(m);
            btnPw.Bounds = new Rectangle(p + 76, y + 1, 50, 22);
            Controls.Add(btnPw);
            var sl = NewSlider(m);
            sl.Bounds = new Rectangle(p + 132, y, w - 2 * p - 132 - 44, 24);
            Controls.Add(sl);
            var lpc = NewPct(m);
            lpc.Bounds = new Rectangle(w - p - 40, y + 3, 40, 18);
            lpc.TextAlign = ContentAlignment.MiddleRight;
            Controls.Add(lpc);
            Wire(m, sl, lpc, btnPw);
        }

        /// <summary>
        /// Lays out one vertical column: the name on top, a 20 px wide slider h-70 px tall, then
        /// the percentage and a 78 px power button at the bottom.
        /// </summary>
        void AddColumn(MonInfo m, int x, int y, int w, int h)
        {
            var lbl = new Label { Text = m.Label ?? m.Device, Bounds = new Rectangle(x, y, w, 16), TextAlign = ContentAlignment.MiddleCenter, Font = new Font("Segoe UI", 8.5F), ForeColor = m.HasBright ? CDim : Color.FromArgb(96, 100, 108) };
            Controls.Add(lbl);
            var sl = NewSlider(m);
            sl.Vertical = true;
            sl.Bounds = new Rectangle(x + (w - 20) / 2, y + 20, 20, h - 70);
            Controls.Add(sl);
            var lpc = NewPct(m);
            lpc.Bounds = new Rectangle(x, y + h - 46, w, 16);
            lpc.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(lpc);
            Button btnPw = NewPower(m);
            btnPw.Bounds = new Rectangle(x + (w - 78) / 2, y + h - 26, 78, 24);
            Controls.Add(btnPw);
            Wire(m, sl, lpc, btnPw);
        }

        /// <summary>
        /// Disabled without DDC. A click only forwards m to OnPower, so the caller has to change
        /// IsOff and then call SyncPower to restyle the button.
        /// </summary>
        Button NewPower(MonInfo m)
        {
            var b = new Button { FlatStyle = FlatStyle.Flat, Font = new Font("Segoe UI", 8F, FontStyle.Bold), Enabled = m.HasDdc, ForeColor = m.HasDdc ? Color.White : Color.FromArgb(96, 100, 108) };
            b.FlatAppearance.BorderSize = 0;
            b.Click += delegate { if (OnPower != null) OnPower(m); };
            StylePower(b, m);
            return b;
        }
        static void StylePower(Button b, MonInfo m)
        {
            if (!m.HasDdc) { b.Text = "–"; b.BackColor = Color.FromArgb(34, 36, 42); return; }
            b.Text = m.IsOff ? Loc.Btn_TurnOn : Loc.Btn_TurnOff;
            b.BackColor = m.IsOff ? Color.FromArgb(48, 108, 118) : Color.FromArgb(58, 60, 68);
        }
        /// <summary>
        /// Without brightness support, the slider is disabled with value 0 out of 100.
        /// </summary>
        MiniSlider NewSlider(MonInfo m)
        {
            return new MiniSlider { Enabled = m.HasBright, Max = m.HasBright ? m.BrightMax : 100, Value = m.HasBright ? m.Bright : 0 };
        }
        Label NewPct(MonInfo m)
        {
            return new Label { ForeColor = m.HasBright ? CDim : Color.FromArgb(96, 100, 108), Text = m.HasBright ? (m.Bright + "%") : "–" };
        }
        /// <summary>
        /// Hooks the slider to its label and callback and records the controls for Sync and
        /// SyncPower. Wiring the same MonInfo twice replaces the earlier entries.
        /// </summary>
        void Wire(MonInfo m, MiniSlider s, Label pct, Button power)
        {
            s.ValueChanged += delegate
            {
                pct.Text = s.Value + "%";
                if (!_sync && OnBright != null) OnBright(m, s.Value);
            };
            _sl[m] = s; _pc[m] = pct; _pw[m] = power;
        }
        /// <summary>
        /// Restyles every power button from its monitor's current HasDdc and IsOff.
        /// </summary>
        public void SyncPower() { foreach (KeyValuePair<MonInfo, Button> kv in _pw) StylePower(kv.Value, kv.Key); }
        static Button MakeBtn(string text, int x, int y, int w, int h, Color c)
        {
            return new Button { Text = text, UseMnemonic = false, Bounds = new Rectangle(x, y, w, h), FlatStyle = FlatStyle.Flat, FlatAppearance = { BorderSize = 0 }, BackColor = c, ForeColor = Color.White, Font = new Font("Segoe UI", 9F, FontStyle.Bold) };
        }
        /// <summary>
        /// Ignores monitors the flyout was not built with. Max is assigned before Value. _sync
        /// stays true across all the assignments, so no slider change raised here reaches OnBright.
        /// </summary>
        public void Sync(MonInfo m, int value)
        {
            MiniSlider s;
            if (!_sl.TryGetValue(m, out s)) return;
            _sync = true;
            s.Max = m.BrightMax > 0 ? m.BrightMax : 100;
            s.Enabled = m.HasBright;
            s.Value = value;
            // Present whenever the slider is, because Wire stores both together.
            Label pc = _pc[m];
            pc.Text = m.HasBright ? (value + "%") : "–";
            pc.ForeColor = m.HasBright ? CDim : Color.FromArgb(96, 100, 108);
            _sync = false;
        }
        public void SetCountdown(string s)
        {
            _cnt.Text = s;
        }
        /// <summary>
        /// Position is computed from the current Size before showing. The tick is recorded so the
        /// deactivation guard can measure from this moment, and SetForegroundWindow gives the
        /// flyout focus so that losing focus later hides it.
        /// </summary>
        public void ShowNear()
        {
            Location = Taskbar.Corner(Size);
            _shownTick = Environment.TickCount;
            Show();
            SetForegroundWindow(Handle);
        }
        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            // A deactivation within 400 ms of ShowNear is ignored. The int subtraction still gives
            // the right difference when TickCount wraps.
            if (Environment.TickCount - _shownTick < 400) return;
            Hide();
        }
    }
}
