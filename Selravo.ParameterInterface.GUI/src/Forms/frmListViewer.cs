using Selravo.DataTypes.DotNet;
using MelroVel.Helper;
using RalvoLix.Helper;
using Selravo.ParameterInterface.Device.Function;
using Selravo.ParameterInterface.GUI.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Selravo.ParameterInterface.GUI.Forms
{
    /// <summary>
    /// Shows list entries and provides options to delete them from the device
    /// </summary>
    public partial class frmListViewer : Form
    {
        /// <summary>
        /// Never reassigned after construction. The form subscribes to its events and unsubscribes
        /// on close, so the reader can outlive the window.
        /// </summary>
        private ListReader _listReader;
        private ListDisplayConfig _displaySettings;
        private bool _advancedView;
        private bool _advancedViewShowEntryIndexAndStatus;

        private bool formProgressState = false;

        /// <summary>
        /// Null displaySettings falls back to defaults. With StartLoadingOnOpen the constructor
        /// also starts a load, which continues after the constructor returns.
        /// </summary>
        public frmListViewer(ListReader listReader, ListDisplayConfig displaySettings = null, bool advancedView = false)
        {
            _listReader = listReader;
            _advancedView = advancedView;
            if (advancedView == false)
            {
                _advancedViewShowEntryIndexAndStatus = false;
            }

            // Defaults give a 480x320 window sorted by EntryIndex ascending, with nothing hidden
            // and left-aligned values.
            if(displaySettings != null)
            {
                _displaySettings = displaySettings;
            }
            else
            {
                _displaySettings = new ListDisplayConfig();
            }

            //Do a temporary override of the thread synchronization context so that SortableThreadedBindingList will operate in the context of this window (in case then are used).
            try
            {
                // A null ListData throws here. The empty catch then leaves the list without a
                // context override.
                var listType = _listReader.ListData.GetType();

                //Check if the ListData as set in the listReader is the right type to support threaded operations on the underlying list (and their instability is acceptable - see documentation)
                if (listType.IsGenericType && (listType.GetGenericTypeDefinition() == typeof(SortableThreadedBindingList<>)))
                {
                    // Reflection is used because the element type of the generic list is not known
                    // here. SynchronizationContext.Current is whatever context the constructing
                    // thread has, so this only targets this window when the form is created on its
                    // UI thread.
                    _listReader.ListData.GetType().GetProperty("SynchronizationContext").SetValue(_listReader.ListData, SynchronizationContext.Current, null);
                }
            }
            catch
            {

            }

            InitializeComponent();

            // Set after InitializeComponent so the configured size overrides the designer
            // ClientSize.
            Width = _displaySettings.WindowWidth;
            Height = _displaySettings.WindowHeight;
            // A null, empty or whitespace title falls back to the list name from the reader
            // settings.
            if (!string.IsNullOrWhiteSpace(_displaySettings.WindowTitle))
            {
                Text = _displaySettings.WindowTitle;
            }
            else
            {
                Text = _listReader.Settings.ListName;
            }

            //Subscribe to changes in the list and operation progress status
            _listReader.ListChangedEvent += _listReader_ListChangedEvent;
            _listReader.NewListStatusEvent += _listReader_NewListStatusEvent;
            

            // forceSet is needed because formProgressState starts false. Without it this call
            // would return early and leave the designer state showing: spinner image, visible
            // progress bar and all menu items.
            SetGUIOperationInProgress(false, true);
            // Events only fire on change, so both handlers are called directly to show whatever
            // data and status the reader already has.
            _listReader_ListChangedEvent(_listReader);
            _listReader_NewListStatusEvent(_listReader, new ListReader.ListReaderStatusEventArgs(_listReader.Status, 0, 0, 0));

            // Growing incremental lists only fetch entries not yet loaded. Other lists always
            // reload in full.
            if (_displaySettings.StartLoadingOnOpen)
            {
                if (_listReader.Settings.IsGrowingIncremental)
                {
                    // null sender and args are fine because the click handlers ignore both. The
                    // async void handler returns at its first await, so the constructor does not
                    // wait for the load.
                    loadNewEntriesToolStripMenuItem_Click(null, null);
                }
                else
                {
                    reloadFullListToolStripMenuItem_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Serializable class used for collecting display config for this form, used in serializable form configs
        /// </summary>
        [Serializable]
        public class ListDisplayConfig
        {
            /// <summary>
            /// Null or whitespace shows the list name instead.
            /// </summary>
            public string WindowTitle = null;
            public int WindowWidth = 480;
            public int WindowHeight = 320;
            public bool StartLoadingOnOpen = true;
            public bool CenterAllValues = false;
            /// <summary>
            /// Names not present in the bound data are skipped. Hidden columns are also left out of
            /// the CSV export.
            /// </summary>
            public List<string> HideColumns = null;
            /// <summary>
            /// Sorting still works on a hidden column because it stays in the grid. An empty string
            /// disables sorting, and a name not found in the grid skips it.
            /// </summary>
            public string SortByColumn = "EntryIndex";
            public bool SortColumnAscending = true;
        }

        #region Form events

        /// <summary>
        /// Clearing the context sends list notifications back to the list's default handling, so
        /// they no longer go to this closed window. Unsubscribing stops the handlers from touching
        /// disposed controls.
        /// </summary>
        private void frmListViewer_FormClosed(object sender, FormClosedEventArgs e)
        {
            //Do some cleanup stuff: remove temporary sync context override used for SortableThreadedBindingList<>, abort any pending operation here, unsubscribe to events (these actions also all take place in the ListReaders Dispose functions)

            //Revert temporary context override
            try
            {
                var listType = _listReader.ListData.GetType();

                //Check if the ListData as set in the listReader is the right type to support threaded operations
                if (listType.IsGenericType && (listType.GetGenericTypeDefinition() == typeof(SortableThreadedBindingList<>)))
                {
                    //Revert SyncContext to default (null)
                    _listReader.ListData.GetType().GetProperty("SynchronizationContext").SetValue(_listReader.ListData, null, null);
                }
            }
            catch
            {

            }


            //Abort stuff
            try
            {
                // Stops a load still running when the window closes.
                _listReader.AbortOperation();

                //Unsubscribe to ListReader events
                _listReader.ListChangedEvent -= _listReader_ListChangedEvent;
                _listReader.NewListStatusEvent -= _listReader_NewListStatusEvent;
            }
            catch
            {

            }
        }

        #endregion Form events

        /// <summary>
        /// Shows or hides the user instruction label on the form, use null text to hide it
        /// </summary>
        /// <param name="text"></param>
        private void SetUserInstruction(string text = null)
        {
            // Null, empty and whitespace text all hide the label.
            if (!string.IsNullOrWhiteSpace(text))
            {
                lblUserInstruction.Text = text;
                lblUserInstruction.Visible = true;
                // The label overlaps the grid, so it must be brought forward to be seen.
                lblUserInstruction.BringToFront();
                lblUserInstruction.Invalidate();
            }
            else
            {
                lblUserInstruction.Visible = false;
            }
        }

        #region ListReader events


        /// <summary>
        /// The list reader reported a new status (idle, error, or busy with an operation).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _listReader_NewListStatusEvent(ListReader sender, ListReader.ListReaderStatusEventArgs e)
        {
            //Invoke on GUI thread
            listViewDataGrid.InvokeIfRequired(delegate
            {
                try
                {
                    // All exceptions in this delegate are swallowed. A failure part-way leaves the
                    // status display partly updated.
                    if (e.Status == ListReader.ListStatus.IDLE)
                    {
                        SetGUIOperationInProgress(false);
                        lblStatusText.Text = "";

                        //Show or hide the action instruction label based on the current list data
                        if (_listReader.RemoteListSize == 0)
                        {
                            SetUserInstruction("No list data is available");
                        }
                        else
                        {
                            SetUserInstruction(null);
                        }

                        //Resort
                        if (_displaySettings.SortByColumn != string.Empty && listViewDataGrid.Columns[_displaySettings.SortByColumn] != null)
                        {
                            ListSortDirection listSortDirection = ListSortDirection.Descending;
                            if (_displaySettings.SortColumnAscending == true)
                                listSortDirection = ListSortDirection.Ascending;
                            else
                                listSortDirection = ListSortDirection.Descending;

                            listViewDataGrid.Sort(listViewDataGrid.Columns[_displaySettings.SortByColumn], listSortDirection);
                        }

                        listViewDataGrid.AutoSizeColumnsToContent();
                    }
                    else if (e.Status == ListReader.ListStatus.ERROR)
                    {
                        SetGUIOperationInProgress(false);
                        // Set after SetGUIOperationInProgress(false) so the error icon replaces
                        // the check icon that call sets.
                        picLoadingSpinner.Image = Resources.close_octagon_outline;

                        SetUserInstruction(null);

                        lblStatusText.Text = "Error during list reading, displayed data may be incomplete.";
                    }
                    else
                    {
                        SetGUIOperationInProgress(true);

                        SetUserInstruction(null);

                        switch (e.Status)
                        {
                            case ListReader.ListStatus.READING_SIZE:
                                lblStatusText.Text = "Reading list size...";
                                // Value is reset before Maximum drops to 1 so it stays in range.
                                // This shows an empty bar for phases without an entry count.
                                prgLoadingStatusBar.Value = 0;
                                prgLoadingStatusBar.Maximum = 1;
                                break;

                            case ListReader.ListStatus.ERASING:
                                lblStatusText.Text = "Erasing list on device...";
                                prgLoadingStatusBar.Value = 0;
                                prgLoadingStatusBar.Maximum = 1;
                                break;

                            case ListReader.ListStatus.REFRESHING:
                                lblStatusText.Text = "Refreshing list on device...";
                                prgLoadingStatusBar.Value = 0;
                                prgLoadingStatusBar.Maximum = 1;
                                break;

                            default:
                                // Example: entry 10 of a remote size of 25 shows "Loading list
                                // data: 10/25" and fills the bar 10 of 25.
                                lblStatusText.Text = "Loading list data: " + e.CurrentEntryIndex + @"/" + _listReader.RemoteListSize;
                                prgLoadingStatusBar.Maximum = (int)_listReader.RemoteListSize;

                                //Only update the progress bar if there are fewer entries loaded than expected for the current operation - otherwise it could go to 101% on a refresh list
                                if (_listReader.ListData.Count < prgLoadingStatusBar.Maximum)
                                {
                                    // ProgressBar.Value throws outside 0..Maximum. That would land
                                    // in the catch below and skip the retry text.
                                    prgLoadingStatusBar.Value = (int)e.CurrentEntryIndex;
                                }
                                break;
                        }

                        //Show retry count in advanced mode
                        if (_advancedView == true)
                        {
                            if (e.RetryNumber > 0)
                            {
                                // Example: the second of five retries appends " (Retry: 2/5)".
                                lblStatusText.Text += @" (Retry: " + e.RetryNumber + @"/" + e.MaximumRetryNumber + @")";
                            }
                        }

                    }
                }
                catch
                {

                }
            });
        }

        /// <summary>
        /// Sets the interaction controls on the form based on the current progress state of the list reader, workaround to buttons overflowing to the statusbar possibly hiding the progress text
        /// </summary>
        /// <param name="progress"></param>
        private void SetGUIOperationInProgress(bool progress, bool forceSet = false)
        {
            // Repeated status events with the same busy state skip the relayout and menu updates.
            if (progress == formProgressState && !forceSet)
            {
                //Do nothing
                return;
            }
            formProgressState = progress;
            if (progress == true)
            {
                //Show the progess bar
                prgLoadingStatusBar.Visible = true;

                // At designer sizes: 22 + 150 + 3 = 175 for Left, and 436 - 175 = 261 for Width.
                lblStatusText.Left = prgLoadingStatusBar.Left + prgLoadingStatusBar.Width + 3;
                lblStatusText.Width = pnlStatus.Width - lblStatusText.Left;
                picLoadingSpinner.Image = Resources.loading_spinner_circle_small;
            }
            else
            {
                //Hide the progress bar
                prgLoadingStatusBar.Visible = false;

                // At designer sizes: 3 + 16 + 3 = 22 for Left, and 436 - 22 = 414 for Width.
                lblStatusText.Left = picLoadingSpinner.Left + picLoadingSpinner.Width + 3;
                lblStatusText.Width = pnlStatus.Width - lblStatusText.Left;
                picLoadingSpinner.Image = Resources.check;
            }

            // While busy, only Abort is offered. Every other action is hidden until the reader is
            // idle again.
            toolStripMenuItemAbortListReading.Visible = progress;
            reloadFullListToolStripMenuItem.Visible = !progress;
            loadNewEntriesToolStripMenuItem.Visible = (!progress && _listReader.Settings.IsGrowingIncremental);
            toolStripSeparatorEraseOrRefresh.Visible = (_listReader.Settings.IsDeviceEraseable || _listReader.Settings.IsDeviceRefreshable) && !progress;
            eraseOnDeviceListToolStripMenuItem.Visible = _listReader.Settings.IsDeviceEraseable && !progress;
            refreshOnDeviceToolStripMenuItem.Visible = _listReader.Settings.IsDeviceRefreshable && !progress;
            toolStripSeparatorAdvanced.Visible = _advancedView && !progress;
            toolStripMenuExportToCSV.Visible = _advancedView && !progress;
            toolStripMenuShowIndexAndStatus.Visible = _advancedView && !progress;

            pnlStatus.Invalidate();
        } 

        /// <summary>
        /// The list data has changed, update the datagridview object
        /// </summary>
        /// <param name="sender"></param>
        private void _listReader_ListChangedEvent(ListReader sender)
        {
            //Invoke on GUI thread
            listViewDataGrid.InvokeIfRequired(delegate
            {
                try
                {
                    //Only bind once at the start
                    if (_listReader.ListData == null || _listReader.ListData.Count == 0)
                    {
                        if (listViewDataGrid.DataSource != null)
                        {
                            //Clear the list
                            listViewDataGrid.DataMember = null;
                            listViewDataGrid.DataSource = null;

                            listViewDataGrid.ResetBindings();
                        }
                    }
                    else
                    {
                        //Bind only when there is no data source yet, the whole datasource rebinding is not happening after any change in the loaded list anymore.
                        if (listViewDataGrid.DataSource == null)
                        {
                            // Column visibility, hiding and alignment are only applied here at
                            // bind time. Later toggles go through
                            // toolStripMenuShowIndexAndStatus_Click.
                            listViewDataGrid.BindToPropertyDescriptedList(_listReader.ListData, true);

                            try
                            {
                                // The indexer returns null when the list has no such column. The
                                // resulting exception is swallowed so binding continues.
                                listViewDataGrid.Columns["EntryIndex"].Visible = _advancedViewShowEntryIndexAndStatus;

                            }
                            catch
                            {

                            }

                            try
                            {
                                listViewDataGrid.Columns["EntryStatus"].Visible = _advancedViewShowEntryIndexAndStatus;

                            }
                            catch
                            {

                            }

                            //Iterate through HideColumns and set to not visible to hide any columns by name
                            if (_displaySettings.HideColumns != null)
                            {
                                foreach (string columnName in _displaySettings.HideColumns)
                                {
                                    try
                                    {
                                        listViewDataGrid.Columns[columnName].Visible = false;
                                    }
                                    catch
                                    {

                                    }
                                }
                            }

                            //Set Column alignment
                            foreach (DataGridViewColumn column in listViewDataGrid.Columns)
                            {
                                if (_displaySettings.CenterAllValues)
                                {
                                    column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                                }
                                else
                                {
                                    column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                                }
                            }


                            //After binding, resize columns - this function doesn't seemt o effect the databound version, so needed to be executed here
                            listViewDataGrid.AutoSizeColumnsToContent();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are only written to the console, and the grid keeps its previous
                    // binding.
                    Console.WriteLine(this.GetType().Name + @" - " + System.Reflection.MethodBase.GetCurrentMethod().Name + @" - Exception: " + ex.Message);
                }
            });
        }

        #endregion ListReader events

        #region Form control events

        /// <summary>
        /// Handles the opening of the "..." menu with actions
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void formContextMenu_Opening(object sender, CancelEventArgs e)
        {
            //Show the latest state of the index and status visible toggle (can be toggled on the datagridview view itself with the context menu there but showhide doesn't always update this way)
            toolStripMenuShowIndexAndStatus.Checked = _advancedViewShowEntryIndexAndStatus;
            
        }

        private async void reloadFullListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Reader exceptions are swallowed here. An exception escaping an async void
                // handler would be rethrown on the UI context.
                await _listReader.ReadListFromDevice();
            }
            catch
            {

            }
        }

        private void toolStripMenuItemAbortListReading_Click(object sender, EventArgs e)
        {
            try
            {
                _listReader.AbortOperation();
            }
            catch
            {

            }
        }

        private async void eraseOnDeviceListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var result = MessageBox.Show("Lijst data op apparaat verwijderen?",
                "Lijst verwijderen", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            // Only an explicit Yes erases.
            if (result == DialogResult.Yes)
            {
                try
                {
                    //Erase list on device and reset and reload our local list data
                    await _listReader.EraseListOnDevice();
                }
                catch
                {

                }
            }
        }

        private async void loadNewEntriesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                //Read new entries from device
                await _listReader.ReadNewEntriesFromDevice();
            }
            catch
            {

            }
        }

        private void btnMenu_Click(object sender, EventArgs e)
        {
            //Show the menu
            formContextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
        }


        /// <summary>
        /// Exports the contents of the listView to a csv file. Code based on
        /// https://stackoverflow.com/questions/13754516/writing-to-csv-file-from-datagridview-c-sharp
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripMenuExportToCSV_Click(object sender, EventArgs e)
        {
            // An empty list gives a message instead of a dialog. RowCount is checked again below
            // because the grid may hold no rows.
            if (_listReader.ListData.Count == 0)
            {
                MessageBox.Show("Lijst is leeg, geen data om te exporteren", "Lijst leeg", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            SaveFileDialog csvFileSaveDialog = new SaveFileDialog();
            csvFileSaveDialog.Filter = "CSV File|*.csv";
            csvFileSaveDialog.Title = "Save as CSV Data";
            try
            {
                if (csvFileSaveDialog.ShowDialog() == DialogResult.OK && listViewDataGrid.RowCount > 0)
                {
                    string value = "";
                    DataGridViewRow dr = new DataGridViewRow();
                    System.IO.StreamWriter csvFile = new System.IO.StreamWriter(csvFileSaveDialog.FileName);

                    // Deferred query, evaluated again for every row. Ordering by DisplayIndex
                    // keeps header and cells in the on-screen column order.
                    var columns = from c in listViewDataGrid.Columns.Cast<DataGridViewColumn>()
                                  where c.Visible == true
                                  orderby c.DisplayIndex
                                  select c;

                    //Create header
                    string headerLine = "";
                    bool first = true;

                    //Build the header line from the visible columns
                    foreach (var column in columns)
                    {
                        if (column.Visible == true)
                        {
                            if (!first)
                            {
                                headerLine += ";";
                            }
                            first = false;

                            headerLine += column.HeaderText;
                        }
                    }

                    //output to file
                    csvFile.WriteLine(headerLine);

                    //Create and add rows
                    for (int i = 0; i <= listViewDataGrid.Rows.Count - 1; i++)
                    {
                        try
                        {
                            string line = "";
                            // A row that throws is skipped without writing a partial line.
                            dr = listViewDataGrid.Rows[i];
                            first = true;

                            //Build the rowline from the visible columns
                            foreach (var column in columns)
                            {
                                if (column.Visible == true)
                                {
                                    if (!first)
                                    {
                                        line += ";";
                                    }
                                    first = false;

                                    try
                                    {
                                        // Cells are addressed by column.Index, the collection
                                        // position, not by DisplayIndex.
                                        value = dr.Cells[column.Index].Value?.ToString();
                                    }
                                    catch
                                    {
                                        value = null;
                                    }
                                    if (value == null)
                                    {
                                        value = "";
                                    }

                                    // ';' is the field separator, so it is replaced in values.
                                    // Example: "a;b" becomes "a b". Line breaks are replaced so
                                    // each row stays on one line.
                                    value = value.Replace(';', ' ');
                                    value = value.Replace(Environment.NewLine, " ");
                                    line += value;
                                }
                            }

                            //output to file
                            csvFile.WriteLine(line);
                        }
                        catch
                        {

                        }
                    }

                    csvFile.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Een fout is opgetreden tijdens het exporteren van CSV bestand:" + Environment.NewLine + Environment.NewLine + ex.Message, "Fout tijdens CSV export", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void toolStripMenuShowIndexAndStatus_Click(object sender, EventArgs e)
        {
            //Toggle visibility of index and status field columns (real diagnostic values from device)
            _advancedViewShowEntryIndexAndStatus = toolStripMenuShowIndexAndStatus.Checked;

            try
            {
                // A missing column is ignored, as at bind time.
                listViewDataGrid.Columns["EntryIndex"].Visible = _advancedViewShowEntryIndexAndStatus;

            }
            catch
            {

            }

            try
            {
                listViewDataGrid.Columns["EntryStatus"].Visible = _advancedViewShowEntryIndexAndStatus;

            }
            catch
            {

            }

            listViewDataGrid.AutoSizeColumnsToContent();
        }

        private void showStatistics_MouseEnter(object sender, EventArgs e)
        {
            Control mousedOverControl = sender as Control;

            // Rebuilt on every mouse enter so the figures reflect the latest load.
            statisticsToolTip.SetToolTip(mousedOverControl,
                "List size: " + _listReader.ListData.Count + " entries" + Environment.NewLine +
                Environment.NewLine +
                "Load duration: " + TimeHelper.TimespanToDurationString(_listReader.Statistics.GetListLoadingTime(), false) + Environment.NewLine +
                "Loaded entries: " + _listReader.Statistics.GetLoadedEntriesCount() + Environment.NewLine +
                "Time per entry: " + TimeHelper.TimespanToDurationString(_listReader.Statistics.GetAverageTimePerEntry(), false));
        }

        private void showStatistics_MouseLeave(object sender, EventArgs e)
        {
            // Clears the tip so stale statistics are not shown on the next hover.
            statisticsToolTip.RemoveAll();
        }

        #endregion Form control events
    }
}
