/*
 * A WinForms group box that draws a 16-pixel status icon just right of its caption for a bound
 * Parameter: a tick for OK, a cancel mark after a read or write timeout, and an animated spinner
 * while a write or a user-requested read is pending. Status reports arrive through the parameter's
 * NewStatusEvent and are applied inside GUIHelper.InvokeIfRequired. Each report updates
 * _currentStatus and the tooltip text, starts or stops the spinner animation, may enable or
 * disable child controls, and then repaints. New values are passed on through this control's own
 * NewValueEvent unless the status is Editing. Hovering over the icon shows a tooltip, and
 * double-clicking asks the parameter to read again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RalvoLix.Helper;
using Selravo.ParameterInterface.GUI.Properties;

namespace Selravo.ParameterInterface.GUI.Controls
{
    public class ParameterGroupBoxStatusControl : GroupBox
    {
        #region enum

        /// <summary>
        /// Processing covers both pending writes and user-requested reads. The states without a
        /// branch in OnPaint, Editing and Unkown, draw no icon.
        /// </summary>
        private enum Status
        {
            Ok,
            Editing,
            Processing,
            Rejected,
            Exception,
            Unkown
        }

        #endregion enum

        #region fields

        /// <summary>
        /// Drawn only in Processing, advanced by ImageAnimator.
        /// </summary>
        private readonly Image _loader = Resources.loading_spinner_circle_small;
        private readonly Image _tick = Resources.check;
        private readonly Image _exclamation = Resources.cancel;
        private readonly ToolTip _toolTip = new ToolTip();
        private string _toolTipText = "";
        /// <summary>
        /// Starting as Unkown lets the first OK report pass the "!= Status.Ok" guard, so the tick
        /// appears at once.
        /// </summary>
        private Status _currentStatus = Status.Unkown;
        [Category("Appearance"), Description("Border color of the component")]
        private Color _borderColor = SystemColors.ControlLight;
        /// <summary>
        /// One rectangle serves painting, the invalidation of spinner frames and the hit test for
        /// the tooltip, so all three always agree.
        /// </summary>
        private Rectangle _imageContainer;
        private bool _tooltipVisible;
        private Parameter _parameterBinding;
        private IContainer components;

        #endregion fields

        #region constructor

        public ParameterGroupBoxStatusControl()
        {
            InitializeComponent();
            // Every field of DisplayRectangle is then overwritten. For example, a caption
            // measuring 80 px puts the icon at X = 84, Y = 0, sized 16x16.
            _imageContainer = DisplayRectangle;
            _imageContainer.Y = 0;
            _imageContainer.X = 4 + TextRenderer.MeasureText(Text, Font).Width;
            _imageContainer.Width = 16;
            _imageContainer.Height = 16;

            MouseMove += OnMouseMove;
            DoubleClick += OnDoubleClick;
        }

        #endregion constructor

        #region properties

        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        [Category("Data"), Description("Parameter to bind to")]
        public Parameter ParameterBinding
        {
            get { return _parameterBinding; }
            set
            {
                // The handlers are detached from the old parameter before the new one is attached,
                // so one control never reacts to two parameters.
                if (_parameterBinding != null)
                {
                    _parameterBinding.NewValueEvent -= OnParameterBinding_NewValueEvent;
                    _parameterBinding.NewStatusEvent -= OnParameterBinding_NewStatusEvent;
                }

                if (value != null)
                {
                    Enabled = true;
                    _parameterBinding = value;
                    _parameterBinding.NewValueEvent += OnParameterBinding_NewValueEvent;
                    _parameterBinding.NewStatusEvent += OnParameterBinding_NewStatusEvent;
                }
            }
        }

        #endregion

        #region events

        public event Parameter.NewValue NewValueEvent;

        #endregion events

        #region methods

        /// <summary>
        /// Without a binding nothing is drawn. Each branch first fills the icon area with BackColor
        /// so the previous icon does not show through the new one.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_parameterBinding == null)
            {
                return;
            }

            if (_currentStatus == Status.Ok)
            {
                e.Graphics.FillRectangle(new SolidBrush(BackColor), _imageContainer);
                e.Graphics.DrawImage(_tick, _imageContainer, 0, 0, _tick.Width, _tick.Height, GraphicsUnit.Pixel);
            }
            else if (_currentStatus == Status.Rejected || _currentStatus == Status.Exception)
            {
                e.Graphics.FillRectangle(new SolidBrush(BackColor), _imageContainer);
                e.Graphics.DrawImage(_exclamation, _imageContainer, 0, 0, _exclamation.Width, _exclamation.Height, GraphicsUnit.Pixel);
            }
            else if (_currentStatus == Status.Processing)
            {
                e.Graphics.FillRectangle(new SolidBrush(BackColor), _imageContainer);
                // This moves the animated image to its current frame before it is drawn.
                ImageAnimator.UpdateFrames();
                e.Graphics.DrawImage(_loader, _imageContainer);
            }
        }

        /// <summary>
        /// The icon has to follow the caption's width, so X is recomputed whenever the text
        /// changes.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            Size s = TextRenderer.MeasureText(Text, Font);
            _imageContainer.X = 4 + s.Width;
            base.OnTextChanged(e);
        }

        /// <summary>
        /// A font change alters the caption's measured width too, so X is recomputed the same way.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            Size s = TextRenderer.MeasureText(Text, Font);
            _imageContainer.X = 4 + s.Width;
            base.OnFontChanged(e);
        }

        #endregion methods

        #region private methods

        /// <summary>
        /// _tooltipVisible makes the tooltip show once per entry into the icon area instead of on
        /// every mouse move. Leaving the area hides it again. States other than Ok show whatever
        /// text the last status handler stored.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs mouseEventArgs)
        {
            if (_imageContainer.Contains(mouseEventArgs.Location))
            {
                if (!_tooltipVisible)
                {
                    if (_currentStatus == Status.Ok)
                    {
                        // DateTime.MinValue means no value has been received yet, so no tooltip is
                        // shown.
                        if (_parameterBinding.LastReceivedValueTimestamp == DateTime.MinValue)
                        {
                            return;
                        }
                        TimeSpan delta = DateTime.Now - _parameterBinding.LastReceivedValueTimestamp;
                        // The cast truncates, so 42.7 seconds reads "Last update 42 seconds ago.",
                        // and anything under one second reads "Updated just now".
                        int seconds = (int)delta.TotalSeconds;
                        _toolTipText = seconds <= 0 ? "Updated just now" : $"Last update {seconds} seconds ago.";
                    }
                    _toolTip.Show(_toolTipText, this);
                    _tooltipVisible = true;
                }
            }
            else
            {
                _toolTip.Hide(this);
                _tooltipVisible = false;
            }
        }


        /// <summary>
        /// Child controls are disabled while a write is pending and enabled again only when an OK
        /// report arrives.
        /// </summary>
        private void EnableChildControls(bool enable)
        {
            foreach (object control in Controls)
            {
                ((Control)control).Enabled = enable;
            }
        }

        #endregion private methods

        #region eventhandlers

        /// <summary>
        /// Only the icon rectangle is invalidated, so each spinner frame repaints 16x16 pixels
        /// rather than the whole box.
        /// </summary>
        private void OnFrameChangedHandler(object sender, EventArgs eventArgs)
        {
            Invalidate(_imageContainer);
        }

        private void OnDoubleClick(object sender, EventArgs eventArgs)
        {
            if (_parameterBinding != null)
            {
                // A manual re-read is offered only for readable parameters; other types ignore the
                // double-click.
                if (_parameterBinding.AccessType == Parameter.Access.READONLY ||
                    _parameterBinding.AccessType == Parameter.Access.READWRITE)
                {
                    // The status is set before Read is called, so a later OK report passes its
                    // guard, stops the spinner and repaints.
                    _currentStatus = Status.Processing;
                    ImageAnimator.Animate(_loader, OnFrameChangedHandler);
                    _toolTipText = "Refreshing value, user request.";
                    Invalidate();
                    _parameterBinding.Read();
                }
            }
        }

        /// <summary>
        /// Values that arrive while the status is Editing are dropped instead of being forwarded.
        /// </summary>
        private void OnParameterBinding_NewValueEvent(Parameter sender, Parameter.NewValueEventArgs e)
        {
            if (_currentStatus == Status.Editing)
            {
                return;
            }  
            NewValueEvent?.Invoke(sender, e);
        }

        private void OnParameterBinding_NewStatusEvent(Parameter sender, Parameter.NewStatusEventArgs e)
        {
            // Every status change runs inside GUIHelper.InvokeIfRequired before it touches
            // _currentStatus, the animator or child controls.
            GUIHelper.InvokeIfRequired(this, () =>
            {
                switch (e.newStatus)
                {
                    // The when-guards make a repeated report of the current state do nothing, with
                    // no extra repaint or animator call.
                    case Parameter.ParameterStatus.OK when _currentStatus != Status.Ok:
                        _toolTipText = "";
                        _currentStatus = Status.Ok;
                        ImageAnimator.StopAnimate(_loader, OnFrameChangedHandler);
                        EnableChildControls(true);
                        Invalidate();
                        break;

                    // Timeouts stop the spinner but do not enable child controls again. After a
                    // write timeout the children stay disabled until an OK report arrives.
                    case Parameter.ParameterStatus.WRITE_TIMEOUT when _currentStatus != Status.Rejected:
                    // A read timeout is shown the same as a write timeout, so a later one after a
                    // failure is ignored and the tooltip keeps the first description.
                    case Parameter.ParameterStatus.READ_TIMEOUT when _currentStatus != Status.Rejected:
                        _toolTipText = e.statusDescription;
                        _currentStatus = Status.Rejected;
                        ImageAnimator.StopAnimate(_loader, OnFrameChangedHandler);
                        Invalidate();
                        break;

                    // Child controls are disabled while the write is outstanding.
                    case Parameter.ParameterStatus.WRITE_PENDING when _currentStatus != Status.Processing:
                        _toolTipText = e.statusDescription;
                        _currentStatus = Status.Processing;
                        ImageAnimator.Animate(_loader, OnFrameChangedHandler);
                        EnableChildControls(false);
                        Invalidate();
                        break;

                    // A read during a write only repaints; the spinner keeps running and the
                    // status stays Processing.
                    case Parameter.ParameterStatus.READ_PENDING when _currentStatus == Status.Processing:
                        Invalidate();
                        break;
                }
            });
        }

        #endregion eventhandlers

        #region boilerplate

        /// <summary>
        /// Only the components container is disposed here, and then the base group box.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion boilerplate
    }
}
