/*
 * A WinForms user control that shows one device parameter, bound through ParameterBinding, and
 * lets the user read the value from the device and write it back. SetControlNeeded creates and
 * disposes the child controls (text box, set and pick buttons, track bar, combo box, loading
 * spinner) as AppearanceType, EditType and the status change. The name and unit are not child
 * controls: OnPaint draws them at positions computed by ParameterEditControl_Resize. Incoming
 * values pass from the parameter's NewValueEvent through LoadBoundParameterValueToControls into
 * the children, and entered values leave through callNewValueTextSet, which range-checks them and
 * calls Write or Parse. ValueStatus sets the colors and the spinner, and it decides whether an
 * incoming value may overwrite the text, while CurrentPermissions limits the visibility and the
 * edit type.
 */
namespace Selravo.ParameterInterface.GUI.Controls
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Windows.Forms;

    using CymeVio;
    using RalvoLix.Controls;
    using RalvoLix.Helper;
    using RalvoLix.UserManagement;
    using Parameter = Selravo.ParameterInterface;
    using Selravo.ParameterInterface.GUI.Properties;

    /// <summary>
    /// Derives from UserControlPermissions and overrides its CurrentPermissions to limit what the
    /// user may see and change.
    /// </summary>
    public class ParameterEditControl : UserControlPermissions
    {
        #region private variables

        /// <summary>
        /// OnPaint draws this name to the left of the field, and the Resize code reserves its
        /// measured width.
        /// </summary>
        private string _valueName;
        private string _valueUnit;

        /// <summary>
        /// Applied at once only when the set button exists; otherwise the EditType setter uses it
        /// when it creates or relabels the button.
        /// </summary>
        private string _buttonTextOverride;
        /// <summary>
        /// Stored for the getters and applied only to buttons that already exist, because
        /// SetControlNeeded gives new buttons their own font and color.
        /// </summary>
        private Color _buttonForeColor;
        private Font _buttonFont;

        /// <summary>
        /// Default text box font, applied again each time SetControlNeeded creates the text box.
        /// </summary>
        private Font _textBoxFont = new Font("Segoe UI", (float)10, FontStyle.Regular, GraphicsUnit.Point, 0);
        /// <summary>
        /// Color.Empty means no override, so the OK status then falls back to black text.
        /// </summary>
        private Color _textBoxForeColorOverride = Color.Empty;

        /// <summary>
        /// Created and disposed by the ToolTipText setter and used by the hover handlers.
        /// </summary>
        private ToolTip _toolTip;
        private string _toolTipText;

        /// <summary>
        /// Passed unchanged to the parameter's Get, ToString, Write and Parse calls, and also read
        /// by ValueColorByRange.
        /// </summary>
        private string _formatSpecifier;

        /// <summary>
        /// The edit type actually in force: the EditType setter sets it to the stricter of
        /// setEditType and permissionsAllowedEditType.
        /// </summary>
        private EDIT_TYPE _usedEditType;
        /// <summary>
        /// The edit type requested through EditType. It still holds this initial value when the
        /// constructor maps it to a starting permission set.
        /// </summary>
        private EDIT_TYPE setEditType = EDIT_TYPE.FREE_EDIT;
        /// <summary>
        /// The field initializer does not run the AppearanceType setter, so no child controls exist
        /// until that property is assigned.
        /// </summary>
        private APPEARANCE_TYPE _appearanceType = APPEARANCE_TYPE.SINGLE_LINE;

        /// <summary>
        /// Applied to the text box when the property is set and again when the box is recreated.
        /// </summary>
        private int _textBoxMaxLength;

        private int _labelWidthOffsetOverride;
        private int _componentWidthOffsetOverride;

        private bool _allowModifyingValueText;

        /// <summary>
        /// Backing text for ValueText while no text box exists; once a box exists, the box's own
        /// Text is the source.
        /// </summary>
        public string _valueText;

        private bool _allowDrag = true;

        /// <summary>
        /// Number of decimals in the track bar step, computed by scaleTrackbar. Track bar positions
        /// are the value times 10 to this power.
        /// </summary>
        private int _trackbarNumberOfPrecisionDigits;
        /// <summary>
        /// Float settings for the track bar; scaleTrackbar turns them into integer limits and
        /// steps.
        /// </summary>
        private float _trackbarStepUnit = 1;

        private float _trackbarMaximum = 10;
        private float _trackbarMinimum = 0;

        private bool _disableWriteRetries;

        private Parameter.Parameter _parameterBinding;

        /// <summary>
        /// Enum type whose values fill the combo box. LoadBoundParameterValueToControls also uses
        /// it to turn a loaded value into an item index.
        /// </summary>
        private Type _comboboxOptionsEnum;

        /// <summary>
        /// Sets the field colors and the spinner, and stops ValueText from overwriting the box
        /// while it is EDITING or REJECTED.
        /// </summary>
        private VALUESTATUS _valueStatus = VALUESTATUS.OK;

        /// <summary>
        /// When set, LoadBoundParameterValueToControls passes the raw value from Get(format
        /// specifier) through this callback instead of the parameter's own ToString.
        /// </summary>
        [Description("To string conversion override")]
        [Category("Events")]
        public ToStringCallback ToStringOverride;

        /// <summary>
        /// When set, callNewValueTextSet converts the entered text with this callback and calls
        /// Write instead of Parse.
        /// </summary>
        [Description("From string to object conversion override")]
        [Category("Events")]
        public FromStringCallback FromStringOverride;

        /// <summary>
        /// Stored behind PickValueFunction, whose setter adds or removes the pick button to match.
        /// </summary>
        private PickValueCallback _pickValueFunction;

        /// <summary>
        /// Both start true and are cleared only by the fullscreen layout, which reserves no space
        /// for the name or unit.
        /// </summary>
        private bool _valueNameEnabled = true;
        private bool _valueUnitEnabled = true;

        /// <summary>
        /// The combo box index last loaded from the parameter, held as a boxed int, so that a
        /// timeout can restore the selection.
        /// </summary>
        private object _previousValue;

        /// <summary>
        /// Visibility requested through the Visible property, kept apart from the permission limit
        /// so the two can change independently.
        /// </summary>
        private bool setVisibility = true;

        /// <summary>
        /// Debounce timer for track bar scrolling. It is non-null only while a scroll is waiting to
        /// settle.
        /// </summary>
        private Timer _scrollingTimer;

        /// <summary>
        /// Child controls. Each is null until SetControlNeeded creates it and null again after
        /// SetControlNeeded disposes it.
        /// </summary>
        private Button btnSetValue;
        private Button btnPickValue;
        private ModernTextbox txtObjectValue;
        private PictureBox picLoadingImage;
        private TrackBar trackBar;
        private ModernCombox comboBox;

        /// <summary>
        /// The constructor replaces this starting value with a set derived from the initial edit
        /// type.
        /// </summary>
        private Permissions _permission = (Permissions)0xFF;

        #endregion

        #region Enums

        /// <summary>
        /// The order matters: the EditType setter compares these values and treats a higher one as
        /// more restrictive, FREE_EDIT &lt; RESET_ABLE &lt; READONLY.
        /// </summary>
        public enum EDIT_TYPE
        {
            FREE_EDIT,
            RESET_ABLE,
            READONLY
        }

        /// <summary>
        /// Selects which child controls the AppearanceType setter creates and how
        /// ParameterEditControl_Resize lays them out.
        /// </summary>
        public enum APPEARANCE_TYPE
        {
            SINGLE_LINE,
            SINGLE_LINE_WITH_TRACKBAR,
            SINGLE_LINE_BUTTON_ONLY,
            FULLSCREEN_TEXTBOX_SINGLE_LINE,
            DUAL_LINE,
            MULTILINE_HEADER_ON_TOP,
            MULTILINE,
            COMBOBOX,
        }

        /// <summary>
        /// Set by user actions and parameter events. Each value has its own field colors in the
        /// ValueStatus setter.
        /// </summary>
        public enum VALUESTATUS
        {
            OK,
            EDITING,
            PROCESSING,
            REJECTED,
            EXCEPTION
        }

        /// <summary>
        /// Identifiers passed to SetControlNeeded. The name and unit are painted by OnPaint rather
        /// than being separate child controls.
        /// </summary>
        private enum ControlControls
        {
            LabelValueUnit,
            ButtonSetValue,
            TextObjectValue,
            LabelValueName,
            PicLoadingImage,
            TrackBar,
            ComboBox,
            PickValueButton
        }

        #endregion

        #region Delegates

        public delegate string ToStringCallback(object value);

        public delegate object FromStringCallback(string value);

        /// <summary>
        /// Receives this control as sender when the pick button is clicked.
        /// </summary>
        public delegate void PickValueCallback(ParameterEditControl sender);

        /// <summary>
        /// Raised at the end of each LoadBoundParameterValueToControls call, after the text box,
        /// track bar and combo box are updated. ValueColorByRange subscribes to it.
        /// </summary>
        public delegate void NewValueEvent(ParameterEditControl editControl, Parameter.Parameter parameter);

        #endregion

        #region Public variables

        /// <summary>
        /// Name of the value
        /// </summary>
        [Description("Name of the value")]
        [Category("Appearance")]
        public string ValueName
        {
            get
            {
                return this._valueName;
            }
            set
            {
                this._valueName = value;
                // Layout runs again because the name width decides where the field starts.
                this.ParameterEditControl_Resize(null, null);
            }
        }

        /// <summary>
        /// Unit of the value
        /// </summary>
        [Description("Unit of the value")]
        [Category("Appearance")]
        public string ValueUnit
        {
            get
            {
                return this._valueUnit;
            }
            set
            {
                this._valueUnit = value;
                // Layout runs again because the unit width decides where the field ends.
                this.ParameterEditControl_Resize(null, null);
            }
        }

        /// <summary>
        /// Button text override
        /// </summary>
        [Description("Button text override")]
        [Category("Appearance")]
        public string ButtonTextOverride
        {
            get
            {
                return this._buttonTextOverride;
            }
            set
            {
                this._buttonTextOverride = value;
                // With no button yet the text is only stored, and the EditType setter applies it
                // when it creates the button.
                if (this.btnSetValue != null)
                {
                    this.btnSetValue.Text = this._buttonTextOverride;
                    this.ParameterEditControl_Resize(null, null);
                }
            }
        }

        [Description("Button ForeColor")]
        [Category("Appearance")]
        public Color ButtonForeColor
        {
            get { return this._buttonForeColor; }
            set
            {
                this._buttonForeColor = value;
                // Only existing buttons are recolored; buttons created later keep their default
                // color.
                if (this.btnSetValue != null)
                {
                    this.btnSetValue.ForeColor = this._buttonForeColor;
                }

                if (this.btnPickValue != null)
                {
                    this.btnPickValue.ForeColor = this._buttonForeColor;
                }
            }
        }

        [Description("Button Font")]
        [Category("Appearance")]
        public Font ButtonFont
        {
            get { return this._buttonFont; }
            set
            {
                this._buttonFont = value;
                // Only existing buttons get the font; buttons created later get the bold font set
                // in SetControlNeeded.
                if (this.btnSetValue != null)
                {
                    this.btnSetValue.Font = this._buttonFont;
                }

                if (this.btnPickValue != null)
                {
                    this.btnPickValue.Font = this._buttonFont;
                }
            }
        }

        /// <summary>
        /// ToolTip text
        /// </summary>
        [Description("ToolTip text")]
        [Category("Misc")]
        public string ToolTipText
        {
            get
            {
                return this._toolTipText;
            }
            set
            {
                // Clearing the text disposes an existing tooltip; otherwise a tooltip is created
                // when none exists. The hover handlers use it only while the text is non-empty.
                if (string.IsNullOrEmpty(value) && this._toolTip != null)
                {
                    this._toolTip.Dispose();
                    this._toolTip = null;
                }
                else if (this._toolTip == null)
                {
                    this._toolTip = new ToolTip();
                }

                this._toolTipText = value;
            }
        }

        /// <summary>
        /// Format specifier for input parameter
        /// </summary>
        [Description("Parameter Format specifier")]
        [Category("Appearance")]
        public string ParameterFormatSpecifier
        {
            get
            {
                return this._formatSpecifier;
            }
            set
            {
                // Stored only. It takes effect on the next read, write or value load.
                this._formatSpecifier = value;
            }
        }

        /// <summary>
        /// Edit type of the control
        /// </summary>
        [Description("Type of editing")]
        [Category("Appearance")]
        public EDIT_TYPE EditType
        {
            get
            {
                return this.setEditType;
            }
            set
            {
                this.setEditType = value;

                // A higher enum value is stricter, so the stricter of request and permission wins.
                // Example: a FREE_EDIT request with a RESET_ABLE permission gives RESET_ABLE, and
                // a READONLY request with a FREE_EDIT permission gives READONLY.
                if (this.permissionsAllowedEditType <= this.setEditType)
                {
                    this._usedEditType = this.setEditType;
                }
                else
                {
                    this._usedEditType = this.permissionsAllowedEditType;
                }

                this.SuspendLayout();
                switch (this._usedEditType)
                {
                    // Free edit enables the combo box in the combo appearance; every other
                    // appearance gets a set button labelled "Set" unless an override text is set.
                    case EDIT_TYPE.FREE_EDIT:
                        if (AppearanceType == APPEARANCE_TYPE.COMBOBOX)
                        {
                            this.comboBox.Enabled = true;
                        }
                        else
                        {
                            if (this.btnSetValue == null)
                            {
                                SetControlNeeded(ControlControls.ButtonSetValue, true);
                            }
                            this.btnSetValue.Text = string.IsNullOrWhiteSpace(this._buttonTextOverride)
                                                    ? "Set"
                                                    : this._buttonTextOverride;
                        }
                        break;

                    // Reset-able keeps a button labelled "Reset" but disables the combo box.
                    // Clicking the button raises NewValueTextSet without writing, as
                    // callNewValueTextSet shows.
                    case EDIT_TYPE.RESET_ABLE:
                        if (AppearanceType == APPEARANCE_TYPE.COMBOBOX)
                        {
                            this.comboBox.Enabled = false;
                        }
                        else
                        {
                            if (this.btnSetValue == null)
                            {
                                SetControlNeeded(ControlControls.ButtonSetValue, true);
                            }
                            this.btnSetValue.Text = string.IsNullOrWhiteSpace(this._buttonTextOverride)
                                                    ? "Reset"
                                                    : this._buttonTextOverride;
                        }
                        break;

                    // Read-only removes the set button and makes sure a text box shows the value;
                    // txtObjectValue_KeyDown then swallows every key.
                    case EDIT_TYPE.READONLY:
                        if (AppearanceType == APPEARANCE_TYPE.COMBOBOX)
                        {
                            this.comboBox.Enabled = false;
                        }
                        else
                        {
                            SetControlNeeded(ControlControls.ButtonSetValue, false);
                            SetControlNeeded(ControlControls.TextObjectValue, true);
                        }
                        break;
                }

                // Force color change
                this.ValueStatus = this.ValueStatus;

                // The button text may have changed width, so layout is recomputed before layout
                // resumes.
                this.ParameterEditControl_Resize(null, null);
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Appearance of control 
        /// </summary>
        [Description("Type of appearance")]
        [Category("Appearance")]
        public APPEARANCE_TYPE AppearanceType
        {
            get
            {
                return this._appearanceType;
            }
            set
            {
                this._appearanceType = value;

                this.SuspendLayout();
                // Each appearance creates the children it needs and disposes the others; the pick
                // button and the spinner are left as they are.
                switch (this.AppearanceType)
                {
                    case APPEARANCE_TYPE.SINGLE_LINE:
                        SetControlNeeded(ControlControls.ButtonSetValue, true);
                        SetControlNeeded(ControlControls.ComboBox, false);
                        SetControlNeeded(ControlControls.TrackBar, false);
                        SetControlNeeded(ControlControls.TextObjectValue, true);
                        break;

                    case APPEARANCE_TYPE.SINGLE_LINE_WITH_TRACKBAR:
                        SetControlNeeded(ControlControls.ButtonSetValue, true);
                        SetControlNeeded(ControlControls.ComboBox, false);
                        SetControlNeeded(ControlControls.TrackBar, true);
                        SetControlNeeded(ControlControls.TextObjectValue, true);
                        break;

                    case APPEARANCE_TYPE.SINGLE_LINE_BUTTON_ONLY:
                        SetControlNeeded(ControlControls.ButtonSetValue, true);
                        SetControlNeeded(ControlControls.ComboBox, false);
                        SetControlNeeded(ControlControls.TrackBar, false);
                        SetControlNeeded(ControlControls.TextObjectValue, false);
                        break;

                    // Fullscreen keeps only the text box, which the Resize code docks to fill the
                    // whole control.
                    case APPEARANCE_TYPE.FULLSCREEN_TEXTBOX_SINGLE_LINE:
                        SetControlNeeded(ControlControls.ButtonSetValue, false);
                        SetControlNeeded(ControlControls.ComboBox, false);
                        SetControlNeeded(ControlControls.TrackBar, false);
                        SetControlNeeded(ControlControls.TextObjectValue, true);
                        break;

                    case APPEARANCE_TYPE.DUAL_LINE:
                        SetControlNeeded(ControlControls.ButtonSetValue, true);
                        SetControlNeeded(ControlControls.ComboBox, false);
                        SetControlNeeded(ControlControls.TrackBar, false);
                        SetControlNeeded(ControlControls.TextObjectValue, true);
                        break;

                    case APPEARANCE_TYPE.MULTILINE_HEADER_ON_TOP:
                        SetControlNeeded(ControlControls.ButtonSetValue, true);
                        SetControlNeeded(ControlControls.ComboBox, false);
                        SetControlNeeded(ControlControls.TrackBar, false);
                        SetControlNeeded(ControlControls.TextObjectValue, true);
                        break;

                    case APPEARANCE_TYPE.MULTILINE:
                        SetControlNeeded(ControlControls.ButtonSetValue, true);
                        SetControlNeeded(ControlControls.ComboBox, false);
                        SetControlNeeded(ControlControls.TrackBar, false);
                        SetControlNeeded(ControlControls.TextObjectValue, true);
                        break;

                    // The combo appearance drops the text box, so ValueText then falls back to the
                    // stored _valueText.
                    case APPEARANCE_TYPE.COMBOBOX:
                        SetControlNeeded(ControlControls.ButtonSetValue, false);
                        SetControlNeeded(ControlControls.ComboBox, true);
                        SetControlNeeded(ControlControls.TrackBar, false);
                        SetControlNeeded(ControlControls.TextObjectValue, false);
                        break;
                }

                this.ParameterEditControl_Resize(null, null);
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Textbox font override
        /// </summary>
        [Description("Textbox font override")]
        [Category("Appearance")]
        public Font TextBoxFontOverride
        {
            get
            {
                return this._textBoxFont;
            }
            set
            {
                this._textBoxFont = value;
                if (this.txtObjectValue != null) this.txtObjectValue.Font = this._textBoxFont;
            }
        }

        /// <summary>
        /// Maximum length of the textbox
        /// </summary>
        [Description("Textbox maximum length")]
        [Category("Appearance")]
        public int TextBoxMaxLength
        {
            get
            {
                return this._textBoxMaxLength;
            }

            set
            {
                this._textBoxMaxLength = value;
                if (this.txtObjectValue != null) this.txtObjectValue.MaxLength = this._textBoxMaxLength;
            }
        }

        /// <summary>
        /// Color of text in the text box
        /// </summary>
        [Description("Textbox ForeColor override")]
        [Category("Appearance")]
        public Color TextBoxForeColorOverride
        {
            get
            {
                return this._textBoxForeColorOverride;
            }

            set
            {
                this._textBoxForeColorOverride = value;
                // Color.Empty is stored but not pushed to the box; the next change of ValueStatus
                // to OK then uses black.
                if (this.txtObjectValue != null && _textBoxForeColorOverride != Color.Empty)
                    this.txtObjectValue.ForeColor = this._textBoxForeColorOverride;
            }
        }

        /// <summary>
        /// Label Width Offset override, Width of Label will always be at least this value.
        /// </summary>
        [Description("Label Width Offset override")]
        [Category("Appearance")]
        public int LabelWidthOffsetOverride
        {
            get
            {
                return this._labelWidthOffsetOverride;
            }

            set
            {
                // A positive value replaces the measured name width in the Resize code, whether it
                // is larger or smaller than that width.
                this._labelWidthOffsetOverride = value;
                this.ParameterEditControl_Resize(null, null);
            }
        }

        /// <summary>
        /// Component Width Offset override, text box or control size will be increased with this value
        /// </summary>
        [Description("Component Width Offset override")]
        [Category("Appearance")]
        public int ComponentWidthOffsetOverride
        {
            get
            {
                return this._componentWidthOffsetOverride;
            }

            set
            {
                // Subtracted from the space reserved on the right, so a positive value widens the
                // text box by that many pixels, and it widens the combo box and track bar too.
                this._componentWidthOffsetOverride = value;
                this.ParameterEditControl_Resize(null, null);
            }
        }

        /// <summary>
        /// Enable drag function
        /// </summary>
        [Description("Dragable")]
        [Category("Behavior")]
        public bool AllowDrag
        {
            get
            {
                return this._allowDrag;
            }

            set
            {
                // Checked in ParameterEditControl_MouseMove before a drag starts.
                this._allowDrag = value;
            }
        }

        /// <summary>
        /// Allow modifying the value text instead of clearing it when editing starts
        /// </summary>
        [Description("ValueText is modifyable")]
        [Category("Behavior")]
        public bool AllowModifyingValueText
        {
            get
            {
                return _allowModifyingValueText;
            }

            set
            {
                // Read in txtObjectValue_KeyDown: when false, the first key press of an edit
                // clears the text box.
                this._allowModifyingValueText = value;
            }
        }

        /// <summary>
        /// Text that is being displayed in the textbox
        /// </summary>
        [Description("Test text displayed in the textbox")]
        [Category("Data")]
        public string ValueText
        {
            get
            {
                // With a text box the live box text is returned, including text the user is still
                // typing.
                if (this.txtObjectValue != null)
                    return this.txtObjectValue.Text;
                else
                    return this._valueText;
            }
            set
            {
                this._valueText = value;
                if (this.txtObjectValue != null)
                {
                    // The box is updated only when the user is not editing and no rejected entry
                    // is on show, so an incoming value overwrites neither. The value is stored in
                    // either case.
                    if (this.ValueStatus != VALUESTATUS.EDITING && this.ValueStatus != VALUESTATUS.REJECTED)
                    {
                        GUIHelper.InvokeIfRequired(this, delegate ()
                        {
                            this.txtObjectValue.Text = this._valueText;
                            // Any accepted update ends PROCESSING: a read or write result loaded
                            // through LoadBoundParameterValueToControls arrives here and turns the
                            // field back to OK.
                            this.ValueStatus = VALUESTATUS.OK;
                        });
                    }
                }
                else
                {
                    // Without a text box the status still returns to OK.
                    this.ValueStatus = VALUESTATUS.OK;
                }
            }
        }

        /// <summary>
        /// Step value change of once step of the trackbar
        /// </summary>
        [Description("Value change in one trackbar step")]
        [Category("Appearance")]
        public float TrackbarStepPrecision
        {
            get
            {
                return this._trackbarStepUnit;
            }
            set
            {
                this._trackbarStepUnit = value;
                // Each track bar setter rescales the integer track bar at once; scaleTrackbar does
                // nothing while no track bar exists.
                this.scaleTrackbar();
            }
        }

        /// <summary>
        /// Minimum value of the trackbar
        /// </summary>
        [Description("Minimum value of the trackbar")]
        [Category("Appearance")]
        public float TrackbarMinimum
        {
            get
            {
                return this._trackbarMinimum;
            }
            set
            {
                this._trackbarMinimum = value;
                this.scaleTrackbar();
            }
        }

        /// <summary>
        /// Maximum value of the trackbar
        /// </summary>
        [Description("Maximum value of the trackbar")]
        [Category("Appearance")]
        public float TrackbarMaximum
        {
            get
            {
                return this._trackbarMaximum;
            }
            set
            {
                this._trackbarMaximum = value;
                this.scaleTrackbar();
            }
        }

        /// <summary>
        /// Disable write retries (Retries are performed by firmware, not by this control!!!)
        /// </summary>
        [Description("Disable write retries")]
        [Category("Behavior")]
        public bool DisableWriteRetries
        {
            get
            {
                return this._disableWriteRetries;
            }
            set
            {
                // Passed as the retry flag to Write and Parse; this control makes no retries of
                // its own.
                this._disableWriteRetries = value;
            }
        }

        /// <summary>
        /// Parameter to bind the control
        /// </summary>
        [Description("Parameter to bind to")]
        [Category("Data")]
        public Parameter.Parameter ParameterBinding
        {
            get
            {
                return this._parameterBinding;
            }
            set
            {
                // Handlers are detached from the previous parameter first, so it no longer updates
                // this control.
                if (this._parameterBinding != null)
                {
                    this._parameterBinding.NewValueEvent -= this._parameterBinding_NewValueEvent;
                    this._parameterBinding.NewStatusEvent -= this._parameterBinding_NewStatusEvent;
                }

                if (value != null)
                {
                    // A bound parameter enables the control, which the constructor leaves
                    // disabled.
                    base.Enabled = true;
                    this._parameterBinding = value;
                    // A read-only parameter forces READONLY whatever EditType was set before.
                    if (this._parameterBinding.AccessType == Parameter.Parameter.Access.READONLY)
                    {
                        this.EditType = EDIT_TYPE.READONLY;
                    }

                    this._parameterBinding.NewValueEvent += this._parameterBinding_NewValueEvent;
                    this._parameterBinding.NewStatusEvent += this._parameterBinding_NewStatusEvent;
                    // Shows the current value at once instead of waiting for the next value event.
                    this.LoadBoundParameterValueToControls();

                    // The combo options come from the parameter's enum type only when no options
                    // enum was set explicitly.
                    if (this.AppearanceType == APPEARANCE_TYPE.COMBOBOX &&
                        this._parameterBinding.EnumValues != null && this.ComboboxOptionsEnum == null)
                    {
                        this.ComboboxOptionsEnum = this._parameterBinding.EnumValues;
                    }
                }
                else
                {
                    // Clearing the binding disables the control. The old parameter stays in the
                    // field, but its handlers are already removed.
                    base.Enabled = false;
                }
            }
        }

        public Type ComboboxOptionsEnum
        {
            get
            {
                return this._comboboxOptionsEnum;
            }
            set
            {
                // The items are the pretty strings of Enum.GetValues, in that order.
                // LoadBoundParameterValueToControls relies on the same order from GetEnumValues to
                // map a value to an index. With no combo box yet, only the type is stored.
                this._comboboxOptionsEnum = value;
                if (this.comboBox != null)
                {
                    this.comboBox.Items.Clear();

                    if (this._comboboxOptionsEnum != null)
                    {
                        foreach (var val in Enum.GetValues(this._comboboxOptionsEnum))
                        {
                            this.comboBox.Items.Add(Parameter.Parameter.EnumToPrettyString((Enum)val));
                        }

                        // No item is selected until a value is loaded.
                        this.comboBox.SelectedIndex = -1;
                    }
                }
            }
        }

        [Description("Status of the value")]
        [Category("Data")]
        public VALUESTATUS ValueStatus
        {
            get
            {
                return this._valueStatus;
            }

            set
            {
                // Recolors whichever of the text box and combo box exist, shows the spinner only
                // for PROCESSING, and then runs layout again.
                this._valueStatus = value;
                this.SuspendLayout();

                // OK: a pale green field when freely editable and WhiteSmoke otherwise, with black
                // text unless TextBoxForeColorOverride is set.
                if (this._valueStatus == VALUESTATUS.OK)
                {
                    if (this.txtObjectValue != null)
                    {
                        this.txtObjectValue.BackColor = _usedEditType == EDIT_TYPE.FREE_EDIT
                                                        ? Color.FromArgb(255, 234, 255, 234)
                                                        : Color.WhiteSmoke;
                        this.txtObjectValue.ForeColor = this.TextBoxForeColorOverride != Color.Empty
                                                        ? this.TextBoxForeColorOverride
                                                        : Color.FromArgb(255, 0, 0, 0);
                    }
                    if (this.comboBox != null)
                    {
                        this.comboBox.BackColor = _usedEditType == EDIT_TYPE.FREE_EDIT
                                                    ? Color.FromArgb(255, 234, 255, 234)
                                                    : Color.WhiteSmoke;
                        this.comboBox.ForeColor = this.TextBoxForeColorOverride != Color.Empty
                                                    ? this.TextBoxForeColorOverride
                                                    : Color.FromArgb(255, 0, 0, 0);
                    }
                    // When neither field exists the control's own background is reset, undoing
                    // the red set for an error without a field.
                    if (this.txtObjectValue == null && this.comboBox == null)
                    {
                        if (this.ParentForm != null)
                        {
                            this.BackColor = this.ParentForm.BackColor;
                        }
                        else
                        {
                            this.BackColor = Color.White;
                        }
                    }

                    this.SetControlNeeded(ControlControls.PicLoadingImage, false);
                }
                else if (this._valueStatus == VALUESTATUS.EDITING)
                {
                    // Editing: a near-white field with black text and no spinner.
                    if (this.txtObjectValue != null)
                    {
                        this.txtObjectValue.BackColor = Color.FromArgb(255, 252, 252, 252);
                        this.txtObjectValue.ForeColor = Color.FromArgb(255, 0, 0, 0);

                    }
                    if (this.comboBox != null)
                    {
                        this.comboBox.BackColor = Color.FromArgb(255, 252, 252, 252);
                        this.comboBox.ForeColor = Color.FromArgb(255, 0, 0, 0);
                    }

                    this.SetControlNeeded(ControlControls.PicLoadingImage, false);
                }
                else if (this._valueStatus == VALUESTATUS.PROCESSING)
                {
                    // Processing: greyed text and the spinner shown, with the combo box disabled
                    // until a value load or a failure enables it again.
                    if (this.txtObjectValue != null)
                    {
                        this.txtObjectValue.BackColor = Color.FromArgb(255, 252, 252, 252);
                        this.txtObjectValue.ForeColor = Color.FromArgb(255, 221, 221, 221);
                    }
                    if (this.comboBox != null)
                    {
                        this.comboBox.BackColor = Color.FromArgb(255, 252, 252, 252);
                        this.comboBox.ForeColor = Color.FromArgb(255, 221, 221, 221);
                        this.comboBox.Enabled = false;
                    }

                    this.SetControlNeeded(ControlControls.PicLoadingImage, true);
                }
                else if (this._valueStatus == VALUESTATUS.REJECTED || this._valueStatus == VALUESTATUS.EXCEPTION)
                {
                    // Rejected and exception share a pale red field. Without any field the whole
                    // control turns pale red, and the next OK undoes that.
                    if (this.txtObjectValue != null)
                    {
                        this.txtObjectValue.BackColor = Color.FromArgb(255, 255, 234, 234);
                        this.txtObjectValue.ForeColor = Color.FromArgb(255, 0, 0, 0);
                    }
                    if (this.comboBox != null)
                    {
                        this.comboBox.BackColor = Color.FromArgb(255, 255, 234, 234);
                        this.comboBox.ForeColor = Color.FromArgb(255, 0, 0, 0);
                    }
                    if (this.txtObjectValue == null && this.comboBox == null)
                    {
                        this.BackColor = Color.FromArgb(255, 255, 234, 234);
                    }

                    this.SetControlNeeded(ControlControls.PicLoadingImage, false);
                }

                // The spinner takes the background of the field it sits on, or of the control when
                // there is no field.
                if (this.picLoadingImage != null)
                {
                    if (this.txtObjectValue != null)
                    {
                        this.picLoadingImage.BackColor = this.txtObjectValue.BackColor;
                    }
                    else if (this.comboBox != null)
                    {
                        this.picLoadingImage.BackColor = this.comboBox.BackColor;
                    }
                    else
                    {
                        this.picLoadingImage.BackColor = this.BackColor;
                    }
                }

                this.ParameterEditControl_Resize(null, null);
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Flag that the value is set using the "Set" button
        /// </summary>
        [Description("New value set event")]
        [Category("Events")]
        public event ValueSet NewValueTextSet;

        /// <summary>
        /// PickValue function
        /// </summary>
        [Description("Action for picking a value")]
        [Category("Events")]
        public PickValueCallback PickValueFunction
        {
            get
            {
                return this._pickValueFunction;
            }
            set
            {
                this._pickValueFunction = value;
                // The pick button exists only while a callback is set.
                if (this._pickValueFunction == null)
                {
                    this.SetControlNeeded(ControlControls.PickValueButton, false);
                }
                else
                {
                    this.SetControlNeeded(ControlControls.PickValueButton, true);
                }
            }
        }

        /// <summary>
        /// Raised after each load of the bound value; exceptions from handlers are caught and
        /// ignored.
        /// </summary>
        public event NewValueEvent NewValue;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ParameterEditControl()
        {
            // Double buffering reduces flicker from the name and unit text drawn in OnPaint.
            this.DoubleBuffered = true;
            this.InitializeComponent();

            this.EnabledChanged += this.ParameterEditControl_EnabledChanged;

            // Stays disabled until ParameterBinding supplies a parameter.
            base.Enabled = false;
            // No child controls exist yet, so this stores the empty text and sets status OK, which
            // sets the control's background.
            this.ValueText = "";

            this.ParameterEditControl_Resize(null, null);
            // These self-assignments run the setters; with no text box yet they only store the
            // values.
            this.TextBoxFontOverride = this.TextBoxFontOverride;

            if (this.TextBoxForeColorOverride != Color.Empty)
                this.TextBoxForeColorOverride = this.TextBoxForeColorOverride;

            // setEditType still holds its initializer, so the FREE_EDIT case is taken and the
            // starting permissions are GROUP_L2 | GROUP_L1. The field is written directly, which
            // skips the CurrentPermissions setter and its side effects.
            switch (this.setEditType)
            {
                case EDIT_TYPE.FREE_EDIT:
                    this._permission = Permissions.GROUP_L2 | Permissions.GROUP_L1;
                    break;
                case EDIT_TYPE.READONLY:
                    this._permission = Permissions.GROUP_L1;
                    break;
                case EDIT_TYPE.RESET_ABLE:
                    this._permission = Permissions.GROUP_L3;
                    break;
                default:
                    this._permission = Permissions.HIDDEN;
                    break;
            }

            // Double-clicking the control's background starts a fresh read, as double clicks on
            // the text box and the combo box also do.
            this.DoubleClick += this.ParameterEditControl_DoubleClick;
        }

        private void ParameterEditControl_DoubleClick(object sender, EventArgs e)
        {
            this.ReadParameterValueFromDevice();
        }

        private void ParameterEditControl_EnabledChanged(object sender, EventArgs e)
        {
            // Enabling or disabling resets the status to OK, which restores the normal colors and
            // hides the spinner.
            this.ValueStatus = VALUESTATUS.OK;
        }

        #region Methods

        /// <summary>
        /// TrackBar takes only integers, so the float settings are scaled by 10 to the number of
        /// decimals in the step. Example: a step of 0.5 has one decimal, so minimum 0, maximum 10
        /// and step 0.5 become 0, 100 and 5.
        /// </summary>
        private void scaleTrackbar()
        {
            if (this.trackBar != null)
            {
                decimal d = (decimal)(this._trackbarStepUnit);
                // Element 3 of decimal.GetBits holds the scale (the count of decimal digits) in
                // bits 16 to 23, and byte 2 of its little-endian bytes reads it. The float is
                // converted to decimal first, so 0.5f gives 1 and 1f gives 0.
                this._trackbarNumberOfPrecisionDigits = BitConverter.GetBytes(decimal.GetBits(d)[3])[2];

                this.trackBar.Minimum = (int)(this._trackbarMinimum * Math.Pow(10, this._trackbarNumberOfPrecisionDigits));
                this.trackBar.Maximum = (int)(this._trackbarMaximum * Math.Pow(10, this._trackbarNumberOfPrecisionDigits));

                this.trackBar.TickFrequency = (int)(this._trackbarStepUnit * Math.Pow(10, this._trackbarNumberOfPrecisionDigits));
                this.trackBar.LargeChange = (int)(this._trackbarStepUnit * Math.Pow(10, this._trackbarNumberOfPrecisionDigits));
                this.trackBar.SmallChange = (int)(this._trackbarStepUnit * Math.Pow(10, this._trackbarNumberOfPrecisionDigits));
            }
        }

        void _parameterBinding_NewStatusEvent(Parameter.Parameter sender, Parameter.Parameter.NewStatusEventArgs e)
        {
            // Acts only while a read or write is pending (PROCESSING), and only on read or write
            // timeouts; other statuses are ignored here.
            if (this.ValueStatus == VALUESTATUS.PROCESSING)
            {
                if (e.newStatus == Parameter.Parameter.ParameterStatus.WRITE_TIMEOUT ||
                    e.newStatus == Parameter.Parameter.ParameterStatus.READ_TIMEOUT)
                {
                    if (this.comboBox != null)
                    {
                        GUIHelper.InvokeIfRequired(this.comboBox, delegate ()
                        {
                            this.comboBox.Enabled = true;

                            // Restores the combo box to the index loaded before the failed write;
                            // -1 clears the selection when no value was ever loaded.
                            if (this._previousValue == null)
                            {
                                this.comboBox.SelectedIndex = -1;
                            }
                            else
                            {
                                this.comboBox.SelectedIndex = (int)this._previousValue;
                            }
                        });
                    }

                    // ValueText sets OK as a side effect, so EXCEPTION must follow it to keep the
                    // red error color with the description on show.
                    GUIHelper.InvokeIfRequired(this, delegate ()
                    {
                        this.ValueText = e.statusDescription;
                        this.ValueStatus = VALUESTATUS.EXCEPTION;
                    });
                }
            }
        }

        void _parameterBinding_NewValueEvent(Parameter.Parameter sender, Parameter.Parameter.NewValueEventArgs e)
        {
            this.LoadBoundParameterValueToControls();
        }

        private void LoadBoundParameterValueToControls()
        {
            // Pushes the bound value into every child control that exists, then raises NewValue.
            // val is read with an empty format and feeds the track bar and combo box, while the
            // text box uses the format specifier. Each part handles its own errors.
            if (this._parameterBinding == null) return;
            object val = this._parameterBinding.Get("");

            if (this.txtObjectValue != null)
            {
                try
                {
                    try
                    {
                        if (this.ToStringOverride != null)
                        {
                            // The override receives the value from Get with the format specifier,
                            // not val.
                            this.ValueText = this.ToStringOverride(this._parameterBinding.Get(this._formatSpecifier));
                        }
                        else
                        {
                            this.ValueText = this._parameterBinding.ToString(this._formatSpecifier);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception message is shown as the text, and EXCEPTION set after it
                        // overrides any OK that ValueText applied.
                        this.ValueText = ex.Message;
                        this.ValueStatus = VALUESTATUS.EXCEPTION;
                    }
                }
                catch { }
            }
            if (this.trackBar != null)
            {
                try
                {
                    // The track bar shows the value only in the track bar appearance.
                    if (this.AppearanceType == APPEARANCE_TYPE.SINGLE_LINE_WITH_TRACKBAR)
                    {
                        if (!this.trackBar.IsDisposed)
                        {
                            GUIHelper.InvokeIfRequired(this.trackBar, delegate ()
                            {
                                try
                                {
                                    // Example: a value of 3.7 with one precision digit gives
                                    // position 37. A value outside the track bar range, or one
                                    // that cannot convert, throws and turns the bar red instead.
                                    this.trackBar.Value = (int)Math.Round(Convert.ToDouble(val) * Math.Pow(10, this._trackbarNumberOfPrecisionDigits));
                                    this.trackBar.BackColor = Color.White;
                                }
                                catch
                                {
                                    this.trackBar.BackColor = Color.Red;
                                }
                            });
                        }
                    }
                }
                catch
                {
                    this.trackBar.Value = this.trackBar.Minimum;
                }
            }
            if (this.comboBox != null && (this.comboBox != null && !this.comboBox.IsDisposed) && this.AppearanceType == APPEARANCE_TYPE.COMBOBOX)
            {
                // A null value leaves the combo box as it is.
                if (val != null)
                {
                    try
                    {
                        GUIHelper.InvokeIfRequired(this.comboBox, delegate ()
                        {
                            // Skipped while the list is open, so an incoming value does not change
                            // a choice being made, and skipped while the box has no items to
                            // match.
                            if (!this.comboBox.DroppedDown && this.comboBox.Items.Count > 0)
                            {
                                Array arr = _comboboxOptionsEnum.GetEnumValues();
                                int idx;
                                // An enum value is looked up directly, and a number is first
                                // turned into the options enum. Array.IndexOf gives -1 for a value
                                // not in the enum, which clears the selection.
                                if (val.GetType().IsEnum)
                                {
                                    idx = Array.IndexOf(arr, val);
                                }
                                else
                                {
                                    Enum e = (Enum)Enum.ToObject(_comboboxOptionsEnum, val);
                                    idx = Array.IndexOf(arr, e);
                                }

                                this.comboBox.SelectedIndex = idx;
                                // Remembered so that a timeout in _parameterBinding_NewStatusEvent
                                // can restore it.
                                this._previousValue = idx;
                                this.ValueStatus = ParameterEditControl.VALUESTATUS.OK;
                            }

                            // Enables the combo box again after PROCESSING disabled it, but only
                            // under free edit.
                            if (!this.comboBox.Enabled && this._usedEditType == EDIT_TYPE.FREE_EDIT)
                            {
                                this.comboBox.Enabled = true;
                            }
                        });

                    }
                    catch
                    {
                    }
                }
            }

            // Exceptions from NewValue handlers are caught and ignored.
            if (this.NewValue != null)
            {
                try
                {
                    this.NewValue(this, this.ParameterBinding);
                }
                catch { }
            }
        }

        private void btnSetValue_Click(object sender, EventArgs e)
        {
            // The set button commits the current text.
            this.callNewValueTextSet();
        }

        private void btnPickValue_Click(object sender, EventArgs e)
        {
            if (this._pickValueFunction != null)
            {
                // Hands this control to the callback; nothing is written unless the callback does
                // so.
                this._pickValueFunction(this);
            }
        }

        /// <summary>
        /// Public entry to the same commit path as the set button and the Enter key.
        /// </summary>
        public void SetValueToDevice()
        {
            this.callNewValueTextSet();
        }

        /// <summary>
        /// Commits the entered value. Reset-able controls only set PROCESSING and raise
        /// NewValueTextSet with null, writing nothing themselves. Otherwise the value is sent when
        /// the parameter is string-typed, the text is non-empty or the appearance is button-only,
        /// and in every other case it is REJECTED.
        /// </summary>
        private void callNewValueTextSet()
        {
            if (this._usedEditType == EDIT_TYPE.RESET_ABLE)
            {
                this.ValueStatus = VALUESTATUS.PROCESSING;
                if (this.NewValueTextSet != null) this.NewValueTextSet(this, null);
            }
            else if ((this._parameterBinding != null && this._parameterBinding.ValueType == typeof(String)) ||
                    this.ValueText != string.Empty || this.AppearanceType == APPEARANCE_TYPE.SINGLE_LINE_BUTTON_ONLY)
            {
                // PROCESSING comes before the write. The status returns to OK when the new value
                // is loaded back through ValueText, and it turns red on a timeout status, a
                // rejection or an exception.
                this.ValueStatus = VALUESTATUS.PROCESSING;

                // Subscribers get the text before the range check, so they are notified even when
                // the value is then refused.
                if (this.NewValueTextSet != null) this.NewValueTextSet(this, this.ValueText);
                bool insideRanges;
                try
                {
                    // An invalid range, a number that will not parse or a non-numeric value type
                    // throws inside IsInsideRanges, and the entry is then marked REJECTED.
                    insideRanges = IsInsideRanges();
                }
                catch
                {
                    this.ValueStatus = VALUESTATUS.REJECTED;
                    return;
                }
                // An out-of-range value has already been reported in a message box by
                // IsInsideRanges.
                if (insideRanges == false) return;

                if (this._parameterBinding != null)
                {
                    try
                    {
                        if (this.FromStringOverride != null)
                        {
                            object newObject = this.FromStringOverride(this.ValueText);
                            this._parameterBinding.Write(newObject, this._disableWriteRetries, this._formatSpecifier);
                        }
                        else
                        {
                            this._parameterBinding.Parse(this.ValueText, this._disableWriteRetries,
                                                         this._formatSpecifier);
                        }

                        // A write-only parameter sends no value back, so the box is cleared and
                        // the status is set to OK here.
                        if (this.ParameterBinding.AccessType == Parameter.Parameter.Access.WRITEONLY)
                        {
                            if (this.txtObjectValue != null) this.txtObjectValue.Clear();
                            this.ValueStatus = VALUESTATUS.OK;
                        }
                    }
                    catch
                    {
                        // Any write or parse exception leaves the typed text in place, marked
                        // REJECTED, and ValueText will not overwrite it.
                        this.ValueStatus = VALUESTATUS.REJECTED;
                    }
                }
            }
            else
            {
                // Empty text for a non-string parameter is refused without any write.
                this.ValueStatus = ParameterEditControl.VALUESTATUS.REJECTED;
            }
        }

        /// <summary>
        /// Only free edit allows typing; under any other edit type every key is swallowed.
        /// </summary>
        private void txtObjectValue_KeyDown(object sender, KeyEventArgs e)
        {
            if (this._usedEditType == EDIT_TYPE.FREE_EDIT)
            {
                // The first plain key of an edit switches to EDITING. Ctrl combinations and the
                // menu keys do not, so Ctrl+A or a context menu keep the loaded value.
                if (!e.Control && e.KeyCode != Keys.Menu && e.KeyCode != Keys.Apps &&
                    this.ValueStatus != VALUESTATUS.EDITING)
                {
                    // Unless modifying is allowed, typing replaces the shown value instead of
                    // editing it.
                    if (!_allowModifyingValueText)
                    {
                        this.txtObjectValue.Clear();
                    }

                    this.ValueStatus = VALUESTATUS.EDITING;
                }

                // Enter commits, and the key press is suppressed so the box gets no newline.
                if (e.KeyCode == Keys.Return)
                {
                    this.callNewValueTextSet();
                    e.SuppressKeyPress = true;
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.Escape || (e.Control && e.KeyCode == Keys.Z))
                {
                    // Escape or Ctrl+Z discards the edit. PROCESSING is set first because
                    // ValueText ignores updates while EDITING; the reload then restores the bound
                    // value and sets OK.
                    this.ValueStatus = VALUESTATUS.PROCESSING;
                    this.LoadBoundParameterValueToControls();
                }
                else if (e.Control && e.KeyCode == Keys.A)
                {
                    this.txtObjectValue.SelectAll();
                }
            }
            else
            {
                // Suppressing the key press keeps the text unchanged in read-only and reset-able
                // modes.
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Requests a read of the bound parameter, skipping write-only parameters. While a write is
        /// pending the user gets a Yes/No warning: Yes aborts the write and goes on to read, and No
        /// returns with nothing changed.
        /// </summary>
        public void ReadParameterValueFromDevice()
        {
            if (this.ParameterBinding != null && this.ParameterBinding.AccessType != Parameter.Parameter.Access.WRITEONLY)
            {
                if (this.ParameterBinding.Status == Parameter.Parameter.ParameterStatus.WRITE_PENDING)
                {
                    if (MessageBox.Show("Kan niet lezen tijdens het schrijven." + Environment.NewLine + Environment.NewLine + "Schrijven annuleren?", "Aan het schirjven.", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        this._parameterBinding.WriteAbort();
                    }
                    else
                    {
                        return;
                    }
                }
                try
                {
                    this._parameterBinding.Read();
                    // PROCESSING is set once Read returns; the next value load turns it back to
                    // OK, and a timeout status turns it red.
                    this.ValueStatus = VALUESTATUS.PROCESSING;
                }
                catch (Exception ex)
                {
                    // A read failure is reported in a message box and leaves the status unchanged.
                    MessageBox.Show(ex.Message, "Lees fout", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void txtObjectValue_DoubleClick(object sender, EventArgs e)
        {
            // A shown error text is cleared first; because the status is EXCEPTION, the setter
            // replaces the text and sets OK.
            if (this.ValueStatus == VALUESTATUS.EXCEPTION)
            {
                this.ValueText = "";
            }
            this.ReadParameterValueFromDevice();
        }

        private void txtObjectValue_Enter(object sender, EventArgs e)
        {
            // On keyboardless tablets the on-screen keyboard is shown while a free-edit box has
            // focus, and txtObjectValue_Leave closes it.
            if (this._usedEditType == EDIT_TYPE.FREE_EDIT && WindowsTablet.isKeyboardlessTabletDevice())
            {
                WindowsTablet.showOnScreenKeyboard();
            }
        }

        private void txtObjectValue_Leave(object sender, EventArgs e)
        {
            if (this._usedEditType == EDIT_TYPE.FREE_EDIT && WindowsTablet.isKeyboardlessTabletDevice())
            {
                WindowsTablet.closeOnScreenKeyboard();
            }
        }

        /// <summary>
        /// Turns the integer position back into a value and commits it. Example: position 37 with
        /// one precision digit gives 3.7, written in "N1" format for the current culture.
        /// </summary>
        private void trackBar_MouseUp(object sender, MouseEventArgs e)
        {
            this.txtObjectValue.Text =
                (this.trackBar.Value / Math.Pow(10, this._trackbarNumberOfPrecisionDigits)).ToString("N" + this._trackbarNumberOfPrecisionDigits.ToString());
            this.callNewValueTextSet();
        }

        private void ParameterEditControl_ContextMenuStripChanged(object sender, EventArgs e)
        {
            // The context menu set on the control is copied to the text box and set button if they
            // exist; children created later do not get it.
            if (this.txtObjectValue != null) this.txtObjectValue.ContextMenuStrip = this.ContextMenuStrip;
            if (this.btnSetValue != null) this.btnSetValue.ContextMenuStrip = this.ContextMenuStrip;
        }

        /// <summary>
        /// Debounces scrolling: a 500 ms timer commits once the position is unchanged between two
        /// ticks, and while it keeps changing the latest position is remembered. Only one timer
        /// exists at a time, so the commit follows 500 to 1000 ms after the last movement.
        /// </summary>
        private void trackBar_Scroll(object sender, EventArgs e)
        {
            if (this._scrollingTimer == null)
            {
                this._scrollingTimer = new Timer()
                                       {
                                           Enabled = false,
                                           Interval = 500,
                                           Tag = (sender as TrackBar).Value
                                       };
                this._scrollingTimer.Tick += (s, ea) =>
                                             {
                                                 if (trackBar.Value == (int)this._scrollingTimer.Tag)
                                                 {
                                                     this._scrollingTimer.Stop();
                                                     this.trackBar_MouseUp(null, null);
                                                     this._scrollingTimer.Dispose();
                                                     this._scrollingTimer = null;
                                                 }
                                                 else
                                                 {
                                                     this._scrollingTimer.Tag = this.trackBar.Value;
                                                 }
                                             };
                this._scrollingTimer.Start();
            }
        }

        private void txtObjectValue_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click copies the shown text to the clipboard, and clipboard failures are
            // ignored.
            if (e.Button == MouseButtons.Right)
            {
                try
                {
                    Clipboard.SetText(ValueText);
                }
                catch { }
            }
        }

        /// <summary>
        /// Writes the chosen enum value at once, mapping the displayed pretty string back with
        /// enumFromPrettyString. The status stays PROCESSING, with the combo box disabled, until
        /// the next value load or a timeout; NewValueTextSet is raised with null after the write
        /// call.
        /// </summary>
        private void comboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                this.ValueStatus = ParameterEditControl.VALUESTATUS.PROCESSING;
                Enum sel = Parameter.Parameter.enumFromPrettyString(this._comboboxOptionsEnum, this.comboBox.Text);
                this._parameterBinding.Write(sel, this._disableWriteRetries, this._formatSpecifier);
                if (this.NewValueTextSet != null) this.NewValueTextSet(this, null);
            }
            catch
            {
                // On failure the combo box is enabled again so the user can choose once more; its
                // shown selection is not reset.
                this.ValueStatus = VALUESTATUS.EXCEPTION;
                this.comboBox.Enabled = true;
            }

        }

        /// <summary>
        /// Starts a drag that carries a ParameterMonitoringItem for the bound parameter, with its
        /// name and unit, under the data format "ParameterMonitoringItem". The children forward
        /// their MouseMove here, so a drag can start anywhere on the control.
        /// </summary>
        private void ParameterEditControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (this._allowDrag)
            {
                // With the combo list open, the mouse movement belongs to picking an item, so no
                // drag starts.
                if (this.comboBox != null && this.comboBox.DroppedDown)
                {
                    return;
                }

                if (e.Button == MouseButtons.Left)
                {
                    ParameterMonitoringControl.ParameterMonitoringItem p =
                        new ParameterMonitoringControl.ParameterMonitoringItem(this._parameterBinding,
                                                                               new ParameterMonitoringControl.
                                                                                   ParameterMonitoringItemConfig(
                                                                                   this.ValueName, this.ValueUnit));

                    DataObject d = new DataObject();
                    d.SetData("ParameterMonitoringItem", p);

                    this.DoDragDrop(d, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Sets only the control's own properties and event wiring; SetControlNeeded creates all
        /// child controls later.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ParameterEditControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimumSize = new System.Drawing.Size(52, 21);
            this.Name = "ParameterEditControl";
            this.Size = new System.Drawing.Size(169, 27);
            this.ContextMenuStripChanged += new System.EventHandler(this.ParameterEditControl_ContextMenuStripChanged);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ParameterEditControl_MouseMove);
            this.MouseHover += new System.EventHandler(this.ParameterEditControl_MouseHover);
            this.MouseLeave += new System.EventHandler(this.ParameterEditControl_MouseLeave);
            this.Resize += new System.EventHandler(this.ParameterEditControl_Resize);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// sender is the control under the mouse, either this one or a child wired to the same
        /// handlers.
        /// </summary>
        private void ParameterEditControl_MouseLeave(object sender, EventArgs eventArgs)
        {
            if (!string.IsNullOrEmpty(this._toolTipText))
            {
                this._toolTip.Hide((Control)sender);
            }
        }

        private void ParameterEditControl_MouseHover(object sender, EventArgs eventArgs)
        {
            if (!string.IsNullOrEmpty(this._toolTipText))
            {
                // The tooltip is attached to the hovered control on each hover, so children
                // created after the text was set get it too.
                this._toolTip.SetToolTip((Control)sender, this._toolTipText);
            }
        }

        /// <summary>
        /// Creates or disposes one child control on demand, and repeating a call with the same flag
        /// does nothing. Every new child is wired to the shared mouse-move handler for dragging,
        /// and the text box, track bar and combo box also to the tooltip handlers. A child is
        /// removed from Controls before it is disposed.
        /// </summary>
        private void SetControlNeeded(ControlControls controlID, bool needed)
        {
            switch (controlID)
            {
                case ControlControls.TextObjectValue:
                    if (needed)
                    {
                        if (this.txtObjectValue == null)
                        {
                            this.txtObjectValue = new ModernTextbox();

                            this.txtObjectValue.BorderStyle = BorderStyle.FixedSingle;
                            this.txtObjectValue.BorderColor = Color.FromArgb(153, 153, 153);
                            this.txtObjectValue.Location = new System.Drawing.Point(10, 0);
                            this.txtObjectValue.Margin = new System.Windows.Forms.Padding(4);
                            this.txtObjectValue.Multiline = true;
                            this.txtObjectValue.Name = "txtObjectValue";
                            this.txtObjectValue.Size = new System.Drawing.Size(114, 20);
                            this.txtObjectValue.TabIndex = 10;
                            this.txtObjectValue.TextAlign = HorizontalAlignment.Center;

                            this.txtObjectValue.DoubleClick += this.txtObjectValue_DoubleClick;
                            this.txtObjectValue.Enter += this.txtObjectValue_Enter;
                            this.txtObjectValue.KeyDown += this.txtObjectValue_KeyDown;
                            this.txtObjectValue.Leave += this.txtObjectValue_Leave;
                            this.txtObjectValue.MouseDown += this.txtObjectValue_MouseDown;
                            this.txtObjectValue.MouseMove += this.ParameterEditControl_MouseMove;
                            this.txtObjectValue.MouseHover += this.ParameterEditControl_MouseHover;
                            this.txtObjectValue.MouseLeave += this.ParameterEditControl_MouseLeave;

                            this.Controls.Add(this.txtObjectValue);

                            // Running the setters again applies the stored font and maximum length
                            // to the new box, and ValueStatus gives it the current status colors.
                            this.TextBoxFontOverride = this.TextBoxFontOverride;
                            this.TextBoxFontOverride = this.TextBoxFontOverride;
                            this.TextBoxMaxLength = this.TextBoxMaxLength;
                            this.ValueStatus = this.ValueStatus;
                        }
                    }
                    else
                    {
                        if (this.txtObjectValue != null)
                        {
                            this.Controls.Remove(this.txtObjectValue);
                            this.txtObjectValue.Dispose();
                            this.txtObjectValue = null;
                        }
                    }
                    break;
                case ControlControls.PicLoadingImage:
                    if (needed)
                    {
                        if (this.picLoadingImage == null)
                        {
                            this.picLoadingImage = new PictureBox();
                            ((System.ComponentModel.ISupportInitialize)(this.picLoadingImage)).BeginInit();

                            this.picLoadingImage.Image = Resources.loading_spinner_circle_small;
                            this.picLoadingImage.Location = new Point(132, 0);
                            this.picLoadingImage.Name = "picLoadingImage";
                            this.picLoadingImage.Size = new System.Drawing.Size(16, 16);
                            this.picLoadingImage.TabIndex = 13;
                            this.picLoadingImage.TabStop = false;
                            this.picLoadingImage.MouseMove += this.ParameterEditControl_MouseMove;

                            this.Controls.Add(this.picLoadingImage);
                            // Brought to the front so the spinner draws above the text box; the
                            // combo box goes to the back for the same reason.
                            this.Controls[this.Controls.IndexOf(this.picLoadingImage)].BringToFront();

                            if (this.comboBox != null)
                            {
                                this.comboBox.SendToBack();
                            }

                            ((System.ComponentModel.ISupportInitialize)(this.picLoadingImage)).EndInit();
                        }
                    }
                    else
                    {
                        if (this.picLoadingImage != null)
                        {
                            this.Controls.Remove(this.picLoadingImage);
                            this.picLoadingImage.Dispose();
                            this.picLoadingImage = null;
                        }
                    }
                    break;

                case ControlControls.TrackBar:
                    if (needed)
                    {
                        if (this.trackBar == null)
                        {
                            this.trackBar = new TrackBar();

                            ((System.ComponentModel.ISupportInitialize)(this.trackBar)).BeginInit();

                            this.trackBar.BackColor = Color.White;
                            this.trackBar.Location = new Point(0, 0);
                            this.trackBar.Name = "trackBar";
                            this.trackBar.Size = new System.Drawing.Size(104, 30);
                            this.trackBar.TabIndex = 14;
                            this.trackBar.Visible = true;

                            this.trackBar.Scroll += this.trackBar_Scroll;
                            this.trackBar.MouseMove += this.ParameterEditControl_MouseMove;
                            this.trackBar.MouseUp += this.trackBar_MouseUp;
                            this.trackBar.MouseHover += this.ParameterEditControl_MouseHover;

                            this.trackBar.MouseLeave += this.ParameterEditControl_MouseLeave;

                            this.trackBar.SendToBack();
                            ((System.ComponentModel.ISupportInitialize)(this.trackBar)).EndInit();

                            this.Controls.Add(this.trackBar);
                        }
                    }
                    else
                    {
                        if (this.trackBar != null)
                        {
                            this.Controls.Remove(this.trackBar);
                            this.trackBar.Dispose();
                            this.trackBar = null;
                        }
                    }
                    break;

                case ControlControls.ComboBox:
                    if (needed)
                    {
                        if (this.comboBox == null)
                        {
                            this.comboBox = new ModernCombox();
                            this.comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                            this.comboBox.FormattingEnabled = true;
                            this.comboBox.BorderColor = Color.FromArgb(153, 153, 153);
                            this.comboBox.Location = new System.Drawing.Point(10, 0);
                            this.comboBox.Name = "comboBox";
                            this.comboBox.Size = new System.Drawing.Size(114, 20);
                            this.comboBox.TabIndex = 15;

                            this.comboBox.SelectionChangeCommitted += this.comboBox_SelectionChangeCommitted;
                            this.comboBox.MouseMove += this.ParameterEditControl_MouseMove;
                            this.comboBox.MouseDoubleClick += this.ComboBox_MouseDoubleClick;
                            this.comboBox.MouseHover += this.ParameterEditControl_MouseHover;
                            this.comboBox.MouseLeave += this.ParameterEditControl_MouseLeave;

                            this.Controls.Add(this.comboBox);
                        }
                    }
                    else
                    {
                        if (this.comboBox != null)
                        {
                            this.Controls.Remove(this.comboBox);
                            this.comboBox.Dispose();
                            this.comboBox = null;
                        }
                    }
                    break;

                // The set button starts out labelled "Set", and the EditType setter relabels it
                // later.
                case ControlControls.ButtonSetValue:
                    if (needed)
                    {
                        if (this.btnSetValue == null)
                        {
                            this.btnSetValue = new Button();

                            this.btnSetValue.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
                            this.btnSetValue.Location = new System.Drawing.Point(30, 0);
                            this.btnSetValue.Margin = new System.Windows.Forms.Padding(4);
                            this.btnSetValue.Name = "btnSetValue";
                            this.btnSetValue.Size = new System.Drawing.Size(62, 22);
                            this.btnSetValue.TabIndex = 11;
                            this.btnSetValue.Text = "Set";
                            this.btnSetValue.UseVisualStyleBackColor = true;
                            this.btnSetValue.BackColor = Color.LightGray;
                            this.btnSetValue.FlatAppearance.BorderColor = Color.LightGray;
                            this.btnSetValue.FlatStyle = FlatStyle.Flat;
                            this.btnSetValue.Click += this.btnSetValue_Click;
                            this.btnSetValue.MouseMove += this.ParameterEditControl_MouseMove;

                            this.Controls.Add(this.btnSetValue);
                            this.Controls[this.Controls.IndexOf(this.btnSetValue)].BringToFront();
                        }
                    }
                    else
                    {
                        if (this.btnSetValue != null)
                        {
                            this.Controls.Remove(this.btnSetValue);
                            this.btnSetValue.Dispose();
                            this.btnSetValue = null;
                        }
                    }
                    break;

                case ControlControls.PickValueButton:
                    if (needed)
                    {
                        if (this.btnPickValue == null)
                        {
                            this.btnPickValue = new Button();

                            this.btnPickValue.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
                            // Created at the set button's spot; the Resize code then moves it to
                            // the left of the set button.
                            this.btnPickValue.Location = new System.Drawing.Point(30, 0);
                            this.btnPickValue.Margin = new System.Windows.Forms.Padding(4);
                            this.btnPickValue.Name = "btnPickValue";
                            this.btnPickValue.Size = new System.Drawing.Size(62, 22);
                            this.btnPickValue.TabIndex = 11;
                            this.btnPickValue.Text = "Pick";
                            this.btnPickValue.UseVisualStyleBackColor = true;

                            this.btnPickValue.Click += this.btnPickValue_Click;
                            this.btnPickValue.MouseMove += this.ParameterEditControl_MouseMove;

                            this.Controls.Add(this.btnPickValue);
                            this.Controls[this.Controls.IndexOf(this.btnPickValue)].BringToFront();
                        }
                    }
                    else
                    {
                        if (this.btnPickValue != null)
                        {
                            this.Controls.Remove(this.btnPickValue);
                            this.btnPickValue.Dispose();
                            this.btnPickValue = null;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Double-clicking the combo box reads the value from the device again.
        /// </summary>
        private void ComboBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.ReadParameterValueFromDevice();
        }

        /// <summary>
        /// Draws the name and unit as text at positions from ParameterEditControl_Resize, which
        /// runs again on each paint. The text is light grey while the control is disabled.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            pe.Graphics.TextRenderingHint = TextRenderingHint.SystemDefault;
            pe.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            base.OnPaint(pe);

            this.ParameterEditControl_Resize(null, null);

            Color textcolor = this.ForeColor;

            if (!Enabled)
            {
                textcolor = Color.LightGray;
            }

            if (!string.IsNullOrEmpty(this.ValueName))
            {
                pe.Graphics.DrawString(this.ValueName, this.Font, new SolidBrush(textcolor), this._valueNameX, this._valueNameY);
            }

            if (!string.IsNullOrEmpty(this.ValueUnit))
            {
                pe.Graphics.DrawString(this.ValueUnit, this.Font, new SolidBrush(textcolor), this._valueUnitX, this._valueUnitY);
            }
        }
        #region Resizing

        /// <summary>
        /// Draw positions for the name and unit text, written by the Resize code and read by
        /// OnPaint.
        /// </summary>
        private int _valueNameX;
        private int _valueNameY;

        private int _valueUnitX;
        private int _valueUnitY;

        /// <summary>
        /// Reserves the name width on the left, packs the buttons and the unit in from the right
        /// edge, and fills the gap with the text box or combo box. Property setters call it with
        /// null arguments. Example: width 169, no padding, a 40 px name, 25 px of button text and a
        /// 20 px unit give a 53 px button at 117, the unit at 96 and a text box from 40 to 96.
        /// </summary>
        private void ParameterEditControl_Resize(object sender, EventArgs e)
        {
            // Fullscreen docks the text box over the whole control and turns off the name and
            // unit.
            if (this.AppearanceType == APPEARANCE_TYPE.FULLSCREEN_TEXTBOX_SINGLE_LINE)
            {
                this.txtObjectValue.Dock = DockStyle.Fill;
                this._valueNameEnabled = false;
                this._valueUnitEnabled = false;
            }
            else
            {

                if (this.txtObjectValue != null)
                {
                    this.txtObjectValue.Dock = DockStyle.None;
                }

                int top = 0;
                int left = 0;
                int right = 0;

                SizeF labelValueNameTextSize = new SizeF(0, 0);
                SizeF labelValueUnitTextSize = new SizeF(0, 0);
                SizeF buttonTextSize = new SizeF(0, 0);

                if (this.AppearanceType == APPEARANCE_TYPE.SINGLE_LINE ||
                    this.AppearanceType == APPEARANCE_TYPE.SINGLE_LINE_BUTTON_ONLY)
                {
                    // Single-line appearances use a fixed height of 26.
                    this.Height = 26; // Something fixed
                }

                left = this.Padding.Left;
                right = this.Padding.Right;
                top = this.Padding.Top;

                if (this._valueNameEnabled)
                {
                    labelValueNameTextSize = (SizeF)TextRenderer.MeasureText(this._valueName, this.Font);

                    this._valueNameX = left;
                    this._valueNameY = top;
                }

                // A positive override replaces the measured name width, whether it is larger or
                // smaller.
                if (this._labelWidthOffsetOverride > 0)
                {
                    labelValueNameTextSize.Width = this._labelWidthOffsetOverride;
                }

                // These appearances put the name on its own line, so the children start below it.
                if (this.AppearanceType == APPEARANCE_TYPE.SINGLE_LINE_WITH_TRACKBAR ||
                    this.AppearanceType == APPEARANCE_TYPE.MULTILINE_HEADER_ON_TOP ||
                    this.AppearanceType == APPEARANCE_TYPE.DUAL_LINE)
                {
                    top += (int)labelValueNameTextSize.Height;
                    right = this.Padding.Right;
                }

                left += (int)labelValueNameTextSize.Width;

                if (this.comboBox != null)
                {
                    // The combo box sets the control height to its own height plus padding, and
                    // the name is centered vertically against it.
                    this.Height = this.comboBox.Height + 1 + this.Padding.Top + this.Padding.Bottom;
                    this.comboBox.Top = top;
                    this.comboBox.Left = left;
                    this.comboBox.Width = (this.Width + this._componentWidthOffsetOverride) - left;
                    this._valueNameY += (this.Height - (int)labelValueNameTextSize.Height) / 2;
                }

                if (this.trackBar != null)
                {
                    this.trackBar.Top = top;
                    this.trackBar.Left = 0;
                    this.trackBar.Width = this.Width + this._componentWidthOffsetOverride;
                    this.trackBar.SendToBack();
                    // top moves to 25 px above the track bar's bottom, and the control grows when
                    // that passes its height. Example: height 40 and top 50 give 40 + 10 + 20 =
                    // 70.
                    top += (int)(this.trackBar.Bottom - 25);

                    if (top > this.Height)
                    {
                        this.Height += (top % this.Height) + 20;
                    }
                }

                if (this.txtObjectValue != null)
                {
                    if (this.AppearanceType == APPEARANCE_TYPE.MULTILINE_HEADER_ON_TOP ||
                        this.AppearanceType == APPEARANCE_TYPE.MULTILINE)
                    {
                        this.txtObjectValue.Multiline = true;
                        this.txtObjectValue.TextAlign = HorizontalAlignment.Left;
                        this.txtObjectValue.ScrollBars = ScrollBars.Vertical;
                    }
                    else
                    {
                        this.txtObjectValue.Multiline = false;
                        this.txtObjectValue.TextAlign = HorizontalAlignment.Center;
                        this.txtObjectValue.ScrollBars = ScrollBars.None;
                    }
                }

                if (this.btnSetValue != null)
                {
                    buttonTextSize = (SizeF)TextRenderer.MeasureText(this.btnSetValue.Text,this.btnSetValue.Font);
                    // Button width is the measured text plus 28 px. right accumulates, so each
                    // later button sits to the left of the one before; for example, 38 px of text
                    // gives a 66 px button.
                    this.btnSetValue.Width = (int)Math.Ceiling(buttonTextSize.Width) + 28;
                    right += this.btnSetValue.Width;

                    // The +1 and top - 1 shift the button one pixel right and up from the computed
                    // slot.
                    this.btnSetValue.Left = this.Width - right + 1;
                    this.btnSetValue.Top = top - 1;
                    this.btnSetValue.Height = this.Height - top;
                }

                if (this.btnPickValue != null)
                {
                    buttonTextSize = (SizeF)TextRenderer.MeasureText(this.btnPickValue.Text, this.btnPickValue.Font);
                    this.btnPickValue.Width = (int)Math.Ceiling(buttonTextSize.Width) + 28;
                    right += this.btnPickValue.Width;

                    // The pick button takes the next slot to the left of the set button.
                    this.btnPickValue.Left = this.Width - right + 1;
                    this.btnPickValue.Top = top - 1;
                    this.btnPickValue.Height = this.Height - top;
                }

                // A positive offset shrinks the space reserved on the right, which widens the
                // field.
                right -= this._componentWidthOffsetOverride;

                // The unit is drawn just left of the buttons; without a unit, only the right
                // padding is reserved.
                if (this._valueUnitEnabled)
                {
                    labelValueUnitTextSize = (SizeF)TextRenderer.MeasureText(this._valueUnit, this.Font);
                    right += (int)Math.Ceiling(labelValueUnitTextSize.Width);

                    this._valueUnitX = this.Width - right;
                    this._valueUnitY = top;
                }
                else
                {
                    right += this.Padding.Right;
                }

                if (this.txtObjectValue != null)
                {
                    this.txtObjectValue.Top = top;
                    this.txtObjectValue.Height = (this.Height - top);

                    // In dual-line and header-on-top layouts the field starts at the left edge
                    // under the name, not after it.
                    if (this.AppearanceType == APPEARANCE_TYPE.MULTILINE_HEADER_ON_TOP ||
                        this.AppearanceType == APPEARANCE_TYPE.DUAL_LINE)
                    {
                        left = 0;
                    }

                    this.txtObjectValue.Left = left;
                    this.txtObjectValue.Width = this.Width - right - left;
                }
                // Single-line layouts center the name and unit vertically on the text box.
                if (this.AppearanceType == APPEARANCE_TYPE.SINGLE_LINE ||
                    this.AppearanceType == APPEARANCE_TYPE.SINGLE_LINE_BUTTON_ONLY)
                {
                    if (this.txtObjectValue != null)
                    {
                        int valueBoxMiddle = this.txtObjectValue.Top + (this.txtObjectValue.Height / 2);

                        if (this._valueNameEnabled)
                        {
                            this._valueNameY = valueBoxMiddle - ((int)labelValueNameTextSize.Height / 2);
                        }

                        if (this._valueUnitEnabled)
                        {
                            this._valueUnitY = valueBoxMiddle - ((int)labelValueUnitTextSize.Height / 2);
                        }
                    }
                }
            }

            // The spinner goes inside the text box's left edge, or else just left of the combo
            // box's dropdown button, or else just left of the set button.
            if (this.picLoadingImage != null)
            {
                if (this.txtObjectValue != null)
                {
                    this.picLoadingImage.Top = this.txtObjectValue.Top +
                                               (this.txtObjectValue.Height - this.picLoadingImage.Height) / 2;
                    this.picLoadingImage.Left = this.txtObjectValue.Left + 2;
                }
                else if (this.comboBox != null)
                {
                    this.picLoadingImage.Top = this.comboBox.Top +
                                               (this.comboBox.Height - this.picLoadingImage.Height) / 2;
                    this.picLoadingImage.Left = this.comboBox.Left + this.comboBox.Width -
                                                (this.comboBox.DrowpdownButtonWidth + this.picLoadingImage.Width + 2);
                }
                else if (this.btnSetValue != null)
                {
                    this.picLoadingImage.Top = this.btnSetValue.Top +
                                                (this.btnSetValue.Height - this.picLoadingImage.Height) / 2;
                    this.picLoadingImage.Left = this.btnSetValue.Left - (this.picLoadingImage.Width + 2);
                }
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// Hides Control.Visible for calls made through this type. The getter returns the requested
        /// visibility, and the control is shown only when both the request and the permissions
        /// allow it.
        /// </summary>
        public new bool Visible
        {
            get { return this.setVisibility; }
            set
            {
                this.setVisibility = value;
                if (this.setVisibility == true && this.permissionsAllowedVisible == true)
                {
                    base.Visible = true;
                }
                else
                {
                    base.Visible = false;
                }
            }
        }

        #region PermissionsbasedCOntrolManagement
        /// <summary>
        /// Limits derived from CurrentPermissions; the EditType setter combines
        /// permissionsAllowedEditType with the requested edit type.
        /// </summary>
        private bool permissionsAllowedVisible = true;
        private EDIT_TYPE permissionsAllowedEditType = EDIT_TYPE.FREE_EDIT;

        /// <summary>
        /// Permissions dependant on the logged in user (via SetLoggedInUser())
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Permissions CurrentPermissions
        {
            get { return this._permission; }

            // Maps the flags to limits, checking the highest group first: GROUP_L2 allows free
            // edit, GROUP_L3 reset only, GROUP_L1 read only, and HIDDEN hides the control. A value
            // matching none keeps the earlier limits, and assigning the current value again does
            // nothing.
            set
            {
                if (value != this._permission)
                {
                    this._permission = value;
                    // The event is raised before the limits below are updated.
                    this.RaisePermissionChangedEvent(this, new EventArgs());

                    if (this._permission.HasFlag(Permissions.GROUP_L2))
                    {
                        this.permissionsAllowedVisible = true;
                        this.permissionsAllowedEditType = EDIT_TYPE.FREE_EDIT;
                    }
                    else if (this._permission.HasFlag(Permissions.GROUP_L3))
                    {
                        this.permissionsAllowedVisible = true;
                        this.permissionsAllowedEditType = EDIT_TYPE.RESET_ABLE;
                    }
                    else if (this._permission.HasFlag(Permissions.GROUP_L1))
                    {
                        this.permissionsAllowedVisible = true;
                        this.permissionsAllowedEditType = EDIT_TYPE.READONLY;
                    }
                    else if (this._permission.Equals(Permissions.HIDDEN))
                    {
                        this.permissionsAllowedVisible = false;
                        // HIDDEN adds no edit restriction of its own, because the limit equals the
                        // requested edit type.
                        this.permissionsAllowedEditType = this.EditType;
                    }

                    // These self-assignments run the Visible and EditType setters again, so the
                    // new limits take effect at once.
                    this.Visible = this.Visible;
                    this.EditType = this.EditType;
                }
            }
        }

        #endregion PermissionsbasedControlManagement

        #region Limits
        /// <summary>
        /// Checks if internal control values are within ranges.
        /// </summary>
        private bool IsInsideRanges()
        {
            // Passes when there is no range object or no binding. It returns false only after a
            // message box for an out-of-range number; other failures throw, and
            // callNewValueTextSet turns them into REJECTED.
            if (this.CurrentValueRange == null || this.ParameterBinding == null) return true;

            Type valueType = this.ParameterBinding.ValueType;

            if (this.CurrentValueRange.IsSet())
            {
                if (!this.CurrentValueRange.IsValid())
                {
                    throw new Exception("Invalid ranges.");
                }

                if (IsNumericType(valueType))
                {
                    double enteredValue;
                    if (TypeCode.String != Type.GetTypeCode(valueType))
                    {
                        // Every '.' and ',' becomes the current culture's decimal separator, so
                        // "1.5" and "1,5" both parse as one and a half. The normalized text is
                        // written back through ValueText before parsing.
                        this.ValueText = this.ValueText.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        this.ValueText = this.ValueText.Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                    }
                    if (!double.TryParse(this.ValueText, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture, out enteredValue))
                    {
                        throw new Exception("Unable to parse value: " + this.ValueText);
                    }

                    // InRange decides the bounds, and the message box shows the range's Minimum
                    // and Maximum.
                    if (!this.CurrentValueRange.InRange(enteredValue))
                    {
                        MessageBox.Show(
                            $"Waarde niet in bereik, toegestane bereik: {this.CurrentValueRange.Minimum} - " +
                            $"{this.CurrentValueRange.Maximum}.", "Handeling niet toegestaan", MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        return false;
                    }
                }
                else
                {
                    throw new Exception("Cannot check non-numeric values against ranges");
                }
            }

            return true;
        }

        /// <summary>
        /// Given a type it checks if that type is either a built-in numeric type or a defined numeric Selravo Datatype.
        /// </summary>
        private bool IsNumericType(Type t)
        {
            // Built-in integer and floating types are found by TypeCode, plus three fixed-point
            // types; char, bool and string do not count as numeric.
            bool isNumeric = false;

            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Byte:
                case TypeCode.Decimal:
                case TypeCode.Double:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.SByte:
                case TypeCode.Single:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64: isNumeric = true;
                    break;
            }

            // check user defined types
            if (t == typeof(Selravo.DataTypes.FixedPoint24) || t == typeof(Selravo.DataTypes.FixedPoint15) || t == typeof(Selravo.DataTypes.FixedPoint))
            {
                isNumeric = true;
            }

            return isNumeric;
        }
        #endregion Limits
        /// <summary>
        /// Removes the data bindings and empties the text; the bound parameter and its handlers
        /// stay attached.
        /// </summary>
        public void Clear()
        {
            this.DataBindings.Clear();
            this.ValueText = "";
        }
        /// <summary>
        /// Colors the text of subscribed controls by value. After each load the value is converted
        /// to double, and the first range containing it, bounds included, sets
        /// TextBoxForeColorOverride; ranges are tried in the order added, so where they overlap the
        /// earliest wins.
        /// </summary>
        public class ValueColorByRange
        {
            public class ColorRange
            {
                /// <summary>
                /// Both bounds are inclusive, as editControl_NewValue compares with &gt;= and
                /// &lt;=.
                /// </summary>
                internal double _minimum;
                internal double _maximum;

                internal Color _colorToSet;
                public ColorRange(double minimum, double maximum, Color colorToSet)
                {
                    this._minimum = minimum;
                    this._maximum = maximum;
                    this._colorToSet = colorToSet;
                }
            }

            private BindingList<ColorRange> _colorRanges;
            public ValueColorByRange()
            {
                this._colorRanges = new BindingList<ColorRange>();
            }

            
            public void AddColorRange(ColorRange colorRange)
            {
                this._colorRanges.Add(colorRange);
            }

            public void ClearColorRanges()
            {
                this._colorRanges.Clear();
            }

            /// <summary>
            /// Subscribes to the control's NewValue event, so coloring follows every later load.
            /// </summary>
            public void AddParameterEditControlToColor(ParameterEditControl editControl)
            {
                editControl.NewValue += this.editControl_NewValue;
            }

            private void editControl_NewValue(ParameterEditControl editControl, Parameter.Parameter parameter)
            {
                // Uses the control's format specifier. A value that cannot convert to double
                // throws, and the try around the NewValue call in
                // LoadBoundParameterValueToControls catches it.
                double value = Convert.ToDouble(parameter.Get(editControl.ParameterFormatSpecifier));
                foreach (ColorRange colorRange in this._colorRanges)
                {
                    if (value >= colorRange._minimum && value <= colorRange._maximum)
                    {
                        editControl.TextBoxForeColorOverride = colorRange._colorToSet;
                        return;
                    }
                }

                // No matching range clears the override, but the setter does not push Color.Empty,
                // so the old color stays until the status is next set to OK.
                editControl.TextBoxForeColorOverride = Color.Empty;
            }
        }


    }
}
