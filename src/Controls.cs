using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PCTimerMonitorControll
{
    // ================= SEVEN-SEGMENT CLOCK =================
    internal class SegmentClock : Control
    {
        // Segments a–g of the digits 0–9, bit 0 = a (top) … bit 6 = g (middle).
        static readonly int[] Digits = { 0x3F, 0x06, 0x5B, 0x4F, 0x66, 0x6D, 0x7D, 0x07, 0x7F, 0x6F };
        /// <summary>
        /// Null is stored as "", so painting draws nothing. Setting Value does not repaint; callers
        /// invalidate the control themselves.
        /// </summary>
        string _value = "00:00:00";
        public Color Lit = Color.White, Off = Color.FromArgb(34, 34, 34);

        public SegmentClock()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
        }

        public string Value { get { return _value; } set { _value = value ?? ""; } }
        /// <summary>
        /// All geometry follows from this height. At 48 a digit is 24 wide and segments are
        /// Math.Max(3, 48 / 9) = 5 thick.
        /// </summary>
        public int DigitH { get { return 48; } }
        int DigitW { get { return DigitH / 2; } }
        int Thick { get { return Math.Max(3, DigitH / 9); } }
        /// <summary>
        /// Any character other than ':' takes a full digit cell, even when it draws nothing. A
        /// digit is 24 + 2 * 5 = 34 wide and a colon 3 * 5 = 15.
        /// </summary>
        int CharW(char c) { return c == ':' ? Thick * 3 : DigitW + Thick * 2; }

        /// <summary>
        /// Has to use the same widths as OnPaint. For "00:00:00" that is 6 * 34 + 2 * 15 = 234
        /// pixels.
        /// </summary>
        public int PreferredWidth(string text)
        {
            int w = 0;
            foreach (char c in text) w += CharW(c);
            return w;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            int x = 0, t = Thick, h = DigitH, w = DigitW;
            using (SolidBrush on = new SolidBrush(Lit))
            using (SolidBrush off = new SolidBrush(Off))
            {
                foreach (char c in _value)
                {
                    if (c == ':')
                    {
                        // The two dots sit at a third and two thirds of the height, centred on
                        // those lines. At height 48 their tops are at 14 and 30.
                        g.FillEllipse(on, x + t, h / 3 - t / 2, t, t);
                        g.FillEllipse(on, x + t, 2 * h / 3 - t / 2, t, t);
                    }
                    else if (c >= '0' && c <= '9')
                    {
                        // The range test above keeps c - '0' within 0..9, so the table index
                        // cannot go out of bounds.
                        int bits = Digits[c - '0'];
                        int half = h / 2;
                        // Segment rectangles in the order a, b, c, d, e, f, g.
                        Rectangle[] seg = {
                            new Rectangle(x + t, 0, w - t, t),
                            new Rectangle(x + w, t, t, half - t),
                            new Rectangle(x + w, half + t / 2, t, half - t),
                            new Rectangle(x + t, h - t, w - t, t),
                            new Rectangle(x, half + t / 2, t, half - t),
                            new Rectangle(x, t, t, half - t),
                            new Rectangle(x + t, half - t / 2, w - t, t) };
                        // Unlit segments are still filled in the Off colour, so every digit keeps
                        // its full outline.
                        for (int i = 0; i < 7; i++) g.FillRectangle((bits & (1 << i)) != 0 ? on : off, seg[i]);
                    }
                    // The advance is taken for every character, including ones that draw nothing,
                    // so PreferredWidth stays in step with the painted layout.
                    x += CharW(c);
                }
            }
        }
    }

    // ================= SLIDER =================
    internal class MiniSlider : Control
    {
        int _max = 100, _value;
        bool _drag;
        public bool Vertical;
        public Color Track = Color.FromArgb(52, 56, 68), Fill = Color.FromArgb(90, 175, 210);
        public event EventHandler ValueChanged, ValueCommitted;

        public MiniSlider()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
        }

        /// <summary>
        /// A negative Max becomes 0. Re-assigning Value pulls the current value into the new range
        /// and raises ValueChanged if it had to drop.
        /// </summary>
        public int Max { get { return _max; } set { _max = Math.Max(0, value); Value = _value; Invalidate(); } }

        /// <summary>
        /// Kept within 0..Max. ValueChanged is raised on every change, also when code sets it.
        /// </summary>
        public int Value
        {
            get { return _value; }
            set
            {
                // With Max 0 the value is always 0.
                int v = Math.Max(0, Math.Min(_max, value));
                // An unchanged value neither repaints nor raises ValueChanged.
                if (v == _value) return;
                _value = v;
                Invalidate();
                if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
            }
        }

        void SetFromMouse(Point p)
        {
            // The vertical slider counts from the bottom, so the top edge is Max. Math.Max(1, …)
            // avoids dividing by zero on a collapsed control.
            double f = Vertical ? 1.0 - (double)p.Y / Math.Max(1, Height) : (double)p.X / Math.Max(1, Width);
            // Positions past either end are clamped. Width 200, X 50 and Max 100 give 25.
            Value = (int)Math.Round(Math.Max(0, Math.Min(1, f)) * _max);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Only the left button starts a drag. Other buttons just pass through to the base
            // handler.
            if (e.Button != MouseButtons.Left) return;
            _drag = true;
            SetFromMouse(e.Location);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_drag) SetFromMouse(e.Location);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // ValueCommitted fires once per drag, on release of any button. It never fires when
            // code sets Value.
            if (!_drag) return;
            _drag = false;
            if (ValueCommitted != null) ValueCommitted(this, EventArgs.Empty);
        }

        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); Invalidate(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Disabled sliders are drawn dim, with the fill in the track colour.
            Color fill = Enabled ? Fill : Color.FromArgb(70, 74, 84);
            // A zero Max draws an empty track instead of dividing by zero.
            float f = _max > 0 ? (float)_value / _max : 0f;
            using (SolidBrush tb = new SolidBrush(Track))
            using (SolidBrush fb = new SolidBrush(fill))
            {
                if (Vertical)
                {
                    // The track leaves 4 pixels at each end. With Height 108, len is 100.
                    int cx = Width / 2, len = Height - 8;
                    g.FillRectangle(tb, cx - 2, 4, 4, len);
                    // The fill runs up from the bottom. With f 0.25 the knob centre is at y = 4 +
                    // 75 = 79, and the fill is 4 + 100 - 79 = 25 pixels tall.
                    int y = 4 + (int)(len * (1 - f));
                    g.FillRectangle(fb, cx - 2, y, 4, 4 + len - y);
                    g.FillEllipse(fb, cx - 6, y - 6, 12, 12);
                }
                else
                {
                    int cy = Height / 2, len = Width - 8;
                    g.FillRectangle(tb, 4, cy - 2, len, 4);
                    int x = 4 + (int)(len * f);
                    g.FillRectangle(fb, 4, cy - 2, x - 4, 4);
                    g.FillEllipse(fb, x - 6, cy - 6, 12, 12);
                }
            }
        }
    }

    // ================= FLAGS =================
    internal class FlagControl : Control
    {
        readonly Loc.Lang _lang;
        bool _selected;

        public FlagControl(Loc.Lang lang)
        {
            _lang = lang;
            DoubleBuffered = true;
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
        }

        public bool Selected { get { return _selected; } set { _selected = value; Invalidate(); } }

        /// <summary>
        /// Returns a new bitmap that the caller owns and must dispose.
        /// </summary>
        public static Image FlagImage(Loc.Lang lang, int w, int h)
        {
            Bitmap bmp = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(bmp)) Draw(g, lang, new Rectangle(0, 0, w, h));
            return bmp;
        }

        static void Bands(Graphics g, Rectangle r, bool vertical, params Color[] c)
        {
            for (int i = 0; i < c.Length; i++)
                using (SolidBrush b = new SolidBrush(c[i]))
                {
                    // Edges come from i * size / count, so the bands tile without gaps and the
                    // rounding goes into the later bands. A width of 100 in three bands gives 33,
                    // 33 and 34.
                    if (vertical) g.FillRectangle(b, r.X + r.Width * i / c.Length, r.Y, r.Width * (i + 1) / c.Length - r.Width * i / c.Length, r.Height);
                    else g.FillRectangle(b, r.X, r.Y + r.Height * i / c.Length, r.Width, r.Height * (i + 1) / c.Length - r.Height * i / c.Length);
                }
        }

        /// <summary>
        /// The order of fills matters because later shapes overdraw earlier ones.
        /// </summary>
        static void Draw(Graphics g, Loc.Lang lang, Rectangle r)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Color red = Color.FromArgb(215, 20, 26), white = Color.White, blue = Color.FromArgb(17, 69, 126);
            switch (lang)
            {
                case Loc.Lang.CS:
                    Bands(g, r, false, white, red);
                    using (SolidBrush b = new SolidBrush(blue))
                        g.FillPolygon(b, new Point[] { new Point(r.X, r.Y), new Point(r.X + r.Width / 2, r.Y + r.Height / 2), new Point(r.X, r.Bottom) });
                    break;
                case Loc.Lang.EN:
                    // Wide white diagonals first, narrower red ones over them, then the white
                    // cross and the red cross on top.
                    using (SolidBrush b = new SolidBrush(Color.FromArgb(1, 33, 105))) g.FillRectangle(b, r);
                    using (Pen p = new Pen(white, r.Height / 5f)) { g.DrawLine(p, r.Left, r.Top, r.Right, r.Bottom); g.DrawLine(p, r.Left, r.Bottom, r.Right, r.Top); }
                    using (Pen p = new Pen(red, r.Height / 12f)) { g.DrawLine(p, r.Left, r.Top, r.Right, r.Bottom); g.DrawLine(p, r.Left, r.Bottom, r.Right, r.Top); }
                    using (SolidBrush b = new SolidBrush(white)) { g.FillRectangle(b, r.X + r.Width * 2 / 5, r.Y, r.Width / 5, r.Height); g.FillRectangle(b, r.X, r.Y + r.Height / 3, r.Width, r.Height / 3); }
                    using (SolidBrush b = new SolidBrush(red)) { g.FillRectangle(b, r.X + r.Width * 9 / 20, r.Y, r.Width / 10, r.Height); g.FillRectangle(b, r.X, r.Y + r.Height * 2 / 5, r.Width, r.Height / 5); }
                    break;
                case Loc.Lang.DE:
                    Bands(g, r, false, Color.Black, Color.FromArgb(221, 0, 0), Color.FromArgb(255, 206, 0));
                    break;
                case Loc.Lang.ES:
                    // The middle colour is passed twice, so it covers half the height between two
                    // quarter bands.
                    Bands(g, r, false, Color.FromArgb(170, 21, 27), Color.FromArgb(241, 191, 0), Color.FromArgb(241, 191, 0), Color.FromArgb(170, 21, 27));
                    break;
                case Loc.Lang.FR:
                    Bands(g, r, true, Color.FromArgb(0, 35, 149), white, Color.FromArgb(237, 41, 57));
                    break;
                case Loc.Lang.ZH:
                    using (SolidBrush b = new SolidBrush(Color.FromArgb(238, 28, 37))) g.FillRectangle(b, r);
                    // The star centre is at a sixth of the width and a quarter of the height, with
                    // an outer radius of a fifth of the height.
                    using (SolidBrush b = new SolidBrush(Color.FromArgb(255, 255, 0))) g.FillPolygon(b, Star(r.X + r.Width / 6f, r.Y + r.Height / 4f, r.Height / 5f));
                    break;
                // Any language without its own case gets these three horizontal bands.
                default:
                    Bands(g, r, false, white, Color.FromArgb(0, 57, 166), red);
                    break;
            }
        }

        /// <summary>
        /// Ten points alternate between the outer radius and 0.4 of it, 36° apart. The first point
        /// is straight up, since screen y grows downward.
        /// </summary>
        static PointF[] Star(float cx, float cy, float rad)
        {
            PointF[] p = new PointF[10];
            for (int i = 0; i < 10; i++)
            {
                double a = -Math.PI / 2 + i * Math.PI / 5;
                float rr = (i % 2 == 0) ? rad : rad * 0.4f;
                p[i] = new PointF(cx + (float)(Math.Cos(a) * rr), cy + (float)(Math.Sin(a) * rr));
            }
            return p;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Inset by 2 pixels so the 2-pixel frame drawn afterwards does not cover the flag.
            Rectangle r = new Rectangle(2, 2, Width - 4, Height - 4);
            Draw(e.Graphics, _lang, r);
            // The selected flag gets a light frame, the others a dark one.
            using (Pen p = new Pen(_selected ? Color.FromArgb(90, 175, 210) : Color.FromArgb(60, 60, 60), 2))
                e.Graphics.DrawRectangle(p, 1, 1, Width - 2, Height - 2);
        }
    }

    // ================= DARK MENU RENDERER =================
    internal class DarkMenu : ToolStripProfessionalRenderer
    {
        static readonly Color CBack = Color.FromArgb(28, 28, 32), CHover = Color.FromArgb(58, 60, 68);

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            using (SolidBrush b = new SolidBrush(CBack)) e.Graphics.FillRectangle(b, e.AffectedBounds);
        }

        protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
        {
            using (SolidBrush b = new SolidBrush(CBack)) e.Graphics.FillRectangle(b, e.AffectedBounds);
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            using (Pen p = new Pen(Color.FromArgb(70, 70, 78))) e.Graphics.DrawRectangle(p, 0, 0, e.ToolStrip.Width - 1, e.ToolStrip.Height - 1);
        }

        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            // The item's Graphics is local to the item, so the rectangle starts at Point.Empty.
            using (SolidBrush b = new SolidBrush(e.Item.Selected ? CHover : CBack))
                e.Graphics.FillRectangle(b, new Rectangle(Point.Empty, e.Item.Size));
        }

        /// <summary>
        /// The colour is set before the base call, which does the actual drawing.
        /// </summary>
        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            e.TextColor = Color.White;
            base.OnRenderItemText(e);
        }

        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            using (Pen p = new Pen(Color.FromArgb(70, 70, 78)))
                e.Graphics.DrawLine(p, 4, e.Item.Height / 2, e.Item.Width - 4, e.Item.Height / 2);
        }
    }

    // ================= CHOICE DIALOG =================
    internal class ChoiceDialog : Form
    {
        /// <summary>
        /// Stays -1 when the dialog closes without a button.
        /// </summary>
        public int Choice = -1;

        public ChoiceDialog(string title, string message, string[] options, int destructiveIndex)
        {
            const int W = 440, P = 16;
            Text = title;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = Color.FromArgb(24, 24, 24);
            ForeColor = Color.White;
            Font = new Font("Segoe UI", 9.75f);

            // UseMnemonic is off so an '&' in the text is shown and not taken as an access key.
            var lblTitle = new Label { Text = title, UseMnemonic = false, Bounds = new Rectangle(P, 10, W - 2 * P, 22),
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold), ForeColor = Color.FromArgb(205, 212, 225) };
            Controls.Add(lblTitle);

            // The message keeps its own line breaks, "\n" (the licence) as well as "\r\n".
            Size sz = TextRenderer.MeasureText(message, Font, new Size(W - 2 * P, int.MaxValue), TextFormatFlags.WordBreak);
            // The label height is measured with word wrap at its own width, plus 8 pixels of
            // slack, so long messages are not cut.
            var lblMsg = new Label { Text = message, UseMnemonic = false, Bounds = new Rectangle(P, 42, W - 2 * P, sz.Height + 8), ForeColor = Color.White };
            Controls.Add(lblMsg);

            int y = lblMsg.Bottom + 14, n = options.Length, gap = 8;
            // All buttons share the row equally. Three options give (408 - 16) / 3 = 130 each.
            // Math.Max(1, n) avoids dividing by zero when there are no options.
            int bw = (W - 2 * P - gap * (n - 1)) / Math.Max(1, n);
            for (int i = 0; i < n; i++)
            {
                // A for loop shares its variable across iterations, so each handler needs its own
                // copy of the index.
                int idx = i;
                var b = new Button { Text = options[i], UseMnemonic = false, Bounds = new Rectangle(P + i * (bw + gap), y, bw, 34),
                    FlatStyle = FlatStyle.Flat, ForeColor = Color.White, Font = new Font("Segoe UI", 9f, FontStyle.Bold),
                    BackColor = i == destructiveIndex ? Color.FromArgb(200, 60, 60) : Color.FromArgb(44, 44, 44) };
                b.FlatAppearance.BorderColor = Color.FromArgb(96, 96, 96);
                b.Click += (s, e) => { Choice = idx; DialogResult = DialogResult.OK; Close(); };
                Controls.Add(b);
            }
            // The height follows the button row, so the form grows with the message.
            ClientSize = new Size(W, y + 34 + P);
        }

        /// <summary>
        /// The form has no border of its own, so a 1-pixel frame is drawn here.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen p = new Pen(Color.FromArgb(96, 96, 96))) e.Graphics.DrawRectangle(p, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
        }
    }

    // ================= LANGUAGE CHOOSER (first launch) =================
    internal class LanguageChooser : Form
    {
        /// <summary>
        /// Stays CS when the window closes without a pick.
        /// </summary>
        public Loc.Lang Selected = Loc.Lang.CS;

        public LanguageChooser()
        {
            const int W = 340, P = 16, RowH = 34;
            Text = Loc.LangTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false; MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = Color.Black;
            ForeColor = Color.White;
            Font = new Font("Segoe UI", 9.75f);

            Controls.Add(new Label { Text = Loc.LangTitle, Bounds = new Rectangle(P, 12, W - 2 * P, 24), Font = new Font("Segoe UI", 12f, FontStyle.Bold) });
            Controls.Add(new Label { Text = Loc.LangSubtitle, Bounds = new Rectangle(P, 38, W - 2 * P, 36), ForeColor = Color.FromArgb(178, 178, 178), Font = new Font("Segoe UI", 8.5f) });

            int y = 80;
            foreach (Loc.Lang lg in Loc.AllLangs)
            {
                Loc.Lang l = lg;
                var flag = new FlagControl(l) { Bounds = new Rectangle(P, y + 5, 36, 24), Selected = l == Loc.Current, Cursor = Cursors.Hand };
                var b = new Button { Text = Loc.LangName(l), Bounds = new Rectangle(P + 44, y, W - 2 * P - 44, RowH - 4),
                    FlatStyle = FlatStyle.Flat, BackColor = Color.FromArgb(24, 24, 24), ForeColor = Color.White, TextAlign = ContentAlignment.MiddleLeft };
                b.FlatAppearance.BorderColor = Color.FromArgb(64, 64, 64);
                // The flag and the button share one handler, so clicking either picks the
                // language.
                EventHandler pick = (s, e) => { Selected = l; DialogResult = DialogResult.OK; Close(); };
                b.Click += pick; flag.Click += pick;
                Controls.Add(flag); Controls.Add(b);
                y += RowH;
            }
            // The height grows with the language list. Six languages give 80 + 6 * 34 + 16 = 300.
            ClientSize = new Size(W, y + P);
        }
    }

    // ================= MINI COUNTDOWN NEAR THE CLOCK =================
    internal class MiniClock : Form
    {
        readonly Label _lbl;
        Point _down;
        bool _pressed, _dragged;
        public event EventHandler Clicked;

        public MiniClock()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            // Manual placement, so positions set from code are kept.
            StartPosition = FormStartPosition.Manual;
            BackColor = Color.FromArgb(16, 18, 22);
            ClientSize = new Size(96, 26);
            _lbl = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, ForeColor = Color.White,
                Font = new Font("Consolas", 11f, FontStyle.Bold), Cursor = Cursors.Hand };
            // Dragging moves the window; a press and release without moving is a click.
            _lbl.MouseDown += (s, e) => { if (e.Button == MouseButtons.Left) { _pressed = true; _dragged = false; _down = e.Location; } };
            _lbl.MouseMove += (s, e) =>
            {
                if (!_pressed) return;
                // Movement under 4 pixels (dx + dy) still counts as a click.
                if (!_dragged && Math.Abs(e.X - _down.X) + Math.Abs(e.Y - _down.Y) < 4) return;
                _dragged = true;
                // The window follows the cursor, so the press point stays the same in label
                // coordinates and _down needs no update.
                Location = new Point(Location.X + e.X - _down.X, Location.Y + e.Y - _down.Y);
            };
            // A release without a preceding left press, or after a drag, raises no Clicked.
            _lbl.MouseUp += (s, e) =>
            {
                if (!_pressed) return;
                _pressed = false;
                if (!_dragged && Clicked != null) Clicked(this, EventArgs.Empty);
            };
            Controls.Add(_lbl);
        }

        public void SetText(string s) { if (_lbl.Text != s) _lbl.Text = s; }

        public void PlaceDefault() { Location = Taskbar.Corner(Size); }
    }
}
