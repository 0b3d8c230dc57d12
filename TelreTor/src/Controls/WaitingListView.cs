/*
 * Paints a grid of devices still waiting to answer: a blue-to-white gradient background, then one
 * fixed-size cell per register, filled left to right and wrapped onto new rows. A register is
 * drawn only if its group exists in QAModel, it is not blocked and its AnswerText is empty.
 * Drawing stops at the first cell that would extend past the bottom edge. Model notifications only
 * invalidate the control, so all the work happens in OnPaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelreTor.Models;
using System.Drawing.Drawing2D;
using System.Collections.Generic;

namespace TelreTor.Controls {
    public partial class WaitingListView : BaseBrokerControl {
        /// <summary>
        /// User painting with double buffering and a full redraw on resize lets OnPaint draw the
        /// whole surface itself.
        /// </summary>
        public WaitingListView() {
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            InitializeComponent();
        }
        private void WaitingListView_Load(object sender, EventArgs e) {
        }

        /// <summary>
        /// Skips invalidating during a paint, or when the form is missing or minimized, since
        /// OnPaint would return early then anyway.
        /// </summary>
        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            if (_onPaint) return;

            Form f = this.FindForm();
            if (f == null || f.WindowState == FormWindowState.Minimized) return;

            this.Invalidate();
        }


        /// <summary>
        /// True for the length of a paint. Nested paints and invalidation requests are ignored
        /// while it is set.
        /// </summary>
        private bool _onPaint = false;
        protected override void OnPaint(PaintEventArgs e) {
            Form f = this.FindForm();
            if (f == null || f.WindowState == FormWindowState.Minimized) return;
            if (_onPaint) return;
            _onPaint = true;

            base.OnPaint(e);

            using (LinearGradientBrush brush = new LinearGradientBrush(this.ClientRectangle
                                                    , Color.CornflowerBlue, Color.White
                                                    , LinearGradientMode.Vertical)) {
                e.Graphics.FillRectangle(brush, this.ClientRectangle);
            }

            if (QAModel.Instance.Registers != null && QAModel.Instance.Groups != null) {
                StringFormat format = new StringFormat();
                format.LineAlignment = StringAlignment.Center;
                format.Alignment = StringAlignment.Center;

                // Sorting by TelreTorID, ignoring case, makes cells fill left to right in ID
                // order. If the sort fails, the model order is kept.
                QARegister[] registers = QAModel.Instance.Registers.ToArray();
                if (registers != null && registers.Length > 0) {
                    // 对数据进行一次排序，以方便按照 ID 来进行绘制
                    try {
                        List<QARegister> list = new List<QARegister>(registers);
                        list.Sort(delegate(QARegister left, QARegister right) {
                            return String.Compare(left.TelreTorID, right.TelreTorID, true);
                        });
                        registers = list.ToArray();
                        list = null;
                    } catch {
                    }
                }
                if (registers != null && registers.Length > 0) {
                    float y = 0;
                    float x = 0;

                    // Every cell takes the measured size of "W000" in the control font, and each
                    // label is drawn centred in a box of that size.
                    System.Drawing.SizeF sizstr = e.Graphics.MeasureString("W000", this.Font);
                    SolidBrush frgBrush = new SolidBrush(this.ForeColor);

                    foreach (QARegister reg in registers) {
                        QAGroup g = QAModel.Instance.Groups.Find(reg.Group);
                        if (g == null || reg.Blocked) continue;
                        if (y + sizstr.Height > this.ClientRectangle.Height) {
                            // No more space !
                            break;
                        }

                        // Answered registers take no cell, so the grid only holds devices that are
                        // still waiting.
                        if (reg.AnswerText != string.Empty) continue;
                        // Wraps when the next cell would cross the right edge. For example, with
                        // cell width w and client width 3.5w, cells sit at x 0, w and 2w. The
                        // fourth would need 3w + w > 3.5w, so y moves down one cell height and x
                        // resets to 0.
                        if (x + sizstr.Width > this.ClientRectangle.Width) {
                            y += sizstr.Height;
                            x = 0;
                        }

                        string txt = string.Empty;

                        // Group "X" shows the device address. Every other group shows TelreTorID.
                        if (reg.Group == "N") {
                            txt = reg.TelreTorID;
                        } else if (reg.Group == "X") {
                            txt = reg.Address;
                        } else {
                            txt = reg.TelreTorID;
                        }

                        RectangleF rect = new RectangleF(x, y, sizstr.Width, sizstr.Height);
                        e.Graphics.DrawString(txt, this.Font, frgBrush, rect, format);

                        // Each drawn cell advances x by one cell width, and skipped registers
                        // leave no gap.
                        x += sizstr.Width;
                    }
                    frgBrush.Dispose(); frgBrush = null;
                }

                format.Dispose();
            }
            _onPaint = false;
        }

        /// <summary>
        /// Each notification only requests a repaint, and the request is dropped while a paint is
        /// in progress.
        /// </summary>
        protected override void OnStart() {
            if (_onPaint) return;
            this.Invalidate();
        }
        protected override void OnGroupCollctionChanged() {
            if (_onPaint) return;
            this.Invalidate();
        }
        protected override void OnRegisterCollectionChanged() {
            if (_onPaint) return;
            this.Invalidate();
        }
        protected override void OnRegisterPropertyChanged() {
            if (_onPaint) return;
            this.Invalidate();
        }
        protected override void OnModelChanged() {
            if (_onPaint) return;
            this.Invalidate();
        }
    }
}
