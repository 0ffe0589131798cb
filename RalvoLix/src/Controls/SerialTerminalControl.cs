/*
 * Renders serial data in a terminal text box, either as text or as hex bytes, and can send typed
 * or pasted input out through a caller-supplied send delegate. Received bytes enter through
 * DataReceived; AddLine and AddCharacter feed the same display path, and every rendered piece is
 * also passed to LogAppend for optional file logging. The display options live in a
 * SerialTerminalDisplayConfig object, and the context menu edits that object in place. Handlers
 * then assign the object back to DisplaySettings so the setter pushes the values to the text box
 * and clears the screen when hex mode flips. Log files roll over to a numbered sibling file once
 * they pass 1 MB.
 */
using MelroVel.Helper;
using RalvoLix.Helper;
using System;
using Generic = MelroVel;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.Resources;
using RalvoLix.Properties;

namespace RalvoLix.Controls
{
  public partial class SerialTerminalControl : UserControl
  {
    /// <summary>
    /// Send delegate for local input; while it is null, typed or pasted input is only echoed, never
    /// sent.
    /// </summary>
    internal Action<byte[]> _sendDataFunction;
    /// <summary>
    /// Arrival time of the previous byte for the hex-mode time-gap rule; MinValue means no byte has
    /// been timed yet, so the first byte never forces a newline.
    /// </summary>
    private DateTime _hexModeLastByteTime = DateTime.MinValue;
    /// <summary>
    /// Hex-mode flag from the last DisplaySettings assignment, compared on the next assignment to
    /// detect an actual switch.
    /// </summary>
    private bool _previousHexModeState = false;
    private SerialTerminalDisplayConfig _displaySettings;
    /// <summary>
    /// Hex bytes printed on the current line; reset on every newline and whenever hex mode is
    /// switched.
    /// </summary>
    private uint _hexModeColumnCounter = 0;
    /// <summary>
    /// Write-only; also shows the local-echo menu item only while a send delegate is present.
    /// </summary>
    public Action<byte[]> SendDataFunction
    {
      set
      {
        _sendDataFunction = value;

        if (_sendDataFunction == null)
        {
          this.localEchoToolStripMenuItem.Visible = false;
        }
        else
        {
          this.localEchoToolStripMenuItem.Visible = true;
        }
      }
    }

    /// <summary>
    /// Reassigning the same object is the intended way to apply edited settings, because only this
    /// setter copies them into terminalTextbox.
    /// </summary>
    public SerialTerminalDisplayConfig DisplaySettings
    {
      get
      {
        return _displaySettings;
      }
      set
      {
        _displaySettings = value;

        // A null assignment is replaced by defaults, so the getter never returns null after
        // construction.
        if (_displaySettings == null)
        {
          _displaySettings = new SerialTerminalDisplayConfig();
        }

        // Hex and text output cannot share a screen, so a mode change clears the text and restarts
        // the column count.
        if (_previousHexModeState != _displaySettings.HexadecimalModeEnable)
        {
          terminalTextbox.ClearText();
          _hexModeColumnCounter = 0;

          if (_displaySettings.HexadecimalModeEnable)
          {
            // Escaped control characters are turned off in hex mode; hex output already shows
            // every byte.
            _displaySettings.DisplayLineControlCharacters = false;
          }
        }

        _previousHexModeState = _displaySettings.HexadecimalModeEnable;

        terminalTextbox.MaximumEventlines = _displaySettings.MaximumLines;
        terminalTextbox.TimestampEnable = _displaySettings.DisplayTimestamp;
        terminalTextbox.TimestampFormat = _displaySettings.TimestampFormat;

      }
    }

    /// <summary>
    /// Passes straight through to the text box; this control keeps no copy.
    /// </summary>
    public Dictionary<string, Color> AutoLineColoring
    {
      get
      {
        return this.terminalTextbox.AutoLineColoring;
      }
      set
      {
        this.terminalTextbox.AutoLineColoring = value;
      }
    }



    /// <summary>
    /// Settings object shared between the menu handlers and the rendering code; the attributes
    /// describe it for property-grid style editors.
    /// </summary>
    public class SerialTerminalDisplayConfig
    {
      [Category("Display")]
      [Description("Display local input")]
      [DefaultValue(false)]
      public bool LocalEcho { get; set; }

      [Category("Display")]
      [Description("Display timestamp")]
      [DefaultValue(true)]
      public bool DisplayTimestamp { get; set; } = true;

      [Category("Display")]
      [Description("Timestamp format (when enabled)")]
      [DefaultValue("HH:mm:ss.ffff")]
      public string TimestampFormat { get; set; } = "HH:mm:ss.fff";

      [Category("Display")]
      [Description("Display line control characters like: \\n and \\r")]
      [DefaultValue(false)]
      public bool DisplayLineControlCharacters { get; set; } = false;

      [Category("Display")]
      [Description("Maximum number of lines to display/keep in memory")]
      [DefaultValue(10000)]
      public uint MaximumLines { get; set; } = 10000;

      [Category("HEX mode")]
      [Description("Enable Hexadecimal display mode (display all data as 0x??)")]
      [DefaultValue(false)]
      public bool HexadecimalModeEnable { get; set; }

      [Category("HEX mode")]
      [Description("Number of columns to display")]
      [DefaultValue(16)]
      public uint HexadecimalModeColumnSize { get; set; } = 16;

      /// <summary>
      /// Values of zero or below disable the time-gap rule in DataReceived; -1 is what the menu
      /// writes when the option is unchecked.
      /// </summary>
      [Category("HEX mode")]
      [Description("Start a new line when more than X ms between bytes")]
      [DefaultValue(-1)]
      public int HexadecimalModeNewlineAfterMsBetweenBytes { get; set; } = -1;

      /// <summary>
      /// Null disables the byte-match rule.
      /// </summary>
      [Category("HEX mode")]
      [Description("Start a new line when this byte is received (e.g. 0x02 = Start Of Frame)")]
      [DefaultValue(null)]
      public byte? HexadecimalModeNewlineAfterByte { get; set; }
    }

    /// <summary>
    /// Parameterless constructor, delegating to the other one with default settings.
    /// </summary>
    public SerialTerminalControl() : this(null)
    {

    }
    /// <summary>
    /// Empty while no log file is open.
    /// </summary>
    private string logOutputFilename = "";
    public SerialTerminalControl(SerialTerminalDisplayConfig displaySettings = null)
    {
      InitializeComponent();

      if (displaySettings != null)
      {
        // Assigning through the property also applies the settings to terminalTextbox.
        this.DisplaySettings = displaySettings;
      }
      else
      {
        this.DisplaySettings = new SerialTerminalDisplayConfig();
      }

      // Runs the setter so the local-echo item starts hidden.
      this.SendDataFunction = null;




      // The same Closing handler on each sub-dropdown keeps it open while the user clicks several
      // options.
      tmiLogging.DropDown.Closing += DropDown_Closing;
      tmiLogging.DropDown.RenderMode = ToolStripRenderMode.System;
      tmiLogging.DropDown.BackColor = Color.White;
      tmiDisplay.DropDown.Closing += DropDown_Closing;
      tmiDisplay.DropDown.RenderMode = ToolStripRenderMode.System;
      tmiDisplay.DropDown.BackColor = Color.White;
      tmiHexadecimalMode.DropDown.Closing += DropDown_Closing;
      tmiHexadecimalMode.DropDown.RenderMode = ToolStripRenderMode.System;
      tmiHexadecimalMode.DropDown.BackColor = Color.White;
    }

    /// <summary>
    /// Exceptions inside the delegate and around the InvokeIfRequired call are both swallowed, so
    /// clearing never throws to the caller.
    /// </summary>
    public void ClearTerminal()
    {
      try
      {
        this.terminalTextbox.InvokeIfRequired(delegate ()
        {
          try
          {
            this.terminalTextbox.ClearText();
          }
          catch
          { }
        });
      }
      catch { }
    }

    private void terminalTextbox_KeyDown(object sender, KeyEventArgs e)
    {
      // When CTRL-V (paste) while focussed on the terminal textbox
      if (e.Control && e.KeyCode == Keys.V)
      {
        // SuppressKeyPress stops the following KeyPress event, so only the clipboard text is sent,
        // not a Ctrl+V control character.
        if (Clipboard.ContainsText())
        {
          LocalUserInput(Clipboard.GetText());
          e.SuppressKeyPress = true;
        }
      }
    }

    private void terminalTextbox_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Every key character, including Enter as '\r', is sent as a one-character string.
      LocalUserInput(e.KeyChar.ToString());
    }

    public void LocalUserInput(string text)
    {
      // This function is executed when terminal itself receives a keystroke or clipboard paste (should only occur when SendDatFunction is not null)
      try
      {
        if (_sendDataFunction != null)
        {
          // ASCII encoding turns any character above 127 into '?', so non-ASCII input is not sent
          // as typed.
          _sendDataFunction(Encoding.ASCII.GetBytes(text));
        }

        if (this.DisplaySettings.LocalEcho)
        {
          // Echo goes through DataReceived, so local input is rendered and logged exactly like
          // received data.
          this.DataReceived(Encoding.ASCII.GetBytes(text));
        }
      }
      catch (Exception ex)
      {
        Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
      }
    }

    public void DataReceived(byte[] data)
    {
      // Each byte is handled separately so the hex-mode rules see every byte; an empty array does
      // nothing.
      foreach (byte ch in data)
      {
        this.DataReceived(ch);
      }
    }

    public void DataReceived(byte data)
    {
      // Direct print
      if (this.DisplaySettings.HexadecimalModeEnable == true)
      {
        // Check if a newline character is needed due to some rules:
        bool newlineNeeded = false;
        // Time between bytes
        if (this.DisplaySettings.HexadecimalModeNewlineAfterMsBetweenBytes > 0)
        {
          DateTime dataReceivedTime = DateTime.Now;
          // Example with a 100 ms threshold: bytes 150 ms apart give 150 > 100 and start a new
          // line, while bytes 80 ms apart stay on the same line.
          if ((_hexModeLastByteTime > DateTime.MinValue) && (((dataReceivedTime.Ticks - _hexModeLastByteTime.Ticks) / TimeSpan.TicksPerMillisecond) > this.DisplaySettings.HexadecimalModeNewlineAfterMsBetweenBytes))
          {
            newlineNeeded = true;
          }
          // The timestamp is only recorded while the time rule is active, so the first byte after
          // enabling it never forces a newline.
          _hexModeLastByteTime = dataReceivedTime;
        }

        // Specific byte
        if (this.DisplaySettings.HexadecimalModeNewlineAfterByte != null)
        {
          // The matching byte starts the new line, so it appears first on its row, which suits a
          // start-of-frame marker.
          if (data == this.DisplaySettings.HexadecimalModeNewlineAfterByte)
          {
            newlineNeeded = true;
          }
        }

        // With 16 columns, the 17th byte finds the counter at 16, so it opens a new line and
        // becomes column 1. A column size of 0 makes the test always true, putting every byte on
        // its own line.
        if (_hexModeColumnCounter >= this.DisplaySettings.HexadecimalModeColumnSize || newlineNeeded)
        {
          terminalTextbox.AddCharacter('\n');
          _hexModeColumnCounter = 0;
        }

        // Byte 10 becomes "0x0A ", five characters each, so the log receives the same text the
        // screen shows.
        string hexString = "0x" + data.ToString("X2") + " ";
        foreach (char c in hexString.ToCharArray())
        {
          terminalTextbox.AddCharacter(c);
        }
        LogAppend(hexString);
        _hexModeColumnCounter++;
      }
      else
      {
        if (this.DisplaySettings.DisplayLineControlCharacters == true)
        {
          // The escape text is inserted before the real character, so a "\n" marker appears and
          // the line still breaks; the log receives only the raw character.
          switch ((char)data)
          {
            case '\t':
              terminalTextbox.AddCharacter('\\');
              terminalTextbox.AddCharacter('t');
              break;

            case '\r':
              terminalTextbox.AddCharacter('\\');
              terminalTextbox.AddCharacter('r');
              break;

            case '\n':
              terminalTextbox.AddCharacter('\\');
              terminalTextbox.AddCharacter('n');
              break;
          }

        }

        // Casting a byte to char maps values 0-255 one-to-one onto the first 256 Unicode code
        // points.
        this.terminalTextbox.AddCharacter((char)data);
        LogAppend(((char)data).ToString());
      }

    }

    public void AddCharacter(char c)
    {
      // Text added here takes the same path as received bytes; the cast to byte keeps only the low
      // 8 bits of characters above 255 in the default unchecked context.
      this.DataReceived((byte)c);
    }

    public void AddLine(string line, Color? color = null)
    {
      string newline = line;

      // In hex mode the line is shown as hex bytes and no line ending is added, so the next output
      // continues on the same row unless a hex rule breaks it.
      if (DisplaySettings.HexadecimalModeEnable)
      {
        // Hexadeciman mode uses DatReceived(byte) function which adds charaters -> just force this here
        foreach (char c in newline.ToCharArray())
        {
          this.AddCharacter(c);
        }
        return;
      }

      // Display '\r\n' if option is enabled
      if (DisplaySettings.DisplayLineControlCharacters == true)
      {
        // Appends the literal four characters backslash-r backslash-n as visible text; the real
        // line break comes from terminalTextbox.AddLine.
        newline += "\\r\\n";
      }

      this.terminalTextbox.AddLine(newline, color);
      // The log gets the line plus the platform newline, so timestamp prefixes are inserted after
      // it.
      LogAppend(newline + Environment.NewLine);
    }

    /// <summary>
    /// Rebuilds every menu check and label from the current state each time the menu opens;
    /// tmiLoggingFile_Click also calls it with null arguments to refresh the open menu.
    /// </summary>
    private void terminalMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
    {
      localEchoToolStripMenuItem.Checked = this.DisplaySettings.LocalEcho;
      displayTimestampMenuItem.Checked = this.DisplaySettings.DisplayTimestamp;
      displayControlCharsToolstripMenuItem.Checked = this.DisplaySettings.DisplayLineControlCharacters;
      // Paste is offered only when input can actually be sent and the clipboard holds text.
      tmiPaste.Enabled = (this._sendDataFunction != null) && Clipboard.ContainsText();
      UpdateHexadecimalDisplayContextMenu();
      tmiLoggingAddTimestamp.Checked = this.LogAddTimestamp;

      // The open-log items stay hidden unless a log stream exists, so their handlers run only
      // while logging.
      if (logOutputStream == null)
      {
        tmiLogging.Checked = false;
        this.tmiLoggingFile.Text = "Select file...";
        this.tmiLoggingFile.Image = Resources.content_save;
        tmiSeparatorLogging0.Visible = false;
        tmiLoggingOpenLog.Visible = false;
        tmiLoggingOpenLogDir.Visible = false;
      }
      else
      {
        tmiLogging.Checked = true;
        this.tmiLoggingFile.Text = "Stop logging: " + System.IO.Path.GetFileName(logOutputFilename);
        this.tmiLoggingFile.Image = Resources.stop_circle_outline;
        tmiSeparatorLogging0.Visible = true;
        tmiLoggingOpenLog.Visible = true;
        tmiLoggingOpenLogDir.Visible = true;
      }

    }

    private void UpdateHexadecimalDisplayContextMenu()
    {
      tmiHexModeColumns.Text = this.DisplaySettings.HexadecimalModeColumnSize.ToString();

      tmiHexadecimalMode.Checked = this.DisplaySettings.HexadecimalModeEnable;

      // The time rule is shown as on for any value of zero or more; -1 marks it off.
      tmiHexModeNewlineAfterMsCheckLabel.Checked = (this.DisplaySettings.HexadecimalModeNewlineAfterMsBetweenBytes >= 0);
      tmiHexModeNewlineAfterMs.Text = TimeHelper.TimespanToRelativeString(new TimeSpan(0, 0, 0, 0, this.DisplaySettings.HexadecimalModeNewlineAfterMsBetweenBytes), 0, true);

      tmiHexModeNewlineAfterByteCheckLabel.Checked = (this.DisplaySettings.HexadecimalModeNewlineAfterByte != null) ? true : false;
      tmiHexModeNewlineAfterByte.Text = (this.DisplaySettings.HexadecimalModeNewlineAfterByte != null) ? ("0x" + this.DisplaySettings.HexadecimalModeNewlineAfterByte.Value.ToString("X2")) : "";


      // Hex sub-options are editable only in hex mode, and each combo box also requires its own
      // checkbox.
      tmiHexModeColumnsLabel.Enabled = this.DisplaySettings.HexadecimalModeEnable;
      tmiHexModeColumns.Enabled = this.DisplaySettings.HexadecimalModeEnable;

      tmiHexModeNewlineAfterMsCheckLabel.Enabled = this.DisplaySettings.HexadecimalModeEnable;
      tmiHexModeNewlineAfterMs.Enabled = this.DisplaySettings.HexadecimalModeEnable && tmiHexModeNewlineAfterMsCheckLabel.Checked;
      tmiHexModeNewlineAfterByteCheckLabel.Enabled = this.DisplaySettings.HexadecimalModeEnable;
      tmiHexModeNewlineAfterByte.Enabled = this.DisplaySettings.HexadecimalModeEnable && tmiHexModeNewlineAfterByteCheckLabel.Checked;
    }

    private void localEchoToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        // LocalEcho is read on every input call, so no reassignment of DisplaySettings is needed
        // here.
        this.DisplaySettings.LocalEcho = localEchoToolStripMenuItem.Checked;

        this.terminalTextbox.LockScrollToBottom();
      }
      catch (Exception ex)
      {
        Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
      }

    }

    private void lockToBottomToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        terminalTextbox.LockScrollToBottom();
      }
      catch (Exception ex)
      {
        Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
      }
    }

    private void displayTimestampMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        this.DisplaySettings.DisplayTimestamp = this.displayTimestampMenuItem.Checked;
        // Reassignment pushes DisplayTimestamp into terminalTextbox.TimestampEnable.
        this.DisplaySettings = this.DisplaySettings;

        this.terminalTextbox.LockScrollToBottom();
      }
      catch (Exception ex)
      {
        Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
      }
    }

    private void displayControlCharsToolstripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        this.DisplaySettings.DisplayLineControlCharacters = this.displayControlCharsToolstripMenuItem.Checked;
        this.DisplaySettings = this.DisplaySettings;

        this.terminalTextbox.LockScrollToBottom();
      }
      catch (Exception ex)
      {
        Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
      }
    }



    private void tmiHexadecimalMode_Click(object sender, EventArgs e)
    {
      try
      {
        // The flag is set before reassigning so the setter sees the difference from
        // _previousHexModeState, clears the screen and resets the column counter.
        this.DisplaySettings.HexadecimalModeEnable = this.tmiHexadecimalMode.Checked;
        UpdateHexadecimalDisplayContextMenu();
        this.DisplaySettings = this.DisplaySettings;

        this.terminalTextbox.LockScrollToBottom();
      }
      catch (Exception ex)
      {
        Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
      }
    }

    private void tmiHexModeColumns_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        // A non-numeric or negative entry throws, leaving the old value and turning the box red.
        this.DisplaySettings.HexadecimalModeColumnSize = uint.Parse(this.tmiHexModeColumns.Text);
        tmiHexModeColumns.BackColor = System.Drawing.Color.White;
        this.DisplaySettings = this.DisplaySettings;
      }
      catch
      {
        tmiHexModeColumns.BackColor = System.Drawing.Color.Red;
      }
    }

    private void tmiHexModeColumns_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Enter commits a typed value by running the same handler as a list selection.
      if (e.KeyChar == Convert.ToChar(Keys.Return))
      {
        tmiHexModeColumns_SelectedIndexChanged(sender, null);
      }
    }

    private void tmiHexModeColumns_TextUpdate(object sender, EventArgs e)
    {
      // Orange marks text typed but not yet committed with Enter or a selection.
      tmiHexModeColumns.BackColor = System.Drawing.Color.Orange;
    }

    private void tmiHexModeNewlineAfterByteLabel_Click(object sender, EventArgs e)
    {
      try
      {
        if (this.tmiHexModeNewlineAfterByteCheckLabel.Checked)
        {
          // Checking the option starts with 0x02, matching the first list entry and the designer
          // default text.
          this.DisplaySettings.HexadecimalModeNewlineAfterByte = 0x02;
        }
        else
        {
          this.DisplaySettings.HexadecimalModeNewlineAfterByte = null;
        }

        UpdateHexadecimalDisplayContextMenu();
        this.DisplaySettings = this.DisplaySettings;

        this.terminalTextbox.LockScrollToBottom();
      }
      catch (Exception ex)
      {
        Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
      }
    }

    private void tmiHexModeNewlineAfterMsLabel_Click(object sender, EventArgs e)
    {
      try
      {
        if (this.tmiHexModeNewlineAfterMsCheckLabel.Checked)
        {
          // Checking the option starts with 100 ms, matching the designer default text.
          this.DisplaySettings.HexadecimalModeNewlineAfterMsBetweenBytes = 100;
        }
        else
        {
          this.DisplaySettings.HexadecimalModeNewlineAfterMsBetweenBytes = -1;
        }
        UpdateHexadecimalDisplayContextMenu();
        this.DisplaySettings = this.DisplaySettings;

        this.terminalTextbox.LockScrollToBottom();
      }
      catch (Exception ex)
      {
        Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
      }
    }

    private void tmiHexModeNewlineAfterMs_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (e.KeyChar == Convert.ToChar(Keys.Return))
      {
        tmiHexModeNewlineAfterMs_SelectedIndexChanged(sender, null);
      }
    }

    private void tmiHexModeNewlineAfterMs_TextUpdate(object sender, EventArgs e)
    {
      tmiHexModeNewlineAfterMs.BackColor = System.Drawing.Color.Orange;
    }

    private void tmiHexModeNewlineAfterMs_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        // The parsed span is truncated to whole milliseconds; text that fails to parse throws and
        // turns the box red.
        var timespan = Generic.Helper.TimeHelper.ParseRelativeTimeString(this.tmiHexModeNewlineAfterMs.Text);
        this.DisplaySettings.HexadecimalModeNewlineAfterMsBetweenBytes = (int)timespan.TotalMilliseconds;
        tmiHexModeNewlineAfterMs.BackColor = Color.White;
        this.DisplaySettings = this.DisplaySettings;
      }
      catch
      {
        tmiHexModeNewlineAfterMs.BackColor = System.Drawing.Color.Red;
      }
    }

    private void tmiHexModeNewlineAfterByte_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (e.KeyChar == Convert.ToChar(Keys.Return))
      {
        tmiHexModeNewlineAfterByte_SelectedIndexChanged(sender, null);
      }
    }

    private void tmiHexModeNewlineAfterByte_TextUpdate(object sender, EventArgs e)
    {
      tmiHexModeNewlineAfterByte.BackColor = System.Drawing.Color.Orange;
    }

    private void tmiHexModeNewlineAfterByte_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        // Strips a lowercase "0x" and parses the rest as hex, so "0xAA" gives 170; "1FF" overflows
        // a byte and turns the box red.
        this.DisplaySettings.HexadecimalModeNewlineAfterByte = byte.Parse(tmiHexModeNewlineAfterByte.Text.Replace("0x", ""), System.Globalization.NumberStyles.HexNumber);
        tmiHexModeNewlineAfterByte.BackColor = System.Drawing.Color.White;
        this.DisplaySettings = this.DisplaySettings;
      }
      catch
      {
        tmiHexModeNewlineAfterByte.BackColor = System.Drawing.Color.Red;
      }
    }

    private void tmiCopyAll_Click(object sender, EventArgs e)
    {
      try
      {
        // Clipboard failures are ignored.
        Clipboard.SetText(this.terminalTextbox.GetAllTextAsString());
      }
      catch
      { }
    }

    private void tmiPaste_Click(object sender, EventArgs e)
    {
      try
      {
        if (Clipboard.ContainsText())
        {
          // Pasted text goes through LocalUserInput, so it is sent and optionally echoed like
          // typed text.
          this.LocalUserInput(Clipboard.GetText());
        }
      }
      catch
      { }
    }

    private void clearScreenToolstripMenuItem_Click(object sender, EventArgs e)
    {
      ClearTerminal();
    }

    private void tmiExportToFile_Click(object sender, EventArgs e)
    {
      SaveFileDialog saveFileDialog = new SaveFileDialog();
      saveFileDialog.Title = "Save terminal text to file";
      saveFileDialog.CheckFileExists = false;
      saveFileDialog.CheckPathExists = true;
      saveFileDialog.DefaultExt = "txt";
      saveFileDialog.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
      saveFileDialog.FilterIndex = 1;
      saveFileDialog.RestoreDirectory = true;
      try
      {
        if (saveFileDialog.ShowDialog() == DialogResult.OK)
        {
          // Writes the full buffered text, overwriting any existing file; failures are shown in an
          // error message box.
          System.IO.File.WriteAllText(saveFileDialog.FileName, this.terminalTextbox.GetAllTextAsString());
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show("Uitzondering tijdens bestand opslaan: " + Environment.NewLine + ex.Message, "Fout bij het opslaan", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void tmiLoggingFile_Click(object sender, EventArgs e)
    {
      // The item toggles: with no log open it asks for a file, otherwise it stops logging.
      if (logOutputStream == null)
      {
        // Sluit alle menus om te voorkomen dat de contextmenu's of dropdowns open blijven staan als het dialoog wordt getoond
        var previousTerminalMenuLocation = new Point(this.terminalMenu.Left, this.terminalMenu.Top);
        var previousTerminalMenuLoggingLocation = new Point(tmiLogging.DropDown.Left, tmiLogging.DropDown.Top);
        // The menu positions are saved first so both menus can be reopened at the same spots after
        // the modal dialog closes.
        terminalMenu.Close();

        SaveFileDialog saveFileDialog = new SaveFileDialog();
        saveFileDialog.Title = "Log to file";
        saveFileDialog.CheckFileExists = false;
        saveFileDialog.CheckPathExists = true;
        saveFileDialog.DefaultExt = "txt";
        saveFileDialog.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
        saveFileDialog.FilterIndex = 1;
        saveFileDialog.RestoreDirectory = true;
        try
        {
          if (saveFileDialog.ShowDialog() == DialogResult.OK)
          {
            // Opens the file through the LogToFile setter; a failure to create it lands in the
            // catch below.
            this.LogToFile = saveFileDialog.FileName;
          }

        }
        catch (Exception ex)
        {
          MessageBox.Show("Uitzondering bij starten log: " + Environment.NewLine + ex.Message, "Fout opslaan bestand", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // Heropen na het close van het contextmenu (en tmiLogging.DropDown) wegens dialoog 
        terminalMenu.Show(previousTerminalMenuLocation);
        tmiLogging.DropDown.Show(previousTerminalMenuLoggingLocation);
      }
      else
      {
        this.LogToFile = null;
        // The menu stays open after the click, so its labels are refreshed by hand to show the
        // stopped state.
        terminalMenu_Opening(null,null);
      }
    }

    private void tmiLoggingOpenLog_Click(object sender, EventArgs e)
    {
      // Flushed first so the opened file includes everything written so far.
      this.logOutputStream.Flush();
      System.Diagnostics.Process.Start(logOutputFilename);
    }

    private void tmiLoggingOpenLogDir_Click(object sender, EventArgs e)
    {
      // Opens the directory containing the current log file.
      System.Diagnostics.Process.Start(Path.GetDirectoryName(this.logOutputFilename));
    }

    private void tmiLoggingAddTimestamp_Click(object sender, EventArgs e)
    {
      // Affects lines written from now on; the already open file is not rewritten.
      this.LogAddTimestamp = tmiLoggingAddTimestamp.Checked;
    }

    public ContextMenuStrip GetMainContextMenu()
    {
      return this.terminalMenu;
    }

    private void DropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
    {
      // Cancelling only item-click closes keeps the dropdown open for further toggles, while
      // clicking outside or pressing Escape still closes it.
      if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
        e.Cancel = true;
    }

    // ------------------------------------
    //
    // Logging section
    //
    // ------------------------------------
    StreamWriter logOutputStream = null;
    /// <summary>
    /// Rollover threshold in bytes, checked after every write.
    /// </summary>
    const uint LOG_MAX_FILESIZE = 1048576; // 1MB
    private bool _logAddTimestamp = false;

    /// <summary>
    /// Returns null while not logging, even if a filename string remains.
    /// </summary>
    public string LogToFile
    {
      get
      {
        if (logOutputStream == null)
        {
          return null;
        }
        return logOutputFilename;
      }

      set
      {
        // Any open log is closed first, so each assignment replaces the log; null or whitespace
        // only stops logging.
        if (logOutputStream != null)
        {
          logOutputStream.Close();
          logOutputFilename = "";
          logOutputStream = null;
        }

        if (!string.IsNullOrWhiteSpace(value))
        {
          // StreamWriter with a path creates or overwrites the file; AutoFlush keeps
          // BaseStream.Length current for the size check in LogAppend.
          logOutputStream = new StreamWriter(value);
          logOutputStream.AutoFlush = true;
          logOutputFilename = value;

          if (_logAddTimestamp)
          {
            // LogAppend only prefixes text after a '\n', so the first line of a new file gets its
            // timestamp here.
            logOutputStream.Write("[" + DateTime.Now.ToString(this.terminalTextbox.TimestampFormat) + "] ");
          }
        }
      }
    }

    public bool LogAddTimestamp
    {
      get
      {
        return _logAddTimestamp;
      }

      set
      {
        _logAddTimestamp = value;
      }
    }


    private void LogAppend(string text)
    {
      try
      {
        if (logOutputStream == null)
        {
          return;
        }

        // The writer object itself is the lock, serializing writes made through this method.
        lock (logOutputStream)
        {
          string outputText = text;

          if (_logAddTimestamp)
          {
            // Example: "ab\ncd" becomes "ab\n[12:00:00.000] cd", using the terminal's timestamp
            // format.
            outputText = outputText.Replace("\n", "\n" + "[" + DateTime.Now.ToString(this.terminalTextbox.TimestampFormat) + "] ");
          }

          logOutputStream.Write(outputText);

          // Split log file into parts when max size
          if (logOutputStream.BaseStream.Length > LOG_MAX_FILESIZE)
          {
            // Builds the base path without extension for the next part file.
            string filestart = Path.GetDirectoryName(logOutputFilename) + "\\" + Path.GetFileNameWithoutExtension(logOutputFilename);

            // remove "subfile_XXXX" part from file-part
            string delimiter = "-subfile_";
            int idx = logOutputFilename.IndexOf(delimiter);
            uint subfileNr = 0;
            if (idx > -1)
            {
              subfileNr = uint.Parse(filestart.Substring(idx + delimiter.Length));
              filestart = logOutputFilename.Substring(0, idx);
            }

            // Create filename with part number
            subfileNr++;
            // The first rollover of C:\logs\run.txt opens C:\logs\run-subfile_0001.txt; through
            // the setter this closes the full file, opens the new one and writes its first
            // timestamp.
            this.LogToFile = filestart + delimiter + subfileNr.ToString("D4") + ".txt";
          }
        }
      }
      catch (Exception ex)
      {
        // Logging errors are only written to the console, so display output continues even if the
        // file cannot be written.
        Console.WriteLine("SerialTerminalControl - LogAppend Exception:" + ex.Message);
      }

    }


  }
}
