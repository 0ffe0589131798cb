/*
 * A serial terminal control extended with tabs of user-defined command buttons, grouped into debug
 * channels. Assigning DebugChannels rebuilds every tab through ReloadAllDebugChannels, and
 * DrawDebugChannelTab lays out one tab's buttons from its channel's DebugCommands. Tab pages carry
 * their DebugChannel and buttons their DebugCommand in Tag, and every context-menu handler
 * recovers them through ContextMenuStrip.SourceControl and Parent. Each handler edits the shared
 * lists and then redraws. A button click builds the command text, optionally after a parameter
 * prompt, and SendDebugCommand turns it into bytes for the inherited send function.
 */
using RalvoLix.Forms;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;

namespace RalvoLix.Controls.SerialDebugConsole
{
    public partial class SerialDebugConsole : SerialTerminalControl
    {
        /// <summary>
        /// Channel list shared by all tabs and menus; it may be null until assigned or until a
        /// channel is added through the menu.
        /// </summary>
        private List<DebugChannel> _debugChannels;

        /// <summary>
        /// Hidden from the designer and not serialized, so the channels are always assigned from
        /// code at run time.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<DebugChannel> DebugChannels {
            get => _debugChannels;
            // Assigning a list redraws every tab at once; changing the list afterwards does not,
            // so the menu handlers call ReloadAllDebugChannels themselves.
            set {
                _debugChannels = value;
                ReloadAllDebugChannels();
            }
        }

        /// <summary>
        /// Shows or hides the lower panel that holds the channel tabs; the terminal text box in the
        /// upper panel stays visible either way.
        /// </summary>
        public bool ShowCommandButtonTabs
        {
            get { return !splitContainer.Panel2Collapsed; }
            // Each change rebuilds the tabs.
            set { splitContainer.Panel2Collapsed = !value; ReloadAllDebugChannels(); }
        }

        public SerialDebugConsole(SerialTerminalControl.SerialTerminalDisplayConfig displayConfig = null)
            : base(displayConfig)
        {
            InitializeComponent();
            // The base class adds terminalTextbox directly to this control, so it is taken out and
            // put into the upper split panel, above the tabs.
            Controls.Remove(terminalTextbox);
            splitContainer.Panel1.Controls.Add(terminalTextbox);
            // Tabs start hidden; the caller has to set ShowCommandButtonTabs to show them.
            ShowCommandButtonTabs = false;
        }

        #region Custom functions

        /// <summary>
        /// Clear the tabs and (re)populate them with the channel commands.
        /// </summary>
        private void ReloadAllDebugChannels()
        {
            // Layout stays suspended until the tabs are rebuilt, and tooltips are cleared because
            // the buttons they were attached to are being thrown away.
            tabDebugChannels.SuspendLayout();
            toolTipController.RemoveAll();
            tabDebugChannels.TabPages.Clear();

            // Set notification colors
            terminalTextbox.AutoLineColoring = null;
            // The line-coloring map is rebuilt from the channels, keyed by each channel's TLA.
            terminalTextbox.AutoLineColoring = new Dictionary<string, Color>();

            // A null channel list leaves the control with no tabs and an empty color map.
            if (_debugChannels != null)
            {
                foreach (DebugChannel debugChannel in _debugChannels)
                {
                    // Set auto coloring per command channel
                    try {
                        // Dictionary.Add throws on a duplicate or null TLA, and the empty catch
                        // skips that entry. For a duplicate, the first channel with that TLA keeps
                        // its color, but the channel still gets its tab.
                        terminalTextbox.AutoLineColoring.Add(debugChannel.TLA, debugChannel.TextColor.ToColor());
                    }
                    catch { }

                    // A channel without a command list gets an empty one, so DrawDebugChannelTab
                    // and the menu handlers can use it without null checks.
                    if (debugChannel.DebugCommands == null)
                    {
                        debugChannel.DebugCommands = new List<DebugCommand>();
                    }

                    TabPage tabPage = new TabPage(debugChannel.Name);
                    // There used to be a bug in the designer that would fuck up the tab colors, so we have to manually resurect it here.
                    // The main serial console forms will keep their colors, but tab pages will always be default windows colors 
                    // when opened from the designer. 
                    tabPage.BackColor = Color.FromArgb(0xee, 0xee, 0xee);
                    // The Tag links the tab to its channel; every tab and button menu handler
                    // reads it back from here.
                    tabPage.Tag = debugChannel;
                    tabPage.ContextMenuStrip = debugChannelTabMenu;
                    // The buttons are drawn before the page is added to the control.
                    DrawDebugChannelTab(tabPage, debugChannel);
                    tabDebugChannels.TabPages.Add(tabPage);
                }
            }
            tabDebugChannels.ResumeLayout();
        }

        /// <summary>
        /// Draw all the debug buttons of the given debug channel an the given tap page.
        /// </summary>
        /// <param name="tabPage">The tab page to draw the buttons on.</param>
        /// <param name="debugChannel">The debug channel to draw buttons from.</param>
        private void DrawDebugChannelTab(TabPage tabPage, DebugChannel debugChannel)
        {
            // The margins and spacings are in pixels; every button is 23 pixels high.
            int debugCmdButtonTopMargin = 6;
            int debugCmdButtonBaseLeftMargin = 6;
            int debugCmdButtonTopSpacing = 8;
            int debugCmdButtonLeftSpacing = 8;
            // Row count for baseLefts: slots are read and written by the command's DisplayLine, so
            // valid DisplayLine values are 0 to 23.
            int debugCmdButtonDisplayLayers = 24;
            // baseLefts holds, for each display line, the left edge where the next button on that
            // line starts, so buttons on one line are placed left to right in list order.
            int[] baseLefts = new int[debugCmdButtonDisplayLayers];
            int buttonLeft = 0;
            int buttonTop = 0;
            int buttonHeight = 23;

            tabPage.SuspendLayout();
            // The old buttons and info control are removed, so a redraw fully reflects the current
            // command list and its order.
            tabPage.Controls.Clear();

            for (int c = 0; c < debugCmdButtonDisplayLayers; c++)
            {
                baseLefts[c] = debugCmdButtonBaseLeftMargin;
            }

            foreach (DebugCommand debugCommand in debugChannel.DebugCommands)
            {
                buttonTop = debugCmdButtonTopMargin + ((buttonHeight + debugCmdButtonTopSpacing) * (debugCommand.DisplayLine - 1));
                // Left position is the next free spot on that line plus the command's own extra
                // margin. For example, the first button on a line with LeftMargin 10 starts at 6 +
                // 10 = 16.
                buttonLeft = baseLefts[debugCommand.DisplayLine] + debugCommand.LeftMargin;

                // Generate command button
                Button cmdButton = new Button();
                // The Tag lets the click handler and the context-menu handlers find the command
                // behind the button.
                cmdButton.Tag = debugCommand;
                cmdButton.Text = debugCommand.CommandName;
                cmdButton.BackColor = SystemColors.ControlLight;
                cmdButton.ForeColor = debugCommand.TextColor.ToColor();
                // Both bold and italic combine the two styles; otherwise one style or Regular is
                // used, always at Segoe UI 8 pt.
                if (debugCommand.TextBold && debugCommand.TextItalic)
                {
                    cmdButton.Font = new Font("Segoe UI", 8.0f, FontStyle.Bold | FontStyle.Italic);
                }
                else if (debugCommand.TextBold)
                {
                    cmdButton.Font = new Font("Segoe UI", 8.0f, FontStyle.Bold);
                }
                else if (debugCommand.TextItalic)
                {
                    cmdButton.Font = new Font("Segoe UI", 8.0f, FontStyle.Italic);
                }
                else
                {
                    cmdButton.Font = new Font("Segoe UI", 8.0f, FontStyle.Regular);
                }

                // A tooltip is set only for a description that has text other than whitespace.
                if (!string.IsNullOrWhiteSpace(debugCommand.CommandDescription))
                {
                    toolTipController.SetToolTip(cmdButton, debugCommand.CommandDescription);
                }

                cmdButton.Click += debugCommandButton_Click;

                // Right-clicking a button opens the command menu, not the channel menu of the tab
                // page.
                cmdButton.ContextMenuStrip = debugCommandButtonContextMenu;

                cmdButton.Location = new Point(buttonLeft, buttonTop);

                // Dynamically size the button
                SizeF usedSize = TextRenderer.MeasureText(debugCommand.CommandName, cmdButton.Font);
                // The width is the measured text width plus 12 pixels of padding on each side. For
                // example, text measured at 50 pixels gives a 74-pixel button.
                int buttonWidth = (int)usedSize.Width + 12 + 12;
                cmdButton.Size = new Size(buttonWidth, buttonHeight);

                // Moves the line's next free left edge past this button plus 8 pixels of spacing.
                // With the button at 16 and 74 wide, the next button on that line starts at 98
                // plus its own margin.
                baseLefts[debugCommand.DisplayLine] = buttonLeft + buttonWidth + debugCmdButtonLeftSpacing;
                tabPage.Controls.Add(cmdButton);
            }

            // Generate channel info on tab
            var debugChannelInfoControl = new DebugChannelInfoControl(this, debugChannel);
            // The info control is pinned to the top right of the tab and anchored there, so it
            // stays right-aligned when the tab resizes; its Left uses the tab width at draw time.
            debugChannelInfoControl.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            debugChannelInfoControl.Left = tabPage.Width - debugChannelInfoControl.Width;
            debugChannelInfoControl.Top = 0;
            tabPage.Controls.Add(debugChannelInfoControl);

            tabPage.ResumeLayout();
        }

        /// <summary>
        /// Sends the command behind the clicked button. If the command takes a parameter, the user
        /// is asked for a value first, and the value replaces each "%%" in the command text.
        /// </summary>
        private void debugCommandButton_Click(object sender, EventArgs e)
        {
            // The sender is always one of the buttons created in DrawDebugChannelTab, whose Tag is
            // its DebugCommand.
            DebugCommand command = (DebugCommand)((Button)sender).Tag;

            // Build command
            string historySeparatorString = "            ------------ History: ------------";
            // The edit is made on a local copy of the text, so the stored CommandText keeps its
            // "%%" placeholders for later clicks.
            string commandText = command.CommandText;
            if (command.ParameterEnabled)
            {
                // Present parameter edit
                ValuePrompt prompt;
                // An empty or null question falls back to a generic prompt.
                string parameterPromptQuestion = !string.IsNullOrEmpty(command.ParameterQuestion) ? command.ParameterQuestion : "Enter parameter value:";
                // A free-text prompt is used only when there are no predefined options and there
                // is no stored history to offer. Otherwise a list prompt is built.
                if (command.ParameterValueOptions == null && (command.ParameterSaveLastXEnteredValues == 0 || command.ParameterValueHistory == null || command.ParameterValueHistory.Count == 0))
                {
                    // Simple free form value prompt
                    prompt = new ValuePrompt(parameterPromptQuestion, command.GetLastUsedParameterHistoryValue(), command.ParameterValueHint, false, FormStartPosition.CenterParent);
                }
                else
                {
                    // Prebuild value options
                    List<string> valuesList = new List<string>();

                    // Add predefined value options
                    if (command.ParameterValueOptions != null)
                    {
                        // Predefined options come first in the list, in their stored order.
                        valuesList.AddRange(command.ParameterValueOptions);
                    }

                    // Add edit history entries
                    if (command.ParameterAllowValueEditing && command.ParameterSaveLastXEnteredValues > 0 && command.ParameterValueHistory != null)
                    {
                        // The separator line is added only when there are options above the
                        // history, so a history-only list has no separator.
                        if (valuesList.Count > 0)
                        {
                            valuesList.Add(historySeparatorString);
                        }
                        // History entries are offered only when editing is allowed and history
                        // keeping is on (save count above 0).
                        valuesList.AddRange(command.ParameterValueHistory);
                    }

                    prompt = new ValuePrompt(parameterPromptQuestion, valuesList, command.GetLastUsedParameterHistoryValue(), command.ParameterValueHint, command.ParameterAllowValueEditing, FormStartPosition.CenterParent);
                }

                // Cancelling the prompt sends nothing.
                if (prompt.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                string parameterValue = prompt.ValueText;

                // The separator is a normal list entry, so picking it, or getting no value, ends
                // the click without sending or recording anything.
                if (parameterValue == null || parameterValue.CompareTo(historySeparatorString) == 0)
                {
                    //This was the historry separator...
                    return;
                }

                // The value is recorded in the history before the index lookup below, so a value
                // later rejected by that lookup is still recorded.
                command.AddParameterValueToHistory(parameterValue);

                if (command.ParameterValueOptionsSendIndexInsteadOfString)
                {
                    // In index mode the position of the chosen text within ParameterValueOptions
                    // is sent instead of the text. For example, options ["off", "on"] with "on"
                    // chosen sends "1".
                    int index = command.ParameterValueOptions.IndexOf(parameterValue);
                    // A value that is not one of the options, such as free text or a history
                    // entry, is not sent at all.
                    if (index == -1)
                    {
                        // Value (somehow) not found in options
                        return;
                    }
                    parameterValue = index.ToString();
                }

                // Every "%%" gets the same value. For example, "set %%\n" with "5" becomes "set
                // 5\n".
                commandText = commandText.Replace("%%", parameterValue);
            }

            // Send command
            SendDebugCommand(commandText);
        }

        /// <summary>
        /// Format command text to enable supported escape characters and function shorthands.
        /// </summary>
        /// <param name="command">Raw command text</param>
        /// <returns>Precompiled command string.</returns>
        private string PrecompileCommandString(string command)
        {
            // Do escaping 'n shit
            string precompiled = command;
            // Turns the two-character text sequences \r, \n and \t into real CR, LF and tab
            // characters; \x escapes are left for SendDebugCommand.
            precompiled = precompiled.Replace(@"\r", "\r");
            precompiled = precompiled.Replace(@"\n", "\n");
            precompiled = precompiled.Replace(@"\t", "\t");

            return precompiled;
        }

        /// <summary>
        /// Converts command text to bytes, echoes them locally if enabled, and sends them with the
        /// inherited send function. PrecompileCommandString runs first, so its escapes are already
        /// control characters when the \x scan runs.
        /// </summary>
        internal void SendDebugCommand(string command)
        {
            string parsedCommand = PrecompileCommandString(command);
            int pos = 0;
            List<byte> bytesToSend = new List<byte>();
            while (pos < parsedCommand.Length)
            {
                // A "\x" at the current position must be followed by exactly two hex digits. For
                // example, "A\x0D" yields 0x41 then 0x0D. Fewer than two remaining characters make
                // Substring throw, non-hex digits make byte.Parse throw, and neither is caught
                // here.
                if (parsedCommand.IndexOf(@"\x", pos) == pos)
                {
                    // Hexadecimal data found, extract this and insert byte value
                    string hexStr = parsedCommand.Substring(pos + 2, 2);
                    byte hexByte = byte.Parse(hexStr, System.Globalization.NumberStyles.HexNumber);
                    bytesToSend.Add(hexByte);
                    // Skips the backslash, the 'x' and the two hex digits.
                    pos += 4;
                }
                else
                {
                    // No escape sequence, interpret as character data
                    bytesToSend.Add(System.Convert.ToByte(parsedCommand[pos]));
                    // Convert.ToByte on a char throws for characters above 255, so text is limited
                    // to single-byte characters.
                    pos++;
                }
            }

            // With local echo on, the bytes go through the base class's DataReceived as if
            // received, before they are sent.
            if (DisplaySettings.LocalEcho)
            {
                foreach (byte b in bytesToSend)
                {
                    DataReceived(b);
                }
            }
                
            _sendDataFunction(bytesToSend.ToArray());
        }

        #endregion

        #region Debug channel command buttons

        /// <summary>
        /// Opens the command editor for the right-clicked button. The dialog gets the command
        /// object itself, and on OK only this tab is redrawn from it.
        /// </summary>
        private void dbgCmdBtnEditMenuItem_Click(object sender, EventArgs e)
        {
            try {
                // The menu item's Owner is the button context menu, and its SourceControl is the
                // button that was right-clicked; that button's parent is the tab page carrying the
                // channel.
                Button senderButton = (Button)((ContextMenuStrip)((ToolStripMenuItem)sender).Owner).SourceControl;
                DebugCommand debugCommand = (DebugCommand)senderButton.Tag;
                TabPage senderTabPage = (TabPage)senderButton.Parent;
                DebugChannel debugChannel = (DebugChannel)senderTabPage.Tag;

                DebugCommandEditDialog dcEditDialog = new DebugCommandEditDialog(debugCommand) ;
                if (dcEditDialog.ShowDialog() == DialogResult.OK)
                {
                    DrawDebugChannelTab(senderTabPage, debugChannel);
                }
            }
            catch (Exception e2) {
                // Any failure in the lookup chain or the dialog is only written to the console,
                // with the class and method name.
                Console.WriteLine(GetType().Name  + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Exception: " + e2.Message);
            }
            
        }

        /// <summary>
        /// Appends a copy of the command to the end of the same channel and redraws the tab.
        /// </summary>
        private void dbgCmdBtnDuplicateCommand_Click(object sender, EventArgs e)
        {
            try {
                Button senderButton = (Button)((ContextMenuStrip)((ToolStripMenuItem)sender).Owner).SourceControl;
                DebugCommand debugCommand = (DebugCommand)senderButton.Tag;
                TabPage senderTabPage = (TabPage)senderButton.Parent;
                DebugChannel debugChannel = (DebugChannel)senderTabPage.Tag;

                // Only the text, name, description, display line and margin are copied; color,
                // font style and parameter settings are not.
                DebugCommand newDebugCommand = new DebugCommand();
                newDebugCommand.CommandText = debugCommand.CommandText;
                newDebugCommand.CommandName = debugCommand.CommandName;
                newDebugCommand.CommandDescription = debugCommand.CommandDescription;
                newDebugCommand.DisplayLine = debugCommand.DisplayLine;
                newDebugCommand.LeftMargin = debugCommand.LeftMargin;
                debugChannel.DebugCommands.Add(newDebugCommand);
                DrawDebugChannelTab(senderTabPage, debugChannel);
            }
            catch (Exception e2) {
                Console.WriteLine(GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Exception: " + e2.Message);
            }
            
        }

        /// <summary>
        /// Removes the right-clicked command from its channel and redraws the tab.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try {
                Button senderButton = (Button)((ContextMenuStrip)((ToolStripMenuItem)sender).Owner).SourceControl;
                TabPage senderTabPage = (TabPage)senderButton.Parent;
                DebugChannel debugChannel = (DebugChannel)senderTabPage.Tag;
                DebugCommand debugCommand = (DebugCommand)senderButton.Tag;

                debugChannel.DebugCommands.Remove(debugCommand);
                DrawDebugChannelTab(senderTabPage, debugChannel);
            }
            catch (Exception e2) {
                Console.WriteLine(GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Exception: " + e2.Message);
            }
            
        }

        /// <summary>
        /// Swaps the command with the one before it in the channel list; the redraw then places it
        /// to the left when both are on the same display line.
        /// </summary>
        private void moveLeftMenuItem_Click(object sender, EventArgs e)
        {
            try {
                Button senderButton = (Button)((ContextMenuStrip)((ToolStripMenuItem)sender).Owner).SourceControl;
                TabPage senderTabPage = (TabPage)senderButton.Parent;
                DebugChannel debugChannel = (DebugChannel)senderTabPage.Tag;
                DebugCommand debugCommand = (DebugCommand)senderButton.Tag;

                // Reverse over two items is a swap. For the first command the start index is -1,
                // Reverse throws and the catch logs it, so nothing moves.
                debugChannel.DebugCommands.Reverse(debugChannel.DebugCommands.IndexOf(debugCommand) - 1, 2);
                DrawDebugChannelTab(senderTabPage, debugChannel);
            }
            catch (Exception e2) {
                Console.WriteLine(GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Exception: " + e2.Message);
            }
            
        }

        /// <summary>
        /// Swaps the command with the one after it; for the last command the two-item range passes
        /// the end, Reverse throws, and the catch logs it.
        /// </summary>
        private void moveRightToolstripMenuitem_Click(object sender, EventArgs e)
        {
            try {
                Button senderButton = (Button)((ContextMenuStrip)((ToolStripMenuItem)sender).Owner).SourceControl;
                TabPage senderTabPage = (TabPage)senderButton.Parent;
                DebugChannel debugChannel = (DebugChannel)senderTabPage.Tag;
                DebugCommand debugCommand = (DebugCommand)senderButton.Tag;

                debugChannel.DebugCommands.Reverse(debugChannel.DebugCommands.IndexOf(debugCommand), 2);
                DrawDebugChannelTab(senderTabPage, debugChannel);
            }
            catch (Exception e2) {
                Console.WriteLine(GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Exception: " + e2.Message);
            }
            
        }

        /// <summary>
        /// Moves a command to the channel chosen in the "Move to channel" submenu, then rebuilds
        /// all tabs, since two tabs change.
        /// </summary>
        private void MoveCommandToChannelItem_Click(object sender, EventArgs e)
        {
            try {
                ToolStripMenuItem senderItem = (ToolStripMenuItem)sender;
                DebugChannel targetChannel = (DebugChannel)senderItem.Tag;
                // The chosen item lives in the submenu's drop-down, so the path goes from the
                // drop-down to its OwnerItem ("Move to channel"), then to that item's context menu
                // and its SourceControl button.
                Button commandButton = (Button)((ContextMenuStrip)((ToolStripMenuItem)((ToolStripDropDown)senderItem.Owner).OwnerItem).Owner).SourceControl;
                DebugCommand command = (DebugCommand)commandButton.Tag;
                DebugChannel sourceChannel = (DebugChannel)((TabPage)commandButton.Parent).Tag;

                // Adding before removing means that choosing the button's own channel removes the
                // first, original entry and leaves the command at the end of that channel.
                targetChannel.DebugCommands.Add(command);
                sourceChannel.DebugCommands.Remove(command);

                ReloadAllDebugChannels();
            }
            catch (Exception e2) {
                Console.WriteLine(GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Exception: " + e2.Message);
            }
            
        }

        #endregion

        #region Debug cmd channel tabs
        /// <summary>
        /// Swaps the channel with the one before it and keeps the moved tab selected. A channel in
        /// first place makes Reverse throw, and the catch logs it.
        /// </summary>
        private void moveTabLeftToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try {
                DebugChannel debugChannel = (DebugChannel)((TabPage)((ContextMenuStrip)((ToolStripMenuItem)sender).Owner).SourceControl).Tag;
                DebugChannels.Reverse(DebugChannels.IndexOf(debugChannel) - 1, 2);
                // The selection is read before the reload because ReloadAllDebugChannels clears
                // all tab pages.
                int selectedIndex = tabDebugChannels.SelectedIndex;
                ReloadAllDebugChannels();
                tabDebugChannels.SelectedIndex = selectedIndex - 1;
            }
            catch (Exception e2) {
                Console.WriteLine(GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Exception: " + e2.Message);
            }
            
        }

        /// <summary>
        /// Swaps the channel with the one after it; the last channel throws in Reverse and is only
        /// logged.
        /// </summary>
        private void moveTabRightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try {
                DebugChannel debugChannel = (DebugChannel)((TabPage)((ContextMenuStrip)((ToolStripMenuItem)sender).Owner).SourceControl).Tag;
                DebugChannels.Reverse(DebugChannels.IndexOf(debugChannel), 2);
                int selectedIndex = tabDebugChannels.SelectedIndex;
                ReloadAllDebugChannels();
                tabDebugChannels.SelectedIndex = selectedIndex + 1;
            }
            catch (Exception e2) {
                Console.WriteLine(GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Exception: " + e2.Message);
            }
            
        }

        /// <summary>
        /// Creates a command only if the editor closes with OK, so a cancelled dialog leaves the
        /// channel unchanged. This handler has no try/catch, unlike the button handlers.
        /// </summary>
        private void addCommandToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TabPage senderTabPage = (TabPage)((ContextMenuStrip)((ToolStripMenuItem)sender).Owner).SourceControl;
            DebugChannel debugChannel = (DebugChannel)senderTabPage.Tag;

            DebugCommand newDebugCommand = new DebugCommand();
            DebugCommandEditDialog dcEditDialog = new DebugCommandEditDialog(newDebugCommand);
            if (dcEditDialog.ShowDialog() == DialogResult.OK)
            {
                debugChannel.DebugCommands.Add(newDebugCommand);
                DrawDebugChannelTab(senderTabPage, debugChannel);
            }
        }

        /// <summary>
        /// Adds a new channel if its editor closes with OK, creating the list when none was
        /// assigned.
        /// </summary>
        private void addChannelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DebugChannel newDebugChannel = new DebugChannel();
            DebugChannelEditDialog dcEditDialog = new DebugChannelEditDialog(newDebugChannel);
            if (dcEditDialog.ShowDialog() == DialogResult.OK)
            {
                if (_debugChannels == null)
                {
                    // Writing the field, not the property, skips the setter's reload; the explicit
                    // reload below does it once after the add.
                    _debugChannels = new List<DebugChannel>();
                }
                _debugChannels.Add(newDebugChannel);
                ReloadAllDebugChannels();
            }
        }

        private void removeChannelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DebugChannel senderDebugChannel = (DebugChannel)((TabPage)((ContextMenuStrip)((ToolStripMenuItem)sender).Owner).SourceControl).Tag;

            // Asks for Yes/No confirmation, showing the channel name, before removing the channel.
            if (MessageBox.Show("Verwijder debug kanaal \"" + senderDebugChannel.Name + "\" ?!", "Bevestig verwijdering", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                _debugChannels.Remove(senderDebugChannel);
                ReloadAllDebugChannels();
            }
        }

        /// <summary>
        /// Edits the right-clicked channel in place and rebuilds all tabs, because its name, TLA or
        /// color can change the tab title and the line colors.
        /// </summary>
        private void editChannelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DebugChannel debugChannel = (DebugChannel)((TabPage)((ContextMenuStrip)((ToolStripMenuItem)sender).Owner).SourceControl).Tag;
            // The index is saved first because the reload clears the tab pages.
            int senderTabIndex = tabDebugChannels.SelectedIndex;

            DebugChannelEditDialog dcEditDialog = new DebugChannelEditDialog(debugChannel);
            if (dcEditDialog.ShowDialog() == DialogResult.OK)
            {
                ReloadAllDebugChannels();
                tabDebugChannels.SelectedIndex = senderTabIndex;
            }
        }
        #endregion

        #region CmdChannel + ButtonAreaSettingsMenu
        /// <summary>
        /// The same menu belongs to the split container, the tab control and every tab page. Only a
        /// right-click on a tab page shows the channel and command items; anywhere else only "Add
        /// channel..." is shown.
        /// </summary>
        private void debugChannelTabMenu_Opening(object sender, CancelEventArgs e)
        {
            // This is an exact type match, so a control derived from TabPage would get the reduced
            // menu.
            if (((ContextMenuStrip)sender).SourceControl.GetType() == typeof(TabPage))
            {
                addCommandToolStripMenuItem.Visible = true;
                addChannelSeparator.Visible = true;
                moveTabLeftToolStripMenuItem.Visible = true;
                moveTabRightToolStripMenuItem.Visible = true;
                moveChannelSeparator.Visible = true;
                addChannelToolStripMenuItem.Visible = true;
                editChannelToolStripMenuItem.Visible = true;
                removeChannelToolStripMenuItem.Visible = true;
            }
            else
            {
                addCommandToolStripMenuItem.Visible = false;
                addChannelSeparator.Visible = false;
                moveTabLeftToolStripMenuItem.Visible = false;
                moveTabRightToolStripMenuItem.Visible = false;
                moveChannelSeparator.Visible = false;
                addChannelToolStripMenuItem.Visible = true;
                editChannelToolStripMenuItem.Visible = false;
                removeChannelToolStripMenuItem.Visible = false;
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds the "Move to channel" submenu each time the button menu opens, so it lists the
        /// current channels, the button's own channel included.
        /// </summary>
        private void debugCommandButtonContextMenu_Opening(object sender, CancelEventArgs e)
        {
            // With no channels or just one, the submenu is hidden, since there is no other channel
            // to move to.
            if (_debugChannels != null && _debugChannels.Count > 1)
            {
                moveCommandToChanneltoolStripMenuItem.DropDownItems.Clear();
                foreach (DebugChannel debugChannel in _debugChannels)
                {
                    var newMoveCmdChannelItem = new ToolStripMenuItem();
                    newMoveCmdChannelItem.Text = debugChannel.Name + " [" + debugChannel.TLA + "]";
                    newMoveCmdChannelItem.Tag = debugChannel;
                    // Every item uses the same handler; the target channel is read back from the
                    // item's Tag.
                    newMoveCmdChannelItem.Click += MoveCommandToChannelItem_Click;
                    moveCommandToChanneltoolStripMenuItem.DropDownItems.Add(newMoveCmdChannelItem);
                }

                moveCommandToChanneltoolStripMenuItem.Visible = true;
                return;
            }

            moveCommandToChanneltoolStripMenuItem.Visible = false;
        }
    }
}
