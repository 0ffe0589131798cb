/*
 * Lists every wrapper in the ParameterOverview's globalParameterList in a bound grid, and lets the
 * user read, write or force the value of the selected parameter, run a private forced refresher,
 * start or pause the monitored devices' own refreshers, and import or export values as XML. The
 * constructor binds the grid, then shows or hides groups, menu items and columns from the Settings
 * flags, with displayDeveloperControls turning nearly all of them on. Selecting a row stores
 * selectedParameterWrapper, moves the NewValueEvent and NewStatusEvent subscriptions to its
 * Parameter and rebuilds the enum composer submenu. From then on the event handlers and a
 * one-second timer keep the value, status and age labels current. The per-row RefreshEnabled and
 * XMLExport flags decide which parameters the forced refresher cycles and which are exported.
 * Closing the form unsubscribes, detaches the refresher controls, and disposes the forced
 * refresher and the ParameterOverview.
 */
using MelroVel.Component;
using MelroVel.Helper;
using RalvoLix.Controls;
using RalvoLix.Helper;
using RalvoLix.Forms;
using Selravo.ParameterInterface.Device;
using Selravo.ParameterInterface.Device.Function.XML;
using Selravo.ParameterInterface.GUI.Controls;
using Selravo.ParameterInterface.GUI.Properties;
using Selravo.ParameterInterface.ParameterOperation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace Selravo.ParameterInterface.GUI.Forms.ParameterOverview
{
    /// <summary>
    /// Window over one ParameterOverview. It creates and disposes its own forced ParameterRefresher
    /// and its child forms. It also disposes the ParameterOverview it was given when it closes, so
    /// that object must not be reused after this form.
    /// </summary>
    public class frmParameterOverview : Form
    {
        /// <summary>
        /// A null displaySettings falls back to a default Settings object, so _settings is never
        /// null after construction. Every setup step below sits in its own try with an empty catch.
        /// An exception in one step is therefore swallowed, and the later steps still run.
        /// </summary>
        public frmParameterOverview(Selravo.ParameterInterface.GUI.Forms.ParameterOverview.ParameterOverview parameterOverview, Selravo.ParameterInterface.GUI.Forms.ParameterOverview.ParameterOverview.Settings displaySettings = null)
        {
            if (displaySettings != null)
            {
                this._settings = displaySettings;
            }
            else
            {
                this._settings = new Selravo.ParameterInterface.GUI.Forms.ParameterOverview.ParameterOverview.Settings();
            }
            this._parameterOverview = parameterOverview;
            // Must run before anything that touches a control. The designer fields such as
            // objectOverviewDataGrid, grpParameter and the menu items are null until this call
            // creates them.
            this.InitializeComponent();
            this._childFormManager = new RalvoLix.Forms.ChildFormManager(this);
            try
            {
                // Shrinks the form when it would be as wide or as tall as the screen it is on. For
                // example, on a 1024x768 screen the designer client width of 1234 gives a Width of
                // at least 1234, which is at least 1024, so Width becomes 1024 - 50 = 974. Height
                // is clamped the same way against 768.
                Rectangle bounds = Screen.FromControl(this).Bounds;
                if (Width >= bounds.Width)
                {
                    Width = bounds.Width - 50;
                }
                if (Height >= bounds.Height)
                {
                    Height = bounds.Height - 50;
                }
            }
            catch
            {
            }
            // The designer title is always replaced by the title from the settings.
            this.Text = this._settings.windowTitle;
            try
            {
                // The list receives the SynchronizationContext of the thread that constructs the
                // form before the grid binds to it. FormClosing sets it back to null before the
                // list is disposed.
                this._parameterOverview.globalParameterList.SynchronizationContext = SynchronizationContext.Current;
                // The grid columns come from this binding. Every column lookup by name further
                // down depends on it, and a missing column name makes Columns[...] return null.
                // The resulting exception ends that try block early, and the catch swallows it.
                this.objectOverviewDataGrid.BindToPropertyDescriptedList(this._parameterOverview.globalParameterList, true);
            }
            catch
            {
            }
            try
            {
                // The three Window menu entries share one rule: they show when window view
                // controls or developer controls are enabled.
                this.tmiLabelWindow.Visible = (this._settings.displayWindowViewControls || this._settings.displayDeveloperControls);
                this.tmiFitColumns.Visible = (this._settings.displayWindowViewControls || this._settings.displayDeveloperControls);
                this.tmiNewChartingWindow.Visible = (this._settings.displayWindowViewControls || this._settings.displayDeveloperControls);
            }
            catch
            {
            }
            try
            {
                // The direct read/write group and the spacer label above it appear or disappear
                // together, so the panel layout keeps its gaps consistent.
                this.grpParameter.Visible = (this._settings.displayDirectParameterControls || this._settings.displayDeveloperControls);
                this.lblSpacerParameter.Visible = (this._settings.displayDirectParameterControls || this._settings.displayDeveloperControls);
            }
            catch
            {
            }
            try
            {
                // The refresh group, its spacer and the Forced refresher menu entry follow
                // displayRefresherControls, or developer mode.
                this.grpParameterRefresh.Visible = (this._settings.displayRefresherControls || this._settings.displayDeveloperControls);
                this.lblSpacerParameterRefresh.Visible = (this._settings.displayRefresherControls || this._settings.displayDeveloperControls);
                this.tmiForceRefresh.Visible = (this._settings.displayRefresherControls || this._settings.displayDeveloperControls);
            }
            catch
            {
            }
            try
            {
                // The forced refresher is created for this form alone. Its cycle-complete event
                // feeds the statistics label, and brControl is given it so the user can start and
                // stop it. ReloadForcedRefresherParametersList then loads the parameters whose
                // RefreshEnabled flag is set, so the refresher starts with the current selection.
                this._forcedParameterRefresher = new Selravo.ParameterInterface.ParameterOperation.ParameterRefresher(null, null);
                this._forcedParameterRefresher.RefreshCycleCompleteEvent += new Selravo.ParameterInterface.ParameterOperation.ParameterRefresher.RefreshCycleComplete(this._forcedParameterRefresher_RefreshCycleCompleteEvent);
                this.brControl.ParameterRefresher = this._forcedParameterRefresher;
                this.ReloadForcedRefresherParametersList();
            }
            catch
            {
            }
            try
            {
                // Background refresher controls need both refresher flags, or developer mode. One
                // ParameterRefresherControl is added per monitored device that has a non-null
                // ParameterRefresher. A device without one gets no control, and with no such
                // device the group holds only the Start all and Pause all panel.
                if ((this._settings.displayRefresherControls && this._settings.displayRefresherBackgroundRefresherControls) || this._settings.displayDeveloperControls)
                {
                    this.grpBackgroundRefreshers.Visible = true;
                    this.lblSpacerAutomaticRefreshers.Visible = true;
                    foreach (Selravo.ParameterInterface.Device.ParameterInterfaceDevice monitoredDevice in parameterOverview._monitoredDevices)
                    {
                        if (monitoredDevice.ParameterRefresher != null)
                        {
                            Selravo.ParameterInterface.GUI.Controls.ParameterRefresherControl parameterRefresherControl = new Selravo.ParameterInterface.GUI.Controls.ParameterRefresherControl();
                            parameterRefresherControl.ParameterRefresher = monitoredDevice.ParameterRefresher;
                            parameterRefresherControl.Text = monitoredDevice.DeviceName;
                            // The tooltip names the device, so each added control is labeled with
                            // the refresher it drives.
                            parameterRefresherControl.ToolTip = "This controls the parameter refresher from the " + monitoredDevice.DeviceName + " from the application." + Environment.NewLine + "Note that this WILL interfere with application behaviour and is intended for testing purposes only." + Environment.NewLine + Environment.NewLine + "Tip: Pause all background refreshers from the application to temporarly stop communication with the device while running the application.";
                            this.grpBackgroundRefreshers.Controls.Add(parameterRefresherControl);
                            parameterRefresherControl.Dock = DockStyle.Top;
                        }
                    }
                }
                else
                {
                    this.grpBackgroundRefreshers.Visible = false;
                    this.lblSpacerAutomaticRefreshers.Visible = false;
                }
            }
            catch
            {
            }
            try
            {
                // The XML group and the XML Export menu follow the same rule: XML controls or
                // developer mode.
                this.grpXML.Visible = (this._settings.displayXMLControls || this._settings.displayDeveloperControls);
                this.tmiXMLExport.Visible = (this._settings.displayXMLControls || this._settings.displayDeveloperControls);
            }
            catch
            {
            }
            try
            {
                // The Developer submenu depends on the developer flag alone.
                this.tmiDeveloper.Visible = this._settings.displayDeveloperControls;
            }
            catch
            {
            }
            try
            {
                // Column visibility by bound property name. Identifier name and value show when
                // any of the refresher, XML or developer flags is set. RefreshEnabled and Status
                // need refresher or developer, XMLExport needs XML or developer, and every
                // diagnostic column from ParameterIdentifier to StatusEventSubsc needs developer
                // mode.
                this.objectOverviewDataGrid.Columns["RefreshEnabled"].Visible = (this._settings.displayRefresherControls || this._settings.displayDeveloperControls);
                this.objectOverviewDataGrid.Columns["XMLExport"].Visible = (this._settings.displayXMLControls || this._settings.displayDeveloperControls);
                this.objectOverviewDataGrid.Columns["ParameterIdentifier"].Visible = this._settings.displayDeveloperControls;
                this.objectOverviewDataGrid.Columns["ParameterIdentifierName"].Visible = (this._settings.displayRefresherControls || this._settings.displayXMLControls || this._settings.displayDeveloperControls);
                this.objectOverviewDataGrid.Columns["Value"].Visible = (this._settings.displayRefresherControls || this._settings.displayXMLControls || this._settings.displayDeveloperControls);
                this.objectOverviewDataGrid.Columns["Status"].Visible = (this._settings.displayRefresherControls || this._settings.displayDeveloperControls);
                this.objectOverviewDataGrid.Columns["DataType"].Visible = this._settings.displayDeveloperControls;
                this.objectOverviewDataGrid.Columns["AccessType"].Visible = this._settings.displayDeveloperControls;
                this.objectOverviewDataGrid.Columns["Scaling"].Visible = this._settings.displayDeveloperControls;
                this.objectOverviewDataGrid.Columns["LastReceivedValueBytes"].Visible = this._settings.displayDeveloperControls;
                this.objectOverviewDataGrid.Columns["LastResponseTime"].Visible = this._settings.displayDeveloperControls;
                this.objectOverviewDataGrid.Columns["RequestDuration"].Visible = this._settings.displayDeveloperControls;
                this.objectOverviewDataGrid.Columns["Percentage"].Visible = this._settings.displayDeveloperControls;
                this.objectOverviewDataGrid.Columns["SentRequestsCount"].Visible = this._settings.displayDeveloperControls;
                this.objectOverviewDataGrid.Columns["ReceivedResponsesCount"].Visible = this._settings.displayDeveloperControls;
                this.objectOverviewDataGrid.Columns["AverageReceivalInterval"].Visible = this._settings.displayDeveloperControls;
                this.objectOverviewDataGrid.Columns["LastRequestTime"].Visible = this._settings.displayDeveloperControls;
                this.objectOverviewDataGrid.Columns["LastWriteTime"].Visible = this._settings.displayDeveloperControls;
                this.objectOverviewDataGrid.Columns["LastSentValueBytes"].Visible = this._settings.displayDeveloperControls;
                this.objectOverviewDataGrid.Columns["ReadTimeout"].Visible = this._settings.displayDeveloperControls;
                this.objectOverviewDataGrid.Columns["WriteTimeout"].Visible = this._settings.displayDeveloperControls;
                this.objectOverviewDataGrid.Columns["WriteRetries"].Visible = this._settings.displayDeveloperControls;
                this.objectOverviewDataGrid.Columns["TransactionID"].Visible = this._settings.displayDeveloperControls;
                this.objectOverviewDataGrid.Columns["DestID"].Visible = this._settings.displayDeveloperControls;
                this.objectOverviewDataGrid.Columns["SourceID"].Visible = this._settings.displayDeveloperControls;
                this.objectOverviewDataGrid.Columns["ValueEventSubscr"].Visible = this._settings.displayDeveloperControls;
                this.objectOverviewDataGrid.Columns["StatusEventSubsc"].Visible = this._settings.displayDeveloperControls;
                // The skip-null check box is overwritten here, so its designer default of checked
                // holds only in developer mode. In every other mode it is hidden and unchecked,
                // and an export then includes null values.
                this.chkXMLExportSkipNullValues.Visible = this._settings.displayDeveloperControls;
                this.chkXMLExportSkipNullValues.Checked = this._settings.displayDeveloperControls;
            }
            catch
            {
            }
            try
            {
                // Turning AutoSizeMode off on every column fixes the widths. After this they
                // change only through the fit call below or the Fit columns menu entry, and not
                // each time values update. The three font overrides match on DataPropertyName, so
                // they follow the bound property rather than the column order.
                if (this.objectOverviewDataGrid.Columns.Count > 0)
                {
                    foreach (DataGridViewColumn dataGridViewColumn in this.objectOverviewDataGrid.Columns)
                    {
                        dataGridViewColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                        dataGridViewColumn.HeaderCell.Style.Font = new Font("Segoe UI SemiLight", 9f, FontStyle.Regular);
                        if (string.Equals(dataGridViewColumn.DataPropertyName, "ParameterIdentifier"))
                        {
                            dataGridViewColumn.DefaultCellStyle.Font = new Font("Segoe UI Light", 8f, FontStyle.Regular);
                        }
                        if (string.Equals(dataGridViewColumn.DataPropertyName, "ParameterIdentifierName"))
                        {
                            dataGridViewColumn.DefaultCellStyle.Font = new Font("Segoe UI", 9f, FontStyle.Regular);
                        }
                        if (string.Equals(dataGridViewColumn.DataPropertyName, "Value"))
                        {
                            dataGridViewColumn.DefaultCellStyle.Font = new Font("Segoe UI Semibold", 9f, FontStyle.Regular);
                        }
                    }
                }
                this.objectOverviewDataGrid.AutoSizeColumnsToContent();
            }
            catch
            {
            }
            try
            {
                // Hooks DropDown_Closing to the enum composer submenu, which keeps it open after
                // an item is clicked so several flags can be ticked in one go.
                this.enumValueToolStripMenuItem.DropDown.Closing += new ToolStripDropDownClosingEventHandler(this.DropDown_Closing);
                // The three submenus get the same white, system-rendered look that the designer
                // gives the context menus themselves.
                this.tmiForceRefresh.DropDown.BackColor = Color.White;
                this.tmiForceRefresh.DropDown.RenderMode = ToolStripRenderMode.System;
                this.tmiXMLExport.DropDown.BackColor = Color.White;
                this.tmiXMLExport.DropDown.RenderMode = ToolStripRenderMode.System;
                this.tmiDeveloper.DropDown.BackColor = Color.White;
                this.tmiDeveloper.DropDown.RenderMode = ToolStripRenderMode.System;
            }
            catch
            {
            }
            try
            {
                // The starting XML selection is every READWRITE parameter. The handler is called
                // directly with null arguments, since it does not use them.
                this.tmiXMLSelectAllWriteable_Click(null, null);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Tear-down order: child forms close first, then the selected parameter loses this form's
        /// handlers, so later value or status events no longer reach disposed controls. Each
        /// unsubscribe has its own try, so a failure in the first does not skip the second.
        /// </summary>
        private void frmParameterOverview_FormClosing(object sender, FormClosingEventArgs e)
        {
            this._childFormManager.CloseAllChildForms(null);
            if (this.selectedParameterWrapper != null)
            {
                try
                {
                    this.selectedParameterWrapper.Parameter.NewValueEvent -= new Selravo.ParameterInterface.Parameter.NewValue(this._parameter_NewValueEvent);
                }
                catch
                {
                }
                try
                {
                    this.selectedParameterWrapper.Parameter.NewStatusEvent -= new Selravo.ParameterInterface.Parameter.NewStatus(this._parameter_NewStatusEvent);
                }
                catch
                {
                }
            }
            try
            {
                // Only the runtime-added ParameterRefresherControls are detached, by exact type.
                // Setting their ParameterRefresher to null drops the link to the device
                // refreshers, which are neither stopped nor disposed here.
                foreach (Control control in this.grpBackgroundRefreshers.Controls)
                {
                    if (control.GetType() == typeof(Selravo.ParameterInterface.GUI.Controls.ParameterRefresherControl))
                    {
                        ((Selravo.ParameterInterface.GUI.Controls.ParameterRefresherControl)control).ParameterRefresher = null;
                    }
                }
            }
            catch
            {
            }
            // The completion handler is removed before Dispose, so a cycle ending during tear-down
            // does not call back into this form's statistics label.
            this._forcedParameterRefresher.RefreshCycleCompleteEvent -= new Selravo.ParameterInterface.ParameterOperation.ParameterRefresher.RefreshCycleComplete(this._forcedParameterRefresher_RefreshCycleCompleteEvent);
            this._forcedParameterRefresher.Dispose();
            // Columns and DataSource are cleared, and the list's SynchronizationContext is reset,
            // before _parameterOverview is disposed. The grid is then no longer bound to the list
            // when the list goes away.
            GUIHelper.InvokeIfRequired(this, new MethodInvoker(delegate
            {
                this.objectOverviewDataGrid.Columns.Clear();
                this.objectOverviewDataGrid.DataSource = null;
                this._parameterOverview.globalParameterList.SynchronizationContext = null;
            }));
            this._parameterOverview.Dispose();
            GC.Collect();
        }

        /// <summary>
        /// Runs every 1000 ms from the designer timer and is also called directly after a selection
        /// change. It only updates the age label. A LastReceivedValueTimestamp of DateTime.MinValue
        /// means no value has arrived yet and shows "Never". Any other timestamp shows the time
        /// since then, formatted by TimeHelper, followed by " ago".
        /// </summary>
        private void tmrGUIUpdate_Tick(object sender, EventArgs e)
        {
            if (this.selectedParameterWrapper != null)
            {
                try
                {
                    GUIHelper.InvokeIfRequired(this.lblValueAge, new MethodInvoker(delegate
                    {
                        try
                        {
                            if (this.selectedParameterWrapper.Parameter.LastReceivedValueTimestamp != DateTime.MinValue)
                            {
                                this.lblValueAge.Text = "Last value: " + TimeHelper.TimespanToDurationString(DateTime.Now - this.selectedParameterWrapper.Parameter.LastReceivedValueTimestamp, false) + " ago";
                            }
                            else
                            {
                                this.lblValueAge.Text = "Last value: Never";
                            }
                        }
                        catch
                        {
                        }
                    }));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Keeps at most one parameter subscribed: the old wrapper's handlers are removed before a
        /// new wrapper is chosen. With no selected row the previous wrapper stays in place and is
        /// subscribed again below, so the panel keeps showing it.
        /// </summary>
        private void objectOverviewDataGrid_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.selectedParameterWrapper != null)
                {
                    try
                    {
                        this.selectedParameterWrapper.Parameter.NewValueEvent -= new Selravo.ParameterInterface.Parameter.NewValue(this._parameter_NewValueEvent);
                    }
                    catch
                    {
                    }
                    try
                    {
                        this.selectedParameterWrapper.Parameter.NewStatusEvent -= new Selravo.ParameterInterface.Parameter.NewStatus(this._parameter_NewStatusEvent);
                    }
                    catch
                    {
                    }
                }
                try
                {
                    // The grid row index is used as an index into globalParameterList. This relies
                    // on the grid rows being in list order, which the direct binding provides.
                    // MultiSelect is off, so SelectedRows[0] is the only selected row.
                    if (this.objectOverviewDataGrid != null && this.objectOverviewDataGrid.Rows.Count > 0 && this.objectOverviewDataGrid.SelectedRows.Count > 0)
                    {
                        this.selectedParameterWrapper = this._parameterOverview.globalParameterList[this.objectOverviewDataGrid.SelectedRows[0].Index];
                    }
                }
                catch
                {
                    // A failed lookup, such as an index outside the list, leaves no selection, and
                    // the panel falls back to the disabled "Click on parameter" state below.
                    this.selectedParameterWrapper = null;
                }
                // The write box is emptied on every selection change, so text typed for one
                // parameter is never written to another.
                this.txtParameterWriteValue.Clear();
                if (this.selectedParameterWrapper == null)
                {
                    this.lblSelectedParameter.Text = "< Click on parameter to select >";
                    this.lblValueStatus.Text = "Status:  <Unknown>";
                    this.lblValueAge.Text = "Last value: <Unknown>";
                    this.grpParameter.Enabled = false;
                    this.txtParameterReadValue.Clear();
                }
                else
                {
                    this.selectedParameterWrapper.Parameter.NewValueEvent += new Selravo.ParameterInterface.Parameter.NewValue(this._parameter_NewValueEvent);
                    this.selectedParameterWrapper.Parameter.NewStatusEvent += new Selravo.ParameterInterface.Parameter.NewStatus(this._parameter_NewStatusEvent);
                    this.lblSelectedParameter.Text = this.selectedParameterWrapper.ParameterIdentifierName;
                    this.toolTipController.SetToolTip(this.lblSelectedParameter, "Currently selected parameter" + Environment.NewLine + "Name: " + this.selectedParameterWrapper.ParameterIdentifierName + Environment.NewLine + "ID: " + this.selectedParameterWrapper.ParameterIdentifier.ToString());
                    this.grpParameter.Enabled = true;
                    // The cached value comes from Get(""). A null cache leaves the read box empty
                    // rather than showing an exception.
                    if (this.selectedParameterWrapper.Parameter.Get("") != null)
                    {
                        this.txtParameterReadValue.Text = this.selectedParameterWrapper.Parameter.Get("").ToString();
                    }
                    else
                    {
                        this.txtParameterReadValue.Clear();
                    }
                    try
                    {
                        this.lblValueStatus.Text = "Status: " + this.selectedParameterWrapper.Status.ToString();
                    }
                    catch
                    {
                    }
                    // Parameters without EnumValues get an empty, disabled composer. For all
                    // others the submenu is rebuilt from scratch, with one item per enum member
                    // and the boxed member stored in Tag for the click and tick logic.
                    if (this.selectedParameterWrapper.Parameter.EnumValues == null)
                    {
                        this.enumValueToolStripMenuItem.DropDownItems.Clear();
                        this.enumValueToolStripMenuItem.Enabled = false;
                    }
                    else
                    {
                        this.enumValueToolStripMenuItem.DropDownItems.Clear();
                        foreach (object item in Enum.GetValues(this.selectedParameterWrapper.Parameter.EnumValues))
                        {
                            ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem();
                            toolStripMenuItem.Tag = item;
                            string text;
                            // Flag enums are labeled in hex and plain enums in decimal. For a
                            // flags member C = 4 the text is "Bit: C (0x4)", and a zero member
                            // reads "None: Off (0x0)". A plain member Slow = 2 reads "Value: Slow
                            // (2)".
                            if (this.selectedParameterWrapper.Parameter.EnumValueBitwiseFlags)
                            {
                                if (Convert.ToInt32(item) != 0)
                                {
                                    text = "Bit: ";
                                }
                                else
                                {
                                    text = "None: ";
                                }
                                text = text + item.ToString() + " (0x" + Convert.ToInt32(item).ToString("X") + ")";
                            }
                            else
                            {
                                text = string.Concat(new string[]
                                {
                                    "Value: ",
                                    item.ToString(),
                                    " (",
                                    Convert.ToInt32(item).ToString(),
                                    ")"
                                });
                            }
                            toolStripMenuItem.Text = text;
                            toolStripMenuItem.Click += this.parameterEnumValueToolStripMenuItem_Click;
                            toolStripMenuItem.CheckOnClick = true;
                            this.enumValueToolStripMenuItem.DropDownItems.Add(toolStripMenuItem);
                            // In flag mode a "-" entry follows the zero member. It becomes a
                            // separator, which every loop over the dropdown skips through its
                            // exact ToolStripMenuItem type check.
                            if (this.selectedParameterWrapper.Parameter.EnumValueBitwiseFlags && Convert.ToInt32(item) == 0)
                            {
                                this.enumValueToolStripMenuItem.DropDownItems.Add("-");
                            }
                        }
                        // A forced tick refresh marks the items that match the current value and
                        // clears any unfinished composer edit. The tick call then updates the age
                        // label at once instead of waiting up to a second for the timer.
                        this.parameterEnumValueCheckActiveToolStripMenuItems(true);
                        this.tmrGUIUpdate_Tick(null, null);
                        this.enumValueToolStripMenuItem.Enabled = true;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The grid is ReadOnly, so the RefreshEnabled and XMLExport check boxes do not toggle by
        /// themselves. This handler flips the wrapper flags for the clicked row, e.RowIndex, and
        /// ends the edit so the cell shows the new value.
        /// </summary>
        private void objectOverviewDataGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.ColumnIndex == this.objectOverviewDataGrid.Columns["RefreshEnabled"].Index)
                {
                    if (this.objectOverviewDataGrid != null && this.objectOverviewDataGrid.Rows.Count > 0 && this.objectOverviewDataGrid.SelectedRows.Count > 0)
                    {
                        this.selectedParameterWrapper = this._parameterOverview.globalParameterList[e.RowIndex];
                        this.selectedParameterWrapper.RefreshEnabled = !this.selectedParameterWrapper.RefreshEnabled;
                    }
                    this.objectOverviewDataGrid.EndEdit();
                    // Only RefreshEnabled needs the refresher list rebuilt. The XMLExport flags
                    // are read at export time.
                    this.ReloadForcedRefresherParametersList();
                }
                else if (e.ColumnIndex == this.objectOverviewDataGrid.Columns["XMLExport"].Index)
                {
                    if (this.objectOverviewDataGrid != null && this.objectOverviewDataGrid.Rows.Count > 0 && this.objectOverviewDataGrid.SelectedRows.Count > 0)
                    {
                        this.selectedParameterWrapper = this._parameterOverview.globalParameterList[e.RowIndex];
                        this.selectedParameterWrapper.XMLExport = !this.selectedParameterWrapper.XMLExport;
                    }
                    this.objectOverviewDataGrid.EndEdit();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// May be raised on whatever thread changes the parameter's status. The label is written
        /// only inside the delegate passed to GUIHelper.InvokeIfRequired together with the label it
        /// updates.
        /// </summary>
        private void _parameter_NewStatusEvent(Selravo.ParameterInterface.Parameter sender, Selravo.ParameterInterface.Parameter.NewStatusEventArgs e)
        {
            try
            {
                GUIHelper.InvokeIfRequired(this.lblValueStatus, new MethodInvoker(delegate
                {
                    try
                    {
                        this.lblValueStatus.Text = "Status: " + e.newStatus.ToString();
                    }
                    catch
                    {
                    }
                }));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the new value text. When the value actually changed, it re-ticks the composer
        /// items in non-forced mode, which does nothing while the user is composing a value.
        /// </summary>
        private void _parameter_NewValueEvent(Selravo.ParameterInterface.Parameter sender, Selravo.ParameterInterface.Parameter.NewValueEventArgs e)
        {
            try
            {
                GUIHelper.InvokeIfRequired(this.txtParameterReadValue, new MethodInvoker(delegate
                {
                    try
                    {
                        this.txtParameterReadValue.Text = e.newValue.ToString();
                    }
                    catch
                    {
                    }
                    if (e.valueChanged)
                    {
                        this.parameterEnumValueCheckActiveToolStripMenuItems(false);
                    }
                }));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only requests a read. The text box is not touched here, and a received value reaches
        /// txtParameterReadValue through _parameter_NewValueEvent. Double-clicking the read box
        /// runs the same code.
        /// </summary>
        private void btnRefreshParameter_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.selectedParameterWrapper != null)
                {
                    this.selectedParameterWrapper.Parameter.Read();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Parse converts the write-box text and writes it to the parameter. On success the
        /// composer's editing state is cleared, so later incoming values tick the menu again. A
        /// parse or write exception leaves that state unchanged and shows the exception message.
        /// </summary>
        private void btnSetParameterValue_Click(object sender, EventArgs e)
        {
            if (this.selectedParameterWrapper != null)
            {
                try
                {
                    this.selectedParameterWrapper.Parameter.Parse(this.txtParameterWriteValue.Text, false, "");
                    this._enumBuilderEditActive = false;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Parameter setten fout.");
                }
            }
        }

        /// <summary>
        /// Uses the same text conversion as Set, but the result goes to the wrapper's
        /// ForceLocalValue instead of a Parse write. Errors are reported the same way.
        /// </summary>
        private void btnForceValue_Click(object sender, EventArgs e)
        {
            if (this.selectedParameterWrapper != null)
            {
                try
                {
                    object value = this.selectedParameterWrapper.Parameter.ParseToValueObject(this.txtParameterWriteValue.Text, "");
                    this.selectedParameterWrapper.ForceLocalValue(value);
                    this._enumBuilderEditActive = false;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Waarde forceren fout.");
                }
            }
        }

        /// <summary>
        /// Reloads the read box from the parameter's ToString(""), then re-ticks the composer in
        /// forced mode, which also ends any unfinished composer edit.
        /// </summary>
        private void btnGetValue_Click(object sender, EventArgs e)
        {
            if (this.selectedParameterWrapper != null)
            {
                this.txtParameterReadValue.Text = this.selectedParameterWrapper.Parameter.ToString("");
            }
            this.parameterEnumValueCheckActiveToolStripMenuItems(true);
        }

        /// <summary>
        /// Copies the read box into the write box and forces the composer ticks back to the current
        /// parameter value, so the ticks match the copied text.
        /// </summary>
        private void btnCopyValue_Click(object sender, EventArgs e)
        {
            this.txtParameterWriteValue.Text = this.txtParameterReadValue.Text;
            this.parameterEnumValueCheckActiveToolStripMenuItems(true);
        }

        /// <summary>
        /// Every mouse move with the left button held starts a drag of a ParameterMonitoringItem
        /// built from the selected parameter. The "ParameterMonitoringItem" string is the data
        /// format a drop target has to ask for. The button sits inside grpParameter, which is
        /// disabled while nothing is selected, so selectedParameterWrapper is set whenever this can
        /// run. DoDragDrop blocks until the drop finishes.
        /// </summary>
        private void btnDragHook_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ParameterMonitoringControl.ParameterMonitoringItem parameterMonitoringItem = new ParameterMonitoringControl.ParameterMonitoringItem(this.selectedParameterWrapper.Parameter, new ParameterMonitoringControl.ParameterMonitoringItemConfig(this.selectedParameterWrapper.ParameterIdentifierName, null));
                DataObject dataObject = new DataObject();
                dataObject.SetData("ParameterMonitoringItem", parameterMonitoringItem);
                this.btnDragHook.DoDragDrop(dataObject, DragDropEffects.All);
            }
        }

        /// <summary>
        /// A plain click opens the same per-parameter chart as the context menu entry.
        /// </summary>
        private void btnDragHook_Click(object sender, EventArgs e)
        {
            this.tmiParameterOpenChart_Click(null, null);
        }

        /// <summary>
        /// Enter in the write box runs the Set handler, which writes the text to the parameter.
        /// </summary>
        private void txtParameterWriteValue_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.btnSetParameterValue_Click(null, null);
            }
        }

        private void txtParameterReadValue_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.btnRefreshParameter_Click(null, null);
        }

        /// <summary>
        /// Empties the write box and resets the composer ticks to the parameter's current value.
        /// </summary>
        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.parameterEnumValueCheckActiveToolStripMenuItems(true);
            this.txtParameterWriteValue.Clear();
        }

        /// <summary>
        /// Opens the value-tools menu at the click point, relative to the button.
        /// </summary>
        private void btnEditValueMenu_MouseClick(object sender, MouseEventArgs e)
        {
            this.parameterValueWriteContextMenu.Show(this.btnEditValueMenu, e.Location);
            this.parameterValueWriteContextMenu.Hide();
            this.parameterValueWriteContextMenu.Show(this.btnEditValueMenu, e.Location);
        }

        /// <summary>
        /// Only ItemClicked is cancelled, so the composer stays open while items are ticked.
        /// Clicking outside, pressing Escape or any other close reason still closes it.
        /// </summary>
        private void DropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Sets _enumBuilderEditActive first, so incoming values stop re-ticking items while the
        /// user composes. CheckOnClick has already toggled the clicked item when this runs. In flag
        /// mode a non-zero item rebuilds the write box from every ticked item in menu order: with
        /// A=1, B=2, C=4 and A and C ticked, the text becomes "A, C".
        /// </summary>
        private void parameterEnumValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool flag = false;
            this._enumBuilderEditActive = true;
            if (sender.GetType() == typeof(ToolStripMenuItem))
            {
                ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem)sender;
                Enum @enum = (Enum)toolStripMenuItem.Tag;
                if (this.selectedParameterWrapper.Parameter.EnumValueBitwiseFlags)
                {
                    if (Convert.ToInt32(@enum) != 0)
                    {
                        string text = "";
                        foreach (object obj in this.enumValueToolStripMenuItem.DropDownItems)
                        {
                            if (obj.GetType() == typeof(ToolStripMenuItem))
                            {
                                ToolStripMenuItem toolStripMenuItem2 = (ToolStripMenuItem)obj;
                                if (toolStripMenuItem2.Checked)
                                {
                                    if (text != "")
                                    {
                                        text += ", ";
                                    }
                                    text += ((Enum)toolStripMenuItem2.Tag).ToString();
                                }
                            }
                        }
                        this.txtParameterWriteValue.Text = text;
                    }
                    else
                    {
                        // The zero member in flag mode, or any member of a plain enum, writes only
                        // its own name. The flag set below then unticks every other item, so
                        // exactly one item can stay ticked.
                        this.txtParameterWriteValue.Text = @enum.ToString();
                        flag = true;
                    }
                }
                else
                {
                    this.txtParameterWriteValue.Text = @enum.ToString();
                    flag = true;
                }
                if (flag)
                {
                    foreach (object obj2 in this.enumValueToolStripMenuItem.DropDownItems)
                    {
                        if (obj2.GetType() == typeof(ToolStripMenuItem))
                        {
                            ToolStripMenuItem toolStripMenuItem3 = (ToolStripMenuItem)obj2;
                            // Items are compared by Tag reference. Each item holds its own boxed
                            // enum value, so only the clicked item itself is skipped.
                            if (toolStripMenuItem3.Tag != toolStripMenuItem.Tag)
                            {
                                toolStripMenuItem3.Checked = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-ticks the composer from the parameter's value. With force it clears the editing state
        /// and always runs. Without force it returns while the user is composing, which is how
        /// _parameter_NewValueEvent avoids overwriting the user's ticks.
        /// </summary>
        private void parameterEnumValueCheckActiveToolStripMenuItems(bool force = false)
        {
            if (force)
            {
                this._enumBuilderEditActive = false;
            }
            else if (this._enumBuilderEditActive)
            {
                return;
            }
            foreach (object obj in this.enumValueToolStripMenuItem.DropDownItems)
            {
                if (obj.GetType() == typeof(ToolStripMenuItem))
                {
                    ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem)obj;
                    bool @checked = false;
                    // Flag items are ticked through the parameter's HasFlag. For value 5 with A=1,
                    // B=2, C=4, that is expected to tick A and C. Plain items are ticked by
                    // Enum.Equals against Get(""), which is true only for a value of the same enum
                    // type with the same underlying value.
                    if (this.selectedParameterWrapper.Parameter.EnumValueBitwiseFlags)
                    {
                        @checked = this.selectedParameterWrapper.Parameter.HasFlag((Enum)toolStripMenuItem.Tag);
                    }
                    else
                    {
                        object value = this.selectedParameterWrapper.Parameter.Get("");
                        @checked = ((Enum)toolStripMenuItem.Tag).Equals(value);
                    }
                    toolStripMenuItem.Checked = @checked;
                }
            }
        }

        /// <summary>
        /// Opens the parameter menu at the click point, in the same way as the value-tools button.
        /// </summary>
        private void btnParameterContextMenu_MouseClick(object sender, MouseEventArgs e)
        {
            this.parameterContextMenu.Show(this.btnParameterContextMenu, e.Location);
            this.parameterContextMenu.Hide();
            this.parameterContextMenu.Show(this.btnParameterContextMenu, e.Location);
        }

        /// <summary>
        /// The event log entry can only be used while a parameter is selected.
        /// </summary>
        private void parameterContextMenu_Opening(object sender, CancelEventArgs e)
        {
            this.tmiOpenParameterEventlog.Enabled = (this.selectedParameterWrapper != null);
        }

        /// <summary>
        /// The tag includes the parameter's local enum ID, so each parameter gets at most one event
        /// log window. When a window with that tag is already open, CheckIfOpenChildForm returns
        /// true and nothing new is created. Otherwise the form is built by the factory on a new
        /// thread.
        /// </summary>
        private void tmiOpenParameterEventlog_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.selectedParameterWrapper != null)
                {
                    string uniqueTag = "frmParameterValueLogger" + this.selectedParameterWrapper.Parameter.ParameterIdentifier.GetLocalEnumID().ToString();
                    if (!this._childFormManager.CheckIfOpenChildForm(uniqueTag, true))
                    {
                        this._childFormManager.OpenChildFormOnNewThread(() => new frmParameterEventLogger(this.selectedParameterWrapper.Parameter, null), this, uniqueTag, false, false);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same one-window-per-parameter rule as the event log, with a "frmParameterChart" prefix.
        /// The factory creates a chart window and starts it with a single monitoring item labeled
        /// with the parameter's identifier name.
        /// </summary>
        private void tmiParameterOpenChart_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.selectedParameterWrapper != null)
                {
                    string uniqueTag = "frmParameterChart" + this.selectedParameterWrapper.Parameter.ParameterIdentifier.GetLocalEnumID().ToString();
                    if (!this._childFormManager.CheckIfOpenChildForm(uniqueTag, true))
                    {
                        this._childFormManager.OpenChildFormOnNewThread(delegate
                        {
                            frmChartAndLog frmChartAndLog = new frmChartAndLog();
                            frmChartAndLog.OpenNewChart(new List<ParameterMonitoringControl.ParameterMonitoringItem>
                            {
                                new ParameterMonitoringControl.ParameterMonitoringItem(this.selectedParameterWrapper.Parameter, new ParameterMonitoringControl.ParameterMonitoringItemConfig(this.selectedParameterWrapper.ParameterIdentifierName, null))
                            }, null, null);
                            return frmChartAndLog;
                        }, this, uniqueTag, false, false);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds the forced refresher's list from every wrapper whose RefreshEnabled is set, in
        /// list order. With none set, the refresher gets an empty list. Every caller that changes
        /// RefreshEnabled runs this afterwards.
        /// </summary>
        private void ReloadForcedRefresherParametersList()
        {
            List<Selravo.ParameterInterface.Parameter> list = new List<Selravo.ParameterInterface.Parameter>();
            foreach (ParameterOverviewItem parameterOverviewItem in this._parameterOverview.globalParameterList)
            {
                if (parameterOverviewItem.RefreshEnabled)
                {
                    list.Add(parameterOverviewItem.Parameter);
                }
            }
            this._forcedParameterRefresher.SetParameterRefreshList(list, 1);
        }

        /// <summary>
        /// Start runs first whenever the refresher is not ACTIVE, so a forced full cycle also works
        /// after the refresher was paused or never started. It keeps running afterwards.
        /// </summary>
        private void btnRefreshAllParameters_Click(object sender, EventArgs e)
        {
            if (this._forcedParameterRefresher.RefresherStatus != ParameterRefresher.RefresherState.ACTIVE)
            {
                this._forcedParameterRefresher.Start();
            }
            this._forcedParameterRefresher.ForceRefreshAll();
        }

        /// <summary>
        /// Shows the refresher's Statistics text after each completed cycle. The designer
        /// placeholder stays until the first cycle ends.
        /// </summary>
        private void _forcedParameterRefresher_RefreshCycleCompleteEvent(ParameterRefresher sender)
        {
            try
            {
                GUIHelper.InvokeIfRequired(this.lblRefreshTimings, new MethodInvoker(delegate
                {
                    try
                    {
                        this.lblRefreshTimings.Text = this._forcedParameterRefresher.Statistics.ToString();
                    }
                    catch
                    {
                    }
                }));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Pauses the refresher of every monitored device that has one, whether or not a control
        /// for it is shown.
        /// </summary>
        private void btnPauseAllRefreshers_Click(object sender, EventArgs e)
        {
            foreach (Selravo.ParameterInterface.Device.ParameterInterfaceDevice monitoredDevice in this._parameterOverview._monitoredDevices)
            {
                if (monitoredDevice.ParameterRefresher != null)
                {
                    monitoredDevice.ParameterRefresher.Pause();
                }
            }
        }

        /// <summary>
        /// Starts every device refresher that exists, mirroring the Pause all button.
        /// </summary>
        private void btnStartAllRefreshers_Click(object sender, EventArgs e)
        {
            foreach (Selravo.ParameterInterface.Device.ParameterInterfaceDevice monitoredDevice in this._parameterOverview._monitoredDevices)
            {
                if (monitoredDevice.ParameterRefresher != null)
                {
                    monitoredDevice.ParameterRefresher.Start();
                }
            }
        }

        /// <summary>
        /// The Parameter submenu needs a selection and displayDirectParameterControls. This check
        /// does not consider the developer flag.
        /// </summary>
        private void gridViewContextMenu_Opening(object sender, CancelEventArgs e)
        {
            this.tmiParameter.Visible = (this.selectedParameterWrapper != null && this._settings.displayDirectParameterControls);
        }

        /// <summary>
        /// Refits the column widths on request, because automatic sizing is turned off in the
        /// constructor.
        /// </summary>
        private void tmiFitColumns_Click(object sender, EventArgs e)
        {
            this.objectOverviewDataGrid.AutoSizeColumnsToContent();
        }

        /// <summary>
        /// Opens an empty chart window on this thread. It passes no unique tag, unlike the
        /// per-parameter chart.
        /// </summary>
        private void tmiNewChartingWindow_Click(object sender, EventArgs e)
        {
            this._childFormManager.OpenChildForm(new frmChartAndLog(), this, null, false, false);
        }

        /// <summary>
        /// Sets RefreshEnabled on every wrapper, repaints the grid so the check boxes show it, and
        /// reloads the refresher list.
        /// </summary>
        private void setAllRefreshEnableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (ParameterOverviewItem parameterOverviewItem in this._parameterOverview.globalParameterList)
            {
                parameterOverviewItem.RefreshEnabled = true;
            }
            this.objectOverviewDataGrid.Refresh();
            this.ReloadForcedRefresherParametersList();
        }

        /// <summary>
        /// Clears every RefreshEnabled, which leaves the forced refresher with an empty list.
        /// </summary>
        private void setNoRefreshEnableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (ParameterOverviewItem parameterOverviewItem in this._parameterOverview.globalParameterList)
            {
                parameterOverviewItem.RefreshEnabled = false;
            }
            this.objectOverviewDataGrid.Refresh();
            this.ReloadForcedRefresherParametersList();
        }

        /// <summary>
        /// Any status other than OK loses RefreshEnabled. Parameters that are OK keep their current
        /// flag, so this only ever removes entries.
        /// </summary>
        private void deselectBadParametersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (ParameterOverviewItem parameterOverviewItem in this._parameterOverview.globalParameterList)
            {
                if (parameterOverviewItem.Parameter.Status != Selravo.ParameterInterface.Parameter.ParameterStatus.OK)
                {
                    parameterOverviewItem.RefreshEnabled = false;
                }
            }
            this.objectOverviewDataGrid.Refresh();
            this.ReloadForcedRefresherParametersList();
        }

        /// <summary>
        /// Selects every parameter for export. Only a repaint follows, because the export reads the
        /// flags when it runs.
        /// </summary>
        private void tmiXMLSelectAll_Click(object sender, EventArgs e)
        {
            foreach (ParameterOverviewItem parameterOverviewItem in this._parameterOverview.globalParameterList)
            {
                parameterOverviewItem.XMLExport = true;
            }
            this.objectOverviewDataGrid.Refresh();
        }

        /// <summary>
        /// Clears every XMLExport flag. An export run now writes no parameters.
        /// </summary>
        private void tmiXMLSelectNone_Click(object sender, EventArgs e)
        {
            foreach (ParameterOverviewItem parameterOverviewItem in this._parameterOverview.globalParameterList)
            {
                parameterOverviewItem.XMLExport = false;
            }
            this.objectOverviewDataGrid.Refresh();
        }

        /// <summary>
        /// Sets XMLExport exactly for READWRITE parameters and clears it for every other access
        /// type, so any hand-made selection is replaced.
        /// </summary>
        private void tmiXMLSelectAllWriteable_Click(object sender, EventArgs e)
        {
            foreach (ParameterOverviewItem parameterOverviewItem in this._parameterOverview.globalParameterList)
            {
                if (parameterOverviewItem.Parameter.AccessType == Selravo.ParameterInterface.Parameter.Access.READWRITE)
                {
                    parameterOverviewItem.XMLExport = true;
                }
                else
                {
                    parameterOverviewItem.XMLExport = false;
                }
            }
            this.objectOverviewDataGrid.Refresh();
        }

        /// <summary>
        /// After the user picks a file, each monitored device adds the parameters whose wrapper,
        /// found by identifier, has XMLExport set. Parameters with no wrapper are left out, and a
        /// device with nothing selected still gets an AddToExport call with an empty list. When
        /// xmlSignKey is set the document is signed before saving. Any failure shows the message,
        /// plus the inner exception's message when there is one.
        /// </summary>
        private void btnExportToXML_Click(object sender, EventArgs e)
        {
            ParameterSerializer parameterSerializer = new ParameterSerializer();
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "XML file (*.xml)|*.xml";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    parameterSerializer.NewExport();
                    foreach (Selravo.ParameterInterface.Device.ParameterInterfaceDevice parameterInterfaceDevice in this._parameterOverview._monitoredDevices)
                    {
                        List<Selravo.ParameterInterface.Parameter> list = new List<Selravo.ParameterInterface.Parameter>();
                        foreach (KeyValuePair<Enum, Selravo.ParameterInterface.Parameter> keyValuePair in parameterInterfaceDevice.Parameters)
                        {
                            Selravo.ParameterInterface.Parameter value = keyValuePair.Value;
                            ParameterOverviewItem parameterOverviewItem = this._parameterOverview.FindParameterWrapper(value.ParameterIdentifier);
                            if (parameterOverviewItem != null && parameterOverviewItem.XMLExport)
                            {
                                list.Add(value);
                            }
                        }
                        // The skip-null check box is read per export, so a change to it applies to
                        // the next export.
                        parameterSerializer.AddToExport(parameterInterfaceDevice, list, this.chkXMLExportSkipNullValues.Checked);
                    }
                    XmlDocument xmlDocument = parameterSerializer.GenerateXMLExport();
                    if (this._settings.xmlSignKey != null)
                    {
                        xmlDocument = new XMLSigner(this._settings.xmlSignKey).SignXmlFile(xmlDocument);
                    }
                    xmlDocument.Save(saveFileDialog.FileName);
                }
            }
            catch (Exception ex)
            {
                string text = ex.Message;
                if (ex.InnerException != null)
                {
                    text = text + Environment.NewLine + "InnerException: " + ex.InnerException.Message;
                }
                MessageBox.Show("Fout bij het exporteren van XML:" + Environment.NewLine + text, "Export fout", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// The devices are copied into a new list before the import. The progress dialog is wired
        /// to the serializer's CancelImportingXML, so it can stop the running import.
        /// </summary>
        private void btnImportFromXML_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "XML file (*.xml)|*.xml";
            try
            {
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    List<Selravo.ParameterInterface.Device.ParameterInterfaceDevice> list = new List<Selravo.ParameterInterface.Device.ParameterInterfaceDevice>();
                    using (IEnumerator<Selravo.ParameterInterface.Device.ParameterInterfaceDevice> enumerator = this._parameterOverview._monitoredDevices.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            Selravo.ParameterInterface.Device.ParameterInterfaceDevice item = enumerator.Current;
                            list.Add(item);
                        }
                    }
                    ParameterSerializer parameterSerializer = new ParameterSerializer();
                    frmWaitProgressDialog frmWaitProgressDialog = new frmWaitProgressDialog(frmWaitProgressDialog.ViewMode.ProgressPercentage, "Importing values to device", new Action(parameterSerializer.CancelImportingXML), true, false);
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.Load(openFileDialog.FileName);
                    // With a key configured, the user is asked only when verification fails; the
                    // && stops the prompt when it succeeds. Answering No throws "Import aborted",
                    // which the catch below shows. Answering Yes goes on to
                    // VerifyAndGetSignedConent, whose result replaces the loaded document. Without
                    // a key the document is imported as loaded.
                    if (this._settings.xmlSignKey != null)
                    {
                        XMLSigner xmlSigner = new XMLSigner(this._settings.xmlSignKey);
                        if (!xmlSigner.VerifySignedXml(xmlDocument) && MessageBox.Show("XML bestand is gewijzigd of de handtekening mist." + Environment.NewLine + "Doorgaan met het importeren van instellingen?", "Handtekening mist", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            throw new Exception("Import aborted");
                        }
                        xmlDocument = xmlSigner.VerifyAndGetSignedConent(xmlDocument);
                    }
                    // The import starts asynchronously with the dialog's progress and completion
                    // handlers. ShowDialog then blocks this handler until the dialog closes.
                    parameterSerializer.ImportXMLSettingsAsync(list, xmlDocument, new ProgressChangedEventHandler(frmWaitProgressDialog.ProgressChangedHandler), new RunWorkerCompletedEventHandler(frmWaitProgressDialog.RunWorkerCompletedHandler), 0, null, null);
                    frmWaitProgressDialog.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("FOut bij importeren XML:" + Environment.NewLine + ex.Message, "Exporteer error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Resets the request and response counters of every wrapper. The grid is not refreshed
        /// here, so the columns show the zeros when they are next redrawn.
        /// </summary>
        private void tmiDevResetCounters_Click(object sender, EventArgs e)
        {
            foreach (ParameterOverviewItem parameterOverviewItem in this._parameterOverview.globalParameterList)
            {
                parameterOverviewItem.ReceivedResponsesCount = 0;
                parameterOverviewItem.SentRequestsCount = 0;
            }
        }

        /// <summary>
        /// A selection is needed only to reach the ParameterInterface through the selected
        /// parameter. The fixed tag allows one such window for the whole form, and it is opened on
        /// this thread with the child form manager passed in.
        /// </summary>
        private void tmiDevOpenProtocolEventlog_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.selectedParameterWrapper != null)
                {
                    string uniqueTag = "ParameterInterfaceEventlog";
                    if (!this._childFormManager.CheckIfOpenChildForm(uniqueTag, true))
                    {
                        frmParameterEventLogger form = new frmParameterEventLogger(this.selectedParameterWrapper.Parameter.ParameterInterface, this._childFormManager);
                        this._childFormManager.OpenChildForm(form, this, uniqueTag, false, false);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the sniffer only when the controller, its TransactionController and
        /// GetDataInterface are all non-null. Otherwise it shows an error box. The factory calls
        /// GetDataInterface again when it builds the form on its new thread.
        /// </summary>
        private void tmiDevOpenDataInterfaceSniffer_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._parameterOverview._parameterInterfaceController != null && this._parameterOverview._parameterInterfaceController.TransactionController != null && this._parameterOverview._parameterInterfaceController.TransactionController.GetDataInterface() != null)
                {
                    this._childFormManager.OpenChildFormOnNewThread(() => new DataInterfaceSnifferForm(this._parameterOverview._parameterInterfaceController.TransactionController.GetDataInterface(), ""), this, "DataInterfaceSniffer", false, false);
                }
                else
                {
                    MessageBox.Show("Kan referentie naa DataInterface niet vinden", "DataInterface referentie niet gevonden", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds an HTML table per monitored device and copies it to the clipboard through
        /// ClipboardHTMLHelper. Parameters whose type is SimulatedParameter, or derives from it,
        /// are skipped.
        /// </summary>
        private void tmiDevGenerateRTFtable_Click(object sender, EventArgs e)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (Selravo.ParameterInterface.Device.ParameterInterfaceDevice parameterInterfaceDevice in this._parameterOverview._monitoredDevices)
            {
                stringBuilder.AppendLine("<h1>Parameter Overview: " + parameterInterfaceDevice.DeviceName + "</h1>");
                stringBuilder.AppendLine(" <table border=1 style=\"width: 100% \">");
                stringBuilder.AppendLine("  <tr>");
                stringBuilder.AppendLine("    <th>Parameter</th>");
                stringBuilder.AppendLine("    <th>Value description</th>");
                stringBuilder.AppendLine("  </tr>");
                foreach (KeyValuePair<Enum, Selravo.ParameterInterface.Parameter> keyValuePair in parameterInterfaceDevice.Parameters)
                {
                    Selravo.ParameterInterface.Parameter value = keyValuePair.Value;
                    if (!typeof(Selravo.ParameterInterface.SimulatedParameter).IsAssignableFrom(value.GetType()))
                    {
                        string text = value.ValueType.ToString();
                        stringBuilder.AppendLine("  <tr><td colspan=2><b>Parameter:</b> " + Selravo.ParameterInterface.Parameter.EnumToPrettyString(value.ParameterIdentifier.GetLocalEnumID()) + "</td></tr>");
                        stringBuilder.AppendLine("  <tr>");
                        stringBuilder.AppendLine("    <td valign=\"top\">");
                        // The ID is the local enum ID as four hex digits: 42 gives "0x002A". The
                        // data type keeps the text after the last '.', so "System.UInt16" gives
                        // "UInt16", and a name without a dot stays whole because -1 + 1 is 0.
                        stringBuilder.AppendLine("    ID: 0x" + Convert.ToUInt32(value.ParameterIdentifier.GetLocalEnumID()).ToString("X4") + "<br>");
                        stringBuilder.AppendLine("    Datatype: " + text.Substring(text.LastIndexOf('.') + 1) + " <br>");
                        stringBuilder.AppendLine("    Access: " + value.AccessType.ToString());
                        stringBuilder.AppendLine("    </td>");
                        stringBuilder.AppendLine("    <td valign=\"top\">");
                        // The description column lists enum members as "number = pretty name"
                        // lines, under a "Bitwise flags" heading for flag enums. For an
                        // ISelravoDatatype value type, a throwaway instance is created through its
                        // parameterless constructor, and its documentation is written with
                        // newlines turned into <br>. Any other type leaves the cell empty.
                        if (value.EnumValues != null)
                        {
                            if (value.EnumValueBitwiseFlags)
                            {
                                stringBuilder.AppendLine("Bitwise flags: <br>" + Environment.NewLine);
                            }
                            foreach (object obj in Enum.GetValues(value.EnumValues))
                            {
                                stringBuilder.AppendLine(Convert.ToUInt32((Enum)obj).ToString() + " = " + Selravo.ParameterInterface.Parameter.EnumToPrettyString((Enum)obj) + " <br>" + Environment.NewLine);
                            }
                        }
                        else if (typeof(Selravo.DataTypes.ISelravoDatatype).IsAssignableFrom(value.ValueType))
                        {
                            Selravo.DataTypes.ISelravoDatatype selravoDatatype = (Selravo.DataTypes.ISelravoDatatype)Activator.CreateInstance(value.ValueType);
                            stringBuilder.AppendLine(selravoDatatype.GetDocumentation().Replace(Environment.NewLine, "<br>" + Environment.NewLine));
                        }
                        stringBuilder.AppendLine("    </td>");
                        stringBuilder.AppendLine("  </tr>");
                    }
                }
                stringBuilder.AppendLine("</table> ");
            }
            ClipboardHTMLHelper.CopyToClipboard(stringBuilder.ToString(), "");
            MessageBox.Show("RTF Documentatie is niet aanwezig in het clipboar." + Environment.NewLine + "Druk \"Paste\" in Word of andere text editor om te bekijken.", "Documetatie gegenereerd", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// components holds the timer, the tooltip and the three context menus. Disposing it stops
        /// the one-second timer along with the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and connects every event handler used above. The settings the code
        /// relies on: the grid is ReadOnly with full-row, single selection; grpParameter starts
        /// disabled until a row is selected; tmrGUIUpdate is enabled with a 1000 ms interval; and
        /// the right panel keeps a fixed minimum width of 290.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(Selravo.ParameterInterface.GUI.Forms.ParameterOverview.frmParameterOverview));
            this.gridViewContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tmiLabelWindow = new System.Windows.Forms.ToolStripLabel();
            this.tmiFitColumns = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiNewChartingWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiLabelTools = new System.Windows.Forms.ToolStripLabel();
            this.tmiParameter = new System.Windows.Forms.ToolStripMenuItem();
            this.parameterContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tmiOpenParameterEventlog = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiParameterOpenChart = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiParameterWriteValue = new System.Windows.Forms.ToolStripMenuItem();
            this.parameterValueWriteContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.enumValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiForceRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiRefreshSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiRefreshSelectNone = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiRefreshDeselectBad = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiXMLExport = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiXMLSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiXMLSelectNone = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiXMLSelectAllWriteable = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiDeveloper = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiDevResetCounters = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiDevGenerateRTFtable = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiDevSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tmiDevOpenDataInterfaceSniffer = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiDevOpenProtocolEventlog = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.objectOverviewDataGrid = new RalvoLix.Controls.ModernDataGridView();
            this.pnlControlGroups = new System.Windows.Forms.Panel();
            this.grpXML = new ModernGroupBox();
            this.chkXMLExportSkipNullValues = new System.Windows.Forms.CheckBox();
            this.btnExportToXML = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.btnImportFromXML = new System.Windows.Forms.Button();
            this.lblSpacerParameterRefresh = new System.Windows.Forms.Label();
            this.grpParameterRefresh = new ModernGroupBox();
            this.grpForcedRefresher = new System.Windows.Forms.GroupBox();
            this.lblRefreshTimings = new System.Windows.Forms.Label();
            this.btnRefreshAllParameters = new System.Windows.Forms.Button();
            this.brControl = new Selravo.ParameterInterface.GUI.Controls.ParameterRefresherControl();
            this.lblSpacerAutomaticRefreshers = new System.Windows.Forms.Label();
            this.grpBackgroundRefreshers = new System.Windows.Forms.GroupBox();
            this.pnlAllRefreshersControl = new System.Windows.Forms.Panel();
            this.btnPauseAllRefreshers = new System.Windows.Forms.Button();
            this.btnStartAllRefreshers = new System.Windows.Forms.Button();
            this.lblSpacerParameter = new System.Windows.Forms.Label();
            this.grpParameter = new ModernGroupBox();
            this.grpParameterValue = new System.Windows.Forms.GroupBox();
            this.btnEditValueMenu = new System.Windows.Forms.Button();
            this.btnCopyValue = new System.Windows.Forms.Button();
            this.txtParameterWriteValue = new System.Windows.Forms.TextBox();
            this.btnSetParameterValue = new System.Windows.Forms.Button();
            this.btnForceValue = new System.Windows.Forms.Button();
            this.txtParameterReadValue = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnGetValue = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlParameterActionButtons = new System.Windows.Forms.Panel();
            this.btnDragHook = new System.Windows.Forms.Button();
            this.btnRefreshSelectedParameter = new System.Windows.Forms.Button();
            this.btnParameterContextMenu = new System.Windows.Forms.Button();
            this.lblValueAge = new System.Windows.Forms.Label();
            this.lblValueStatus = new System.Windows.Forms.Label();
            this.lblSelectedParameter = new System.Windows.Forms.Label();
            this.tmrGUIUpdate = new System.Windows.Forms.Timer(this.components);
            this.toolTipController = new System.Windows.Forms.ToolTip(this.components);
            this.gridViewContextMenu.SuspendLayout();
            this.parameterContextMenu.SuspendLayout();
            this.parameterValueWriteContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.splitContainer).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.objectOverviewDataGrid).BeginInit();
            this.pnlControlGroups.SuspendLayout();
            this.grpXML.SuspendLayout();
            this.grpParameterRefresh.SuspendLayout();
            this.grpForcedRefresher.SuspendLayout();
            this.grpBackgroundRefreshers.SuspendLayout();
            this.pnlAllRefreshersControl.SuspendLayout();
            this.grpParameter.SuspendLayout();
            this.grpParameterValue.SuspendLayout();
            this.pnlParameterActionButtons.SuspendLayout();
            base.SuspendLayout();
            this.gridViewContextMenu.BackColor = System.Drawing.Color.White;
            this.gridViewContextMenu.Font = new System.Drawing.Font("Segoe UI", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.gridViewContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.tmiLabelWindow,
                this.tmiFitColumns,
                this.tmiNewChartingWindow,
                this.tmiLabelTools,
                this.tmiParameter,
                this.tmiForceRefresh,
                this.tmiXMLExport,
                this.tmiDeveloper
            });
            this.gridViewContextMenu.Name = "gridViewContextMenu";
            this.gridViewContextMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.gridViewContextMenu.Size = new System.Drawing.Size(211, 212);
            this.gridViewContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.gridViewContextMenu_Opening);
            this.tmiLabelWindow.Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.tmiLabelWindow.Margin = new System.Windows.Forms.Padding(-5, 8, 0, 4);
            this.tmiLabelWindow.Name = "tmiLabelWindow";
            this.tmiLabelWindow.Size = new System.Drawing.Size(53, 15);
            this.tmiLabelWindow.Text = "Window";
            this.tmiFitColumns.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.arrow_expand_horizontal;
            this.tmiFitColumns.Name = "tmiFitColumns";
            this.tmiFitColumns.Size = new System.Drawing.Size(210, 22);
            this.tmiFitColumns.Text = "Fit columns to content";
            this.tmiFitColumns.Click += new System.EventHandler(this.tmiFitColumns_Click);
            this.tmiNewChartingWindow.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.chart_line;
            this.tmiNewChartingWindow.Name = "tmiNewChartingWindow";
            this.tmiNewChartingWindow.Size = new System.Drawing.Size(210, 22);
            this.tmiNewChartingWindow.Text = "New charting window...";
            this.tmiNewChartingWindow.Click += new System.EventHandler(this.tmiNewChartingWindow_Click);
            this.tmiLabelTools.Font = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.tmiLabelTools.Margin = new System.Windows.Forms.Padding(-5, 8, 0, 4);
            this.tmiLabelTools.Name = "tmiLabelTools";
            this.tmiLabelTools.Size = new System.Drawing.Size(35, 15);
            this.tmiLabelTools.Text = "Tools";
            this.tmiParameter.DropDown = this.parameterContextMenu;
            this.tmiParameter.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.parameter;
            this.tmiParameter.Name = "tmiParameter";
            this.tmiParameter.Size = new System.Drawing.Size(210, 22);
            this.tmiParameter.Text = "Parameter";
            this.parameterContextMenu.BackColor = System.Drawing.Color.White;
            this.parameterContextMenu.Font = new System.Drawing.Font("Segoe UI", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.parameterContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.tmiOpenParameterEventlog,
                this.tmiParameterOpenChart,
                this.tmiParameterWriteValue
            });
            this.parameterContextMenu.Name = "parameterContextMenu";
            this.parameterContextMenu.OwnerItem = this.tmiParameter;
            this.parameterContextMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.parameterContextMenu.Size = new System.Drawing.Size(237, 70);
            this.parameterContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.parameterContextMenu_Opening);
            this.tmiOpenParameterEventlog.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.file_move_outline;
            this.tmiOpenParameterEventlog.Name = "tmiOpenParameterEventlog";
            this.tmiOpenParameterEventlog.Size = new System.Drawing.Size(236, 22);
            this.tmiOpenParameterEventlog.Text = "Open parameter eventlog...";
            this.tmiOpenParameterEventlog.Click += new System.EventHandler(this.tmiOpenParameterEventlog_Click);
            this.tmiParameterOpenChart.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.chart_line;
            this.tmiParameterOpenChart.Name = "tmiParameterOpenChart";
            this.tmiParameterOpenChart.Size = new System.Drawing.Size(236, 22);
            this.tmiParameterOpenChart.Text = "Open parameter chart...";
            this.tmiParameterOpenChart.Click += new System.EventHandler(this.tmiParameterOpenChart_Click);
            this.tmiParameterWriteValue.DropDown = this.parameterValueWriteContextMenu;
            this.tmiParameterWriteValue.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.parameter_value_edit;
            this.tmiParameterWriteValue.Name = "tmiParameterWriteValue";
            this.tmiParameterWriteValue.Size = new System.Drawing.Size(236, 22);
            this.tmiParameterWriteValue.Text = "Write value";
            this.parameterValueWriteContextMenu.BackColor = System.Drawing.Color.White;
            this.parameterValueWriteContextMenu.Font = new System.Drawing.Font("Segoe UI", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.parameterValueWriteContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.clearToolStripMenuItem,
                this.toolStripSeparator1,
                this.enumValueToolStripMenuItem
            });
            this.parameterValueWriteContextMenu.Name = "parameterValueWriteContextMenu";
            this.parameterValueWriteContextMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.parameterValueWriteContextMenu.Size = new System.Drawing.Size(206, 54);
            this.clearToolStripMenuItem.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.eraser;
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            this.clearToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.clearToolStripMenuItem.Text = "Clear value";
            this.clearToolStripMenuItem.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(202, 6);
            this.enumValueToolStripMenuItem.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.format_list_checkbox;
            this.enumValueToolStripMenuItem.Name = "enumValueToolStripMenuItem";
            this.enumValueToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.enumValueToolStripMenuItem.Text = "Enum value composer";
            this.tmiForceRefresh.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.tmiRefreshSelectAll,
                this.tmiRefreshSelectNone,
                this.tmiRefreshDeselectBad
            });
            this.tmiForceRefresh.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.autorenew;
            this.tmiForceRefresh.Name = "tmiForceRefresh";
            this.tmiForceRefresh.Size = new System.Drawing.Size(210, 22);
            this.tmiForceRefresh.Text = "Forced refresher";
            this.tmiRefreshSelectAll.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.check_box;
            this.tmiRefreshSelectAll.Name = "tmiRefreshSelectAll";
            this.tmiRefreshSelectAll.Size = new System.Drawing.Size(223, 22);
            this.tmiRefreshSelectAll.Text = "Select All";
            this.tmiRefreshSelectAll.Click += new System.EventHandler(this.setAllRefreshEnableToolStripMenuItem_Click);
            this.tmiRefreshSelectNone.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.check_box_uncheck;
            this.tmiRefreshSelectNone.Name = "tmiRefreshSelectNone";
            this.tmiRefreshSelectNone.Size = new System.Drawing.Size(223, 22);
            this.tmiRefreshSelectNone.Text = "Select None";
            this.tmiRefreshSelectNone.Click += new System.EventHandler(this.setNoRefreshEnableToolStripMenuItem_Click);
            this.tmiRefreshDeselectBad.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.remove;
            this.tmiRefreshDeselectBad.Name = "tmiRefreshDeselectBad";
            this.tmiRefreshDeselectBad.Size = new System.Drawing.Size(223, 22);
            this.tmiRefreshDeselectBad.Text = "Deselect bad parameters";
            this.tmiRefreshDeselectBad.Click += new System.EventHandler(this.deselectBadParametersToolStripMenuItem_Click);
            this.tmiXMLExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.tmiXMLSelectAll,
                this.tmiXMLSelectNone,
                this.tmiXMLSelectAllWriteable
            });
            this.tmiXMLExport.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.file_export_outline;
            this.tmiXMLExport.Name = "tmiXMLExport";
            this.tmiXMLExport.Size = new System.Drawing.Size(210, 22);
            this.tmiXMLExport.Text = "XML Export";
            this.tmiXMLSelectAll.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.check_box;
            this.tmiXMLSelectAll.Name = "tmiXMLSelectAll";
            this.tmiXMLSelectAll.Size = new System.Drawing.Size(184, 22);
            this.tmiXMLSelectAll.Text = "Select All";
            this.tmiXMLSelectAll.Click += new System.EventHandler(this.tmiXMLSelectAll_Click);
            this.tmiXMLSelectNone.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.check_box_uncheck;
            this.tmiXMLSelectNone.Name = "tmiXMLSelectNone";
            this.tmiXMLSelectNone.Size = new System.Drawing.Size(184, 22);
            this.tmiXMLSelectNone.Text = "Select None";
            this.tmiXMLSelectNone.Click += new System.EventHandler(this.tmiXMLSelectNone_Click);
            this.tmiXMLSelectAllWriteable.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.edit;
            this.tmiXMLSelectAllWriteable.Name = "tmiXMLSelectAllWriteable";
            this.tmiXMLSelectAllWriteable.Size = new System.Drawing.Size(184, 22);
            this.tmiXMLSelectAllWriteable.Text = "Select all writeable";
            this.tmiXMLSelectAllWriteable.Click += new System.EventHandler(this.tmiXMLSelectAllWriteable_Click);
            this.tmiDeveloper.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.tmiDevResetCounters,
                this.tmiDevGenerateRTFtable,
                this.tmiDevSeparator,
                this.tmiDevOpenDataInterfaceSniffer,
                this.tmiDevOpenProtocolEventlog
            });
            this.tmiDeveloper.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.developer;
            this.tmiDeveloper.Name = "tmiDeveloper";
            this.tmiDeveloper.Size = new System.Drawing.Size(210, 22);
            this.tmiDeveloper.Text = "Developer";
            this.tmiDevResetCounters.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.reload;
            this.tmiDevResetCounters.Name = "tmiDevResetCounters";
            this.tmiDevResetCounters.Size = new System.Drawing.Size(349, 22);
            this.tmiDevResetCounters.Text = "Reset counters";
            this.tmiDevResetCounters.Click += new System.EventHandler(this.tmiDevResetCounters_Click);
            this.tmiDevGenerateRTFtable.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.format_list_checkbox;
            this.tmiDevGenerateRTFtable.Name = "tmiDevGenerateRTFtable";
            this.tmiDevGenerateRTFtable.Size = new System.Drawing.Size(349, 22);
            this.tmiDevGenerateRTFtable.Text = "Set RTF Parameter documentation to clipboard";
            this.tmiDevGenerateRTFtable.Click += new System.EventHandler(this.tmiDevGenerateRTFtable_Click);
            this.tmiDevSeparator.Name = "tmiDevSeparator";
            this.tmiDevSeparator.Size = new System.Drawing.Size(346, 6);
            this.tmiDevOpenDataInterfaceSniffer.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.stethoscope;
            this.tmiDevOpenDataInterfaceSniffer.Name = "tmiDevOpenDataInterfaceSniffer";
            this.tmiDevOpenDataInterfaceSniffer.Size = new System.Drawing.Size(349, 22);
            this.tmiDevOpenDataInterfaceSniffer.Text = "Open DataInterface sniffer...";
            this.tmiDevOpenDataInterfaceSniffer.Click += new System.EventHandler(this.tmiDevOpenDataInterfaceSniffer_Click);
            this.tmiDevOpenProtocolEventlog.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.view_list_outline;
            this.tmiDevOpenProtocolEventlog.Name = "tmiDevOpenProtocolEventlog";
            this.tmiDevOpenProtocolEventlog.Size = new System.Drawing.Size(349, 22);
            this.tmiDevOpenProtocolEventlog.Text = "Open ParameterInterface sniffer...";
            this.tmiDevOpenProtocolEventlog.Click += new System.EventHandler(this.tmiDevOpenProtocolEventlog_Click);
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer.IsSplitterFixed = true;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Panel1.Controls.Add(this.objectOverviewDataGrid);
            this.splitContainer.Panel2.Controls.Add(this.pnlControlGroups);
            this.splitContainer.Panel2MinSize = 290;
            this.splitContainer.Size = new System.Drawing.Size(1234, 721);
            this.splitContainer.SplitterDistance = 940;
            this.splitContainer.TabIndex = 5;
            this.objectOverviewDataGrid.AllowUserToAddRows = false;
            this.objectOverviewDataGrid.AllowUserToDeleteRows = false;
            this.objectOverviewDataGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            dataGridViewCellStyle.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.objectOverviewDataGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle;
            this.objectOverviewDataGrid.BackgroundColor = System.Drawing.Color.Gainsboro;
            this.objectOverviewDataGrid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.objectOverviewDataGrid.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.objectOverviewDataGrid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.objectOverviewDataGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.objectOverviewDataGrid.ColumnHeadersHeight = 22;
            this.objectOverviewDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.objectOverviewDataGrid.ContextMenuStrip = this.gridViewContextMenu;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.objectOverviewDataGrid.DefaultCellStyle = dataGridViewCellStyle3;
            this.objectOverviewDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objectOverviewDataGrid.EnableHeadersVisualStyles = false;
            this.objectOverviewDataGrid.Location = new System.Drawing.Point(0, 0);
            this.objectOverviewDataGrid.MultiSelect = false;
            this.objectOverviewDataGrid.Name = "objectOverviewDataGrid";
            this.objectOverviewDataGrid.ReadOnly = true;
            this.objectOverviewDataGrid.RowHeadersVisible = false;
            this.objectOverviewDataGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.objectOverviewDataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.objectOverviewDataGrid.ShowCellErrors = false;
            this.objectOverviewDataGrid.ShowCellToolTips = false;
            this.objectOverviewDataGrid.ShowEditingIcon = false;
            this.objectOverviewDataGrid.ShowRowErrors = false;
            this.objectOverviewDataGrid.Size = new System.Drawing.Size(940, 721);
            this.objectOverviewDataGrid.TabIndex = 4;
            this.objectOverviewDataGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.objectOverviewDataGrid_CellContentClick);
            this.objectOverviewDataGrid.SelectionChanged += new System.EventHandler(this.objectOverviewDataGrid_SelectionChanged);
            this.pnlControlGroups.AutoScroll = true;
            this.pnlControlGroups.Controls.Add(this.grpXML);
            this.pnlControlGroups.Controls.Add(this.lblSpacerParameterRefresh);
            this.pnlControlGroups.Controls.Add(this.grpParameterRefresh);
            this.pnlControlGroups.Controls.Add(this.lblSpacerParameter);
            this.pnlControlGroups.Controls.Add(this.grpParameter);
            this.pnlControlGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlControlGroups.Location = new System.Drawing.Point(0, 0);
            this.pnlControlGroups.Name = "pnlControlGroups";
            this.pnlControlGroups.Size = new System.Drawing.Size(290, 721);
            this.pnlControlGroups.TabIndex = 4;
            this.grpXML.AutoIndent = true;
            this.grpXML.AutoSize = true;
            this.grpXML.BorderColor = System.Drawing.Color.Empty;
            this.grpXML.Controls.Add(this.chkXMLExportSkipNullValues);
            this.grpXML.Controls.Add(this.btnExportToXML);
            this.grpXML.Controls.Add(this.label3);
            this.grpXML.Controls.Add(this.btnImportFromXML);
            this.grpXML.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpXML.Font = new System.Drawing.Font("Segoe UI Semibold", 10f);
            this.grpXML.Location = new System.Drawing.Point(0, 610);
            this.grpXML.Name = "grpXML";
            this.grpXML.Padding = new System.Windows.Forms.Padding(1);
            this.grpXML.Size = new System.Drawing.Size(273, 120);
            this.grpXML.TabIndex = 5;
            this.grpXML.Text = "XML exporting";
            this.chkXMLExportSkipNullValues.AutoSize = true;
            this.chkXMLExportSkipNullValues.Checked = true;
            this.chkXMLExportSkipNullValues.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkXMLExportSkipNullValues.Dock = System.Windows.Forms.DockStyle.Top;
            this.chkXMLExportSkipNullValues.Font = new System.Drawing.Font("Segoe UI", 8.25f);
            this.chkXMLExportSkipNullValues.Location = new System.Drawing.Point(4, 95);
            this.chkXMLExportSkipNullValues.Name = "chkXMLExportSkipNullValues";
            this.chkXMLExportSkipNullValues.Padding = new System.Windows.Forms.Padding(4, 4, 0, 0);
            this.chkXMLExportSkipNullValues.Size = new System.Drawing.Size(262, 21);
            this.chkXMLExportSkipNullValues.TabIndex = 9;
            this.chkXMLExportSkipNullValues.Text = "Skip Null values on export";
            this.toolTipController.SetToolTip(this.chkXMLExportSkipNullValues, "Enable to skip null values on export.\r\nNull values cannot be exported to an XML file.  The export will fail if you try.\r\n\r\nThis function is for convenience, an official export should not need this.");
            this.chkXMLExportSkipNullValues.UseVisualStyleBackColor = true;
            this.btnExportToXML.BackColor = System.Drawing.Color.LightGray;
            this.btnExportToXML.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnExportToXML.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnExportToXML.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExportToXML.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btnExportToXML.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.file_export_outline;
            this.btnExportToXML.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExportToXML.Location = new System.Drawing.Point(4, 68);
            this.btnExportToXML.Name = "btnExportToXML";
            this.btnExportToXML.Size = new System.Drawing.Size(262, 27);
            this.btnExportToXML.TabIndex = 1;
            this.btnExportToXML.Text = "Export values to XML";
            this.toolTipController.SetToolTip(this.btnExportToXML, "Export all selected parameter value to an XML file for distribution");
            this.btnExportToXML.UseVisualStyleBackColor = false;
            this.btnExportToXML.Click += new System.EventHandler(this.btnExportToXML_Click);
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Font = new System.Drawing.Font("Segoe UI", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.label3.Location = new System.Drawing.Point(4, 58);
            this.label3.Name = "label3";
            this.label3.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
            this.label3.Size = new System.Drawing.Size(262, 10);
            this.label3.TabIndex = 19;
            this.btnImportFromXML.BackColor = System.Drawing.Color.LightGray;
            this.btnImportFromXML.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnImportFromXML.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnImportFromXML.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnImportFromXML.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btnImportFromXML.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.file_import_outline;
            this.btnImportFromXML.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnImportFromXML.Location = new System.Drawing.Point(4, 31);
            this.btnImportFromXML.Name = "btnImportFromXML";
            this.btnImportFromXML.Size = new System.Drawing.Size(262, 27);
            this.btnImportFromXML.TabIndex = 2;
            this.btnImportFromXML.Text = "Import values from XML";
            this.toolTipController.SetToolTip(this.btnImportFromXML, "Open an XML file with device values and load this into the current device");
            this.btnImportFromXML.UseVisualStyleBackColor = false;
            this.btnImportFromXML.Click += new System.EventHandler(this.btnImportFromXML_Click);
            this.lblSpacerParameterRefresh.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSpacerParameterRefresh.Font = new System.Drawing.Font("Segoe UI", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblSpacerParameterRefresh.Location = new System.Drawing.Point(0, 590);
            this.lblSpacerParameterRefresh.Name = "lblSpacerParameterRefresh";
            this.lblSpacerParameterRefresh.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
            this.lblSpacerParameterRefresh.Size = new System.Drawing.Size(273, 20);
            this.lblSpacerParameterRefresh.TabIndex = 18;
            this.grpParameterRefresh.AutoIndent = false;
            this.grpParameterRefresh.AutoSize = true;
            this.grpParameterRefresh.BorderColor = System.Drawing.Color.Empty;
            this.grpParameterRefresh.Controls.Add(this.grpForcedRefresher);
            this.grpParameterRefresh.Controls.Add(this.lblSpacerAutomaticRefreshers);
            this.grpParameterRefresh.Controls.Add(this.grpBackgroundRefreshers);
            this.grpParameterRefresh.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpParameterRefresh.Font = new System.Drawing.Font("Segoe UI Semibold", 10f);
            this.grpParameterRefresh.Location = new System.Drawing.Point(0, 353);
            this.grpParameterRefresh.Name = "grpParameterRefresh";
            this.grpParameterRefresh.Padding = new System.Windows.Forms.Padding(1);
            this.grpParameterRefresh.Size = new System.Drawing.Size(273, 237);
            this.grpParameterRefresh.TabIndex = 3;
            this.grpParameterRefresh.Text = "Parameter renewal";
            this.grpForcedRefresher.Controls.Add(this.lblRefreshTimings);
            this.grpForcedRefresher.Controls.Add(this.btnRefreshAllParameters);
            this.grpForcedRefresher.Controls.Add(this.brControl);
            this.grpForcedRefresher.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpForcedRefresher.Font = new System.Drawing.Font("Segoe UI Semibold", 9f);
            this.grpForcedRefresher.Location = new System.Drawing.Point(1, 99);
            this.grpForcedRefresher.Name = "grpForcedRefresher";
            this.grpForcedRefresher.Size = new System.Drawing.Size(271, 137);
            this.grpForcedRefresher.TabIndex = 12;
            this.grpForcedRefresher.TabStop = false;
            this.grpForcedRefresher.Text = "Forced refresher (debug)";
            this.lblRefreshTimings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblRefreshTimings.Font = new System.Drawing.Font("Segoe UI Light", 8.25f, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
            this.lblRefreshTimings.Location = new System.Drawing.Point(3, 71);
            this.lblRefreshTimings.Name = "lblRefreshTimings";
            this.lblRefreshTimings.Size = new System.Drawing.Size(265, 63);
            this.lblRefreshTimings.TabIndex = 12;
            this.lblRefreshTimings.Text = "Statistics will be generated\r\nafter one refresh cycle...";
            this.lblRefreshTimings.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTipController.SetToolTip(this.lblRefreshTimings, "Roughly measured refresh statistics on a full update cycle.\r\nUse to check if the communication speed is up to par.");
            this.btnRefreshAllParameters.BackColor = System.Drawing.Color.LightGray;
            this.btnRefreshAllParameters.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnRefreshAllParameters.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnRefreshAllParameters.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRefreshAllParameters.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btnRefreshAllParameters.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.autorenew;
            this.btnRefreshAllParameters.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRefreshAllParameters.Location = new System.Drawing.Point(3, 44);
            this.btnRefreshAllParameters.Name = "btnRefreshAllParameters";
            this.btnRefreshAllParameters.Size = new System.Drawing.Size(265, 27);
            this.btnRefreshAllParameters.TabIndex = 13;
            this.btnRefreshAllParameters.Text = "Force refresh all";
            this.toolTipController.SetToolTip(this.btnRefreshAllParameters, "Force the manual refresher to do a full cycle on refreshing all parameter values.\r\n\r\nNote: The forced refresher will be started if idle, manually disable it if you are done.");
            this.btnRefreshAllParameters.UseVisualStyleBackColor = false;
            this.btnRefreshAllParameters.Click += new System.EventHandler(this.btnRefreshAllParameters_Click);
            this.brControl.BackColor = System.Drawing.Color.Transparent;
            this.brControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.brControl.EnableToolTips = true;
            this.brControl.Font = new System.Drawing.Font("Segoe UI", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.brControl.Location = new System.Drawing.Point(3, 19);
            this.brControl.Name = "brControl";
            this.brControl.ParameterRefresher = null;
            this.brControl.Size = new System.Drawing.Size(265, 25);
            this.brControl.TabIndex = 14;
            this.brControl.Text = "Forced refresher";
            this.brControl.ToolTip = "This controls an extra (manual) refresher to refresh parameter values.";
            this.lblSpacerAutomaticRefreshers.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSpacerAutomaticRefreshers.Font = new System.Drawing.Font("Segoe UI", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblSpacerAutomaticRefreshers.Location = new System.Drawing.Point(1, 83);
            this.lblSpacerAutomaticRefreshers.Name = "lblSpacerAutomaticRefreshers";
            this.lblSpacerAutomaticRefreshers.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
            this.lblSpacerAutomaticRefreshers.Size = new System.Drawing.Size(271, 16);
            this.lblSpacerAutomaticRefreshers.TabIndex = 17;
            this.grpBackgroundRefreshers.AutoSize = true;
            this.grpBackgroundRefreshers.Controls.Add(this.pnlAllRefreshersControl);
            this.grpBackgroundRefreshers.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpBackgroundRefreshers.Font = new System.Drawing.Font("Segoe UI Semibold", 9f);
            this.grpBackgroundRefreshers.Location = new System.Drawing.Point(1, 25);
            this.grpBackgroundRefreshers.Name = "grpBackgroundRefreshers";
            this.grpBackgroundRefreshers.Size = new System.Drawing.Size(271, 58);
            this.grpBackgroundRefreshers.TabIndex = 13;
            this.grpBackgroundRefreshers.TabStop = false;
            this.grpBackgroundRefreshers.Text = "Automatic refreshers (from application)";
            this.pnlAllRefreshersControl.Controls.Add(this.btnPauseAllRefreshers);
            this.pnlAllRefreshersControl.Controls.Add(this.btnStartAllRefreshers);
            this.pnlAllRefreshersControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlAllRefreshersControl.Location = new System.Drawing.Point(3, 19);
            this.pnlAllRefreshersControl.Name = "pnlAllRefreshersControl";
            this.pnlAllRefreshersControl.Size = new System.Drawing.Size(265, 36);
            this.pnlAllRefreshersControl.TabIndex = 0;
            this.btnPauseAllRefreshers.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnPauseAllRefreshers.BackColor = System.Drawing.Color.LightGray;
            this.btnPauseAllRefreshers.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnPauseAllRefreshers.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPauseAllRefreshers.Font = new System.Drawing.Font("Segoe UI Semilight", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnPauseAllRefreshers.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.control_pause;
            this.btnPauseAllRefreshers.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPauseAllRefreshers.Location = new System.Drawing.Point(135, 9);
            this.btnPauseAllRefreshers.Name = "btnPauseAllRefreshers";
            this.btnPauseAllRefreshers.Size = new System.Drawing.Size(100, 24);
            this.btnPauseAllRefreshers.TabIndex = 12;
            this.btnPauseAllRefreshers.Text = "Pause all";
            this.toolTipController.SetToolTip(this.btnPauseAllRefreshers, "Pause all refreshers from the application");
            this.btnPauseAllRefreshers.UseVisualStyleBackColor = false;
            this.btnPauseAllRefreshers.Click += new System.EventHandler(this.btnPauseAllRefreshers_Click);
            this.btnStartAllRefreshers.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnStartAllRefreshers.BackColor = System.Drawing.Color.LightGray;
            this.btnStartAllRefreshers.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnStartAllRefreshers.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnStartAllRefreshers.Font = new System.Drawing.Font("Segoe UI Semilight", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnStartAllRefreshers.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.control_play;
            this.btnStartAllRefreshers.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnStartAllRefreshers.Location = new System.Drawing.Point(29, 9);
            this.btnStartAllRefreshers.Name = "btnStartAllRefreshers";
            this.btnStartAllRefreshers.Size = new System.Drawing.Size(100, 24);
            this.btnStartAllRefreshers.TabIndex = 11;
            this.btnStartAllRefreshers.Text = "Start all";
            this.toolTipController.SetToolTip(this.btnStartAllRefreshers, "Start all refreshers from the application");
            this.btnStartAllRefreshers.UseVisualStyleBackColor = false;
            this.btnStartAllRefreshers.Click += new System.EventHandler(this.btnStartAllRefreshers_Click);
            this.lblSpacerParameter.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSpacerParameter.Font = new System.Drawing.Font("Segoe UI", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblSpacerParameter.Location = new System.Drawing.Point(0, 333);
            this.lblSpacerParameter.Name = "lblSpacerParameter";
            this.lblSpacerParameter.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
            this.lblSpacerParameter.Size = new System.Drawing.Size(273, 20);
            this.lblSpacerParameter.TabIndex = 19;
            this.grpParameter.AutoIndent = false;
            this.grpParameter.BorderColor = System.Drawing.Color.Empty;
            this.grpParameter.Controls.Add(this.grpParameterValue);
            this.grpParameter.Controls.Add(this.pnlParameterActionButtons);
            this.grpParameter.Controls.Add(this.btnParameterContextMenu);
            this.grpParameter.Controls.Add(this.lblValueAge);
            this.grpParameter.Controls.Add(this.lblValueStatus);
            this.grpParameter.Controls.Add(this.lblSelectedParameter);
            this.grpParameter.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpParameter.Enabled = false;
            this.grpParameter.Font = new System.Drawing.Font("Segoe UI Semibold", 12f);
            this.grpParameter.Location = new System.Drawing.Point(0, 0);
            this.grpParameter.Name = "grpParameter";
            this.grpParameter.Padding = new System.Windows.Forms.Padding(1);
            this.grpParameter.Size = new System.Drawing.Size(273, 333);
            this.grpParameter.TabIndex = 1;
            this.grpParameter.Text = "Parameter";
            this.grpParameterValue.Controls.Add(this.btnEditValueMenu);
            this.grpParameterValue.Controls.Add(this.btnCopyValue);
            this.grpParameterValue.Controls.Add(this.txtParameterWriteValue);
            this.grpParameterValue.Controls.Add(this.btnSetParameterValue);
            this.grpParameterValue.Controls.Add(this.btnForceValue);
            this.grpParameterValue.Controls.Add(this.txtParameterReadValue);
            this.grpParameterValue.Controls.Add(this.label2);
            this.grpParameterValue.Controls.Add(this.btnGetValue);
            this.grpParameterValue.Controls.Add(this.label1);
            this.grpParameterValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpParameterValue.Font = new System.Drawing.Font("Segoe UI Semibold", 8.75f);
            this.grpParameterValue.Location = new System.Drawing.Point(1, 131);
            this.grpParameterValue.Name = "grpParameterValue";
            this.grpParameterValue.Size = new System.Drawing.Size(271, 198);
            this.grpParameterValue.TabIndex = 14;
            this.grpParameterValue.TabStop = false;
            this.grpParameterValue.Text = "Value";
            this.btnEditValueMenu.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.btnEditValueMenu.BackColor = System.Drawing.Color.LightGray;
            this.btnEditValueMenu.ContextMenuStrip = this.parameterValueWriteContextMenu;
            this.btnEditValueMenu.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnEditValueMenu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEditValueMenu.Font = new System.Drawing.Font("Segoe UI Semilight", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnEditValueMenu.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.edit;
            this.btnEditValueMenu.Location = new System.Drawing.Point(244, 97);
            this.btnEditValueMenu.Name = "btnEditValueMenu";
            this.btnEditValueMenu.Padding = new System.Windows.Forms.Padding(2, 0, 5, 0);
            this.btnEditValueMenu.Size = new System.Drawing.Size(23, 23);
            this.btnEditValueMenu.TabIndex = 11;
            this.toolTipController.SetToolTip(this.btnEditValueMenu, "Click for value edit tools");
            this.btnEditValueMenu.UseVisualStyleBackColor = false;
            this.btnEditValueMenu.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnEditValueMenu_MouseClick);
            this.btnCopyValue.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnCopyValue.BackColor = System.Drawing.Color.LightGray;
            this.btnCopyValue.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnCopyValue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCopyValue.Font = new System.Drawing.Font("Segoe UI Semilight", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnCopyValue.Location = new System.Drawing.Point(86, 90);
            this.btnCopyValue.Name = "btnCopyValue";
            this.btnCopyValue.Size = new System.Drawing.Size(98, 24);
            this.btnCopyValue.TabIndex = 10;
            this.btnCopyValue.Text = "↓ Copy value ↓";
            this.toolTipController.SetToolTip(this.btnCopyValue, "Copy the current value to the edit textfield for editing");
            this.btnCopyValue.UseVisualStyleBackColor = false;
            this.btnCopyValue.Click += new System.EventHandler(this.btnCopyValue_Click);
            this.txtParameterWriteValue.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.txtParameterWriteValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtParameterWriteValue.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.txtParameterWriteValue.Location = new System.Drawing.Point(3, 120);
            this.txtParameterWriteValue.Multiline = true;
            this.txtParameterWriteValue.Name = "txtParameterWriteValue";
            this.txtParameterWriteValue.Size = new System.Drawing.Size(264, 48);
            this.txtParameterWriteValue.TabIndex = 0;
            this.toolTipController.SetToolTip(this.txtParameterWriteValue, "Textfield for adjusting value to write to parameter.\r\n\r\nTip: Use the EnumComposer from the edit menu to easily generate string values.");
            this.txtParameterWriteValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtParameterWriteValue_KeyDown);
            this.btnSetParameterValue.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.btnSetParameterValue.BackColor = System.Drawing.Color.LightGray;
            this.btnSetParameterValue.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnSetParameterValue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSetParameterValue.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btnSetParameterValue.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.parameter_value_write;
            this.btnSetParameterValue.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSetParameterValue.Location = new System.Drawing.Point(160, 171);
            this.btnSetParameterValue.Name = "btnSetParameterValue";
            this.btnSetParameterValue.Size = new System.Drawing.Size(107, 23);
            this.btnSetParameterValue.TabIndex = 1;
            this.btnSetParameterValue.Text = "Set (to device)";
            this.btnSetParameterValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTipController.SetToolTip(this.btnSetParameterValue, "Set the value to the device (start a write request)");
            this.btnSetParameterValue.UseVisualStyleBackColor = false;
            this.btnSetParameterValue.Click += new System.EventHandler(this.btnSetParameterValue_Click);
            this.btnForceValue.BackColor = System.Drawing.Color.LightGray;
            this.btnForceValue.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnForceValue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnForceValue.Font = new System.Drawing.Font("Segoe UI Light", 8.25f, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
            this.btnForceValue.Location = new System.Drawing.Point(3, 168);
            this.btnForceValue.Name = "btnForceValue";
            this.btnForceValue.Size = new System.Drawing.Size(73, 21);
            this.btnForceValue.TabIndex = 8;
            this.btnForceValue.Text = "Force cache";
            this.btnForceValue.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.toolTipController.SetToolTip(this.btnForceValue, "Force the local cache to this value.\r\nThis will NOT change the value on the device and is for PC testing purposes.");
            this.btnForceValue.UseVisualStyleBackColor = false;
            this.btnForceValue.Click += new System.EventHandler(this.btnForceValue_Click);
            this.txtParameterReadValue.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.txtParameterReadValue.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.txtParameterReadValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtParameterReadValue.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.txtParameterReadValue.Location = new System.Drawing.Point(3, 36);
            this.txtParameterReadValue.Multiline = true;
            this.txtParameterReadValue.Name = "txtParameterReadValue";
            this.txtParameterReadValue.ReadOnly = true;
            this.txtParameterReadValue.Size = new System.Drawing.Size(264, 48);
            this.txtParameterReadValue.TabIndex = 4;
            this.toolTipController.SetToolTip(this.txtParameterReadValue, "Current value of the parameter");
            this.txtParameterReadValue.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.txtParameterReadValue_MouseDoubleClick);
            this.label2.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label2.Location = new System.Drawing.Point(5, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 14);
            this.label2.TabIndex = 7;
            this.label2.Text = "Read:";
            this.btnGetValue.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.btnGetValue.BackColor = System.Drawing.Color.LightGray;
            this.btnGetValue.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnGetValue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnGetValue.Font = new System.Drawing.Font("Segoe UI Light", 8.25f, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
            this.btnGetValue.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.parameter_value_cache_refresh;
            this.btnGetValue.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnGetValue.Location = new System.Drawing.Point(217, 14);
            this.btnGetValue.Name = "btnGetValue";
            this.btnGetValue.Size = new System.Drawing.Size(50, 23);
            this.btnGetValue.TabIndex = 5;
            this.btnGetValue.Text = "Get";
            this.btnGetValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.toolTipController.SetToolTip(this.btnGetValue, "Reload the value from the local cache to the text field");
            this.btnGetValue.UseVisualStyleBackColor = false;
            this.btnGetValue.Click += new System.EventHandler(this.btnGetValue_Click);
            this.label1.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label1.Location = new System.Drawing.Point(5, 105);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Write:";
            this.pnlParameterActionButtons.Controls.Add(this.btnDragHook);
            this.pnlParameterActionButtons.Controls.Add(this.btnRefreshSelectedParameter);
            this.pnlParameterActionButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlParameterActionButtons.Location = new System.Drawing.Point(1, 101);
            this.pnlParameterActionButtons.Margin = new System.Windows.Forms.Padding(0);
            this.pnlParameterActionButtons.Name = "pnlParameterActionButtons";
            this.pnlParameterActionButtons.Size = new System.Drawing.Size(271, 30);
            this.pnlParameterActionButtons.TabIndex = 18;
            this.btnDragHook.BackColor = System.Drawing.Color.White;
            this.btnDragHook.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDragHook.FlatAppearance.BorderColor = System.Drawing.Color.Gainsboro;
            this.btnDragHook.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDragHook.Font = new System.Drawing.Font("Segoe UI", 8.25f, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
            this.btnDragHook.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.chart_line;
            this.btnDragHook.Location = new System.Drawing.Point(239, 0);
            this.btnDragHook.Name = "btnDragHook";
            this.btnDragHook.Size = new System.Drawing.Size(28, 28);
            this.btnDragHook.TabIndex = 10;
            this.toolTipController.SetToolTip(this.btnDragHook, "Drag handle to drop a parameter in a charting window.\r\nDouble-click to open chart in new charting window");
            this.btnDragHook.UseVisualStyleBackColor = false;
            this.btnDragHook.Click += new System.EventHandler(this.btnDragHook_Click);
            this.btnDragHook.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btnDragHook_MouseMove);
            this.btnRefreshSelectedParameter.BackColor = System.Drawing.Color.LightGray;
            this.btnRefreshSelectedParameter.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnRefreshSelectedParameter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRefreshSelectedParameter.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btnRefreshSelectedParameter.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.parameter_value_read;
            this.btnRefreshSelectedParameter.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRefreshSelectedParameter.Location = new System.Drawing.Point(3, 0);
            this.btnRefreshSelectedParameter.Name = "btnRefreshSelectedParameter";
            this.btnRefreshSelectedParameter.Size = new System.Drawing.Size(232, 28);
            this.btnRefreshSelectedParameter.TabIndex = 11;
            this.btnRefreshSelectedParameter.Text = "Read (from device)";
            this.toolTipController.SetToolTip(this.btnRefreshSelectedParameter, "Forcably request a new value from the device");
            this.btnRefreshSelectedParameter.UseVisualStyleBackColor = false;
            this.btnRefreshSelectedParameter.Click += new System.EventHandler(this.btnRefreshParameter_Click);
            this.btnParameterContextMenu.BackColor = System.Drawing.Color.Transparent;
            this.btnParameterContextMenu.ContextMenuStrip = this.parameterContextMenu;
            this.btnParameterContextMenu.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnParameterContextMenu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnParameterContextMenu.Font = new System.Drawing.Font("Segoe UI Light", 8.25f, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
            this.btnParameterContextMenu.Image = global::Selravo.ParameterInterface.GUI.Properties.Resources.menu_dots;
            this.btnParameterContextMenu.Location = new System.Drawing.Point(244, 1);
            this.btnParameterContextMenu.Name = "btnParameterContextMenu";
            this.btnParameterContextMenu.Size = new System.Drawing.Size(28, 28);
            this.btnParameterContextMenu.TabIndex = 12;
            this.toolTipController.SetToolTip(this.btnParameterContextMenu, "Reload the value from the local cache to the text field");
            this.btnParameterContextMenu.UseVisualStyleBackColor = false;
            this.btnParameterContextMenu.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnParameterContextMenu_MouseClick);
            this.lblValueAge.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblValueAge.Font = new System.Drawing.Font("Segoe UI Semilight", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblValueAge.Location = new System.Drawing.Point(1, 85);
            this.lblValueAge.Name = "lblValueAge";
            this.lblValueAge.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblValueAge.Size = new System.Drawing.Size(271, 16);
            this.lblValueAge.TabIndex = 15;
            this.lblValueAge.Text = "Last value: <Unknown>";
            this.toolTipController.SetToolTip(this.lblValueAge, "Age of the value counter, resets when a new value is received");
            this.lblValueStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblValueStatus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblValueStatus.Font = new System.Drawing.Font("Segoe UI", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblValueStatus.Location = new System.Drawing.Point(1, 69);
            this.lblValueStatus.Name = "lblValueStatus";
            this.lblValueStatus.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblValueStatus.Size = new System.Drawing.Size(271, 16);
            this.lblValueStatus.TabIndex = 9;
            this.lblValueStatus.Text = "Status: <Unknown>";
            this.toolTipController.SetToolTip(this.lblValueStatus, "Current status of the parameter (Should be \"OK\")");
            this.lblSelectedParameter.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSelectedParameter.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.lblSelectedParameter.Location = new System.Drawing.Point(1, 29);
            this.lblSelectedParameter.Name = "lblSelectedParameter";
            this.lblSelectedParameter.Size = new System.Drawing.Size(271, 40);
            this.lblSelectedParameter.TabIndex = 2;
            this.lblSelectedParameter.Text = "Click on parameter\r\nTo select";
            this.lblSelectedParameter.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.tmrGUIUpdate.Enabled = true;
            this.tmrGUIUpdate.Interval = 1000;
            this.tmrGUIUpdate.Tick += new System.EventHandler(this.tmrGUIUpdate_Tick);
            this.toolTipController.AutoPopDelay = 30000;
            this.toolTipController.InitialDelay = 300;
            this.toolTipController.ReshowDelay = 100;
            this.toolTipController.ToolTipTitle = "Information";
            this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            base.ClientSize = new System.Drawing.Size(1234, 721);
            base.Controls.Add(this.splitContainer);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            base.Icon = (System.Drawing.Icon)componentResourceManager.GetObject("$this.Icon");
            this.MinimumSize = new System.Drawing.Size(640, 480);
            base.Name = "frmParameterOverview";
            this.Text = "<Device> - Parameter Overview";
            base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmParameterOverview_FormClosing);
            this.gridViewContextMenu.ResumeLayout(false);
            this.parameterContextMenu.ResumeLayout(false);
            this.parameterValueWriteContextMenu.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.splitContainer).EndInit();
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.objectOverviewDataGrid).EndInit();
            this.pnlControlGroups.ResumeLayout(false);
            this.pnlControlGroups.PerformLayout();
            this.grpXML.ResumeLayout(false);
            this.grpXML.PerformLayout();
            this.grpParameterRefresh.ResumeLayout(false);
            this.grpParameterRefresh.PerformLayout();
            this.grpForcedRefresher.ResumeLayout(false);
            this.grpBackgroundRefreshers.ResumeLayout(false);
            this.pnlAllRefreshersControl.ResumeLayout(false);
            this.grpParameter.ResumeLayout(false);
            this.grpParameterValue.ResumeLayout(false);
            this.grpParameterValue.PerformLayout();
            this.pnlParameterActionButtons.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// The wrapper shown in the Parameter panel, or null when nothing is selected. Its
        /// Parameter is the only one carrying this form's NewValueEvent and NewStatusEvent
        /// handlers.
        /// </summary>
        private ParameterOverviewItem selectedParameterWrapper;

        /// <summary>
        /// Visibility flags and the optional xmlSignKey. Set once in the constructor and read again
        /// in menu, export and import handlers.
        /// </summary>
        private Selravo.ParameterInterface.GUI.Forms.ParameterOverview.ParameterOverview.Settings _settings;

        /// <summary>
        /// Supplies the grid list, the monitored devices, wrapper lookup and the interface
        /// controller. Disposed when the form closes.
        /// </summary>
        private Selravo.ParameterInterface.GUI.Forms.ParameterOverview.ParameterOverview _parameterOverview;

        /// <summary>
        /// Opens the event log, chart and sniffer windows, and closes them all first thing in
        /// FormClosing.
        /// </summary>
        private RalvoLix.Forms.ChildFormManager _childFormManager;

        /// <summary>
        /// Refreshes the parameters whose RefreshEnabled is set. Created in the constructor, shared
        /// with brControl, and disposed on close.
        /// </summary>
        private Selravo.ParameterInterface.ParameterOperation.ParameterRefresher _forcedParameterRefresher;

        /// <summary>
        /// True while the user is ticking composer items. It makes non-forced re-ticks return
        /// early. Set, Force, Get, Copy and Clear end it, and so do forced re-ticks.
        /// </summary>
        private volatile bool _enumBuilderEditActive;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Bound to globalParameterList; its columns are looked up by bound property name.
        /// </summary>
        private ModernDataGridView objectOverviewDataGrid;

        private SplitContainer splitContainer;

        private ModernGroupBox grpParameter;

        private Label lblSelectedParameter;

        private Button btnSetParameterValue;

        private TextBox txtParameterWriteValue;

        private Label label2;

        private Label label1;

        private Button btnGetValue;

        private TextBox txtParameterReadValue;

        private Button btnForceValue;

        private Label lblValueStatus;

        private Button btnDragHook;

        private ContextMenuStrip gridViewContextMenu;

        private ToolStripMenuItem tmiRefreshSelectAll;

        private ToolStripMenuItem tmiRefreshSelectNone;

        private ModernGroupBox grpParameterRefresh;

        private GroupBox grpForcedRefresher;

        private Label lblRefreshTimings;

        private ToolStripMenuItem tmiRefreshDeselectBad;

        private Panel pnlControlGroups;

        private ModernGroupBox grpXML;

        private Button btnImportFromXML;

        private Button btnExportToXML;

        private Button btnRefreshSelectedParameter;

        private ToolStripMenuItem tmiXMLSelectAll;

        private ToolStripMenuItem tmiXMLSelectNone;

        private ToolStripMenuItem tmiXMLSelectAllWriteable;

        /// <summary>
        /// Holds the Start all and Pause all panel plus the per-device refresher controls added at
        /// run time.
        /// </summary>
        private GroupBox grpBackgroundRefreshers;

        private GroupBox grpParameterValue;

        private Button btnCopyValue;

        /// <summary>
        /// Decides whether null values are skipped on export. It is visible and checked only in
        /// developer mode.
        /// </summary>
        private CheckBox chkXMLExportSkipNullValues;

        private Button btnEditValueMenu;

        private ContextMenuStrip parameterValueWriteContextMenu;

        private ToolStripMenuItem clearToolStripMenuItem;

        private ToolStripSeparator toolStripSeparator1;

        /// <summary>
        /// Its dropdown is rebuilt on each selection from the parameter's EnumValues, and disabled
        /// when there are none.
        /// </summary>
        private ToolStripMenuItem enumValueToolStripMenuItem;

        private Label lblValueAge;

        private Button btnRefreshAllParameters;

        private Label lblSpacerAutomaticRefreshers;

        /// <summary>
        /// Drives the age label once per second, and only while a parameter is selected.
        /// </summary>
        private System.Windows.Forms.Timer tmrGUIUpdate;

        private ToolTip toolTipController;

        private ToolStripMenuItem tmiFitColumns;

        private ToolStripMenuItem tmiForceRefresh;

        private ToolStripMenuItem tmiXMLExport;

        private ToolStripLabel tmiLabelWindow;

        private ToolStripMenuItem tmiNewChartingWindow;

        private ToolStripMenuItem tmiDeveloper;

        private ToolStripLabel tmiLabelTools;

        private ToolStripMenuItem tmiDevResetCounters;

        private ToolStripMenuItem tmiDevGenerateRTFtable;

        private Label lblSpacerParameterRefresh;

        private Label lblSpacerParameter;

        /// <summary>
        /// Start and stop control for _forcedParameterRefresher, set in the constructor.
        /// </summary>
        private ParameterRefresherControl brControl;

        private Panel pnlAllRefreshersControl;

        private Button btnPauseAllRefreshers;

        private Button btnStartAllRefreshers;

        private ToolStripMenuItem tmiDevOpenProtocolEventlog;

        private Label label3;

        private Button btnParameterContextMenu;

        private ContextMenuStrip parameterContextMenu;

        private ToolStripMenuItem tmiOpenParameterEventlog;

        private ToolStripMenuItem tmiParameter;

        private ToolStripMenuItem tmiParameterWriteValue;

        private Panel pnlParameterActionButtons;

        private ToolStripMenuItem tmiParameterOpenChart;

        private ToolStripSeparator tmiDevSeparator;

        private ToolStripMenuItem tmiDevOpenDataInterfaceSniffer;
    }
}
