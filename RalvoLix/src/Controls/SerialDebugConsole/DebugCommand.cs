/*
 * Describes one serial debug console command: the text to send, how its button looks and where it
 * sits, and whether and how a parameter is asked for. The Category and Description attributes
 * group and explain each setting for tools that read them. Entered parameter values go into a
 * newest-first history limited to ParameterSaveLastXEnteredValues entries.
 * AddParameterValueToHistory moves a value to the front and then prunes the history, and
 * GetLastUsedParameterHistoryValue reads the front entry.
 */
using Selravo.DataTypes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;


namespace RalvoLix.Controls.SerialDebugConsole
{
	[Serializable]
	public class DebugCommand
	{
		/// <summary>
		/// Null until the first add or prune creates it; index 0 holds the most recently entered
		/// value.
		/// </summary>
		public List<string> ParameterValueHistory;

		[Category("Display")]
		[Description("Flag if to use bold text on button")]
		public bool TextBold { get; set; }

		[Category("Display")]
		[Description("Flag if to use italic text on button")]
		public bool TextItalic { get; set; }

		[Category("Display")]
		[Description("Extra margin from left item in pixels (Default: 0)")]
		public int LeftMargin { get; set; }

		[Category("Parameter")]
		[Description("Flag if parameter is requested in this command")]
		public bool ParameterEnabled { get; set; }

		[Category("Parameter")]
		[Description("Flag if the line index is sent (instead of the value of the option)")]
		public bool ParameterValueOptionsSendIndexInsteadOfString { get; set; }

		[Category("Display")]
		[Description("Name of this debug command")]
		public string CommandName { get; set; } = "";

		[Category("Display")]
		[Description("Text color to use on button")]
		public RGBAColor TextColor { get; set; } = new RGBAColor(Color.Black);

		[Category("Display")]
		[Description("Description of the command to use in tooltip/button hover")]
		public string CommandDescription { get; set; } = "";

		[Category("Display")]
		[Description("Which line to display the button on")]
		public int DisplayLine { get; set; } = 1;

		[Category("Command")]
		[Description("Text of the command to send")]
		public string CommandText { get; set; } = "";

		[Category("Parameter")]
		[Description("Question to ask user for paramter")]
		public string ParameterQuestion { get; set; } = "";

		[Category("Parameter")]
		[Description("Hint for user how to enter value")]
		public string ParameterValueHint { get; set; } = "";

		[Category("Parameter")]
		[Description("List of options to choose from")]
		public List<string> ParameterValueOptions { get; set; } = new List<string>();

		[Category("Parameter")]
		[Description("Allow the user to enter its own value (False = no)")]
		public bool ParameterAllowValueEditing { get; set; } = true;

		[Category("Parameter")]
		[Description("Remember the last X entered parameter values")]
		public uint ParameterSaveLastXEnteredValues { get; set; } = 10u;

		public DebugCommand()
		{
		}

		/// <summary>
		/// Unlike the property initializers, the defaults here leave CommandDescription and
		/// ParameterValueOptions null.
		/// </summary>
		public DebugCommand(string commandName, string commandText, string commandDescription = null, bool enableParameter = false, string parameterQuestion = "", string parameterValueHint = "", List<string> parameterValueOptions = null, bool sendValueOptionIndexInsteadOfString = false, bool allowValueEditing = true, uint saveLastXEnteredParameterValues = 10u)
		{
			CommandName = commandName;
			CommandText = commandText;
			CommandDescription = commandDescription;
			ParameterEnabled = enableParameter;
			ParameterQuestion = parameterQuestion;
			ParameterValueHint = parameterValueHint;
			ParameterValueOptions = parameterValueOptions;
			ParameterValueOptionsSendIndexInsteadOfString = sendValueOptionIndexInsteadOfString;
			ParameterAllowValueEditing = allowValueEditing;
			ParameterSaveLastXEnteredValues = saveLastXEnteredParameterValues;
		}

		public void AddParameterValueToHistory(string value)
		{
			// A limit of zero records nothing and leaves any existing history untouched.
			if (ParameterSaveLastXEnteredValues == 0)
				return;
			if (ParameterValueHistory == null)
				ParameterValueHistory = new List<string>();
			// Removing the first equal entry before inserting keeps repeats from piling up: with
			// history [b, a], adding a gives [a, b].
			ParameterValueHistory.Remove(value);
			ParameterValueHistory.Insert(0, value);
			ParameterPruneHistory();
		}

		public string GetLastUsedParameterHistoryValue()
		{
			// Returns null when the limit is zero, even if older entries are still stored.
			if (ParameterSaveLastXEnteredValues == 0 || ParameterValueHistory == null || ParameterValueHistory.Count == 0)
				return null;
			return ParameterValueHistory[0];
		}

		public void ParameterClearHistory()
		{
			ParameterValueHistory = new List<string>();
		}

		/// <summary>
		/// Also creates the list when it is null, so the history is never null after this call.
		/// </summary>
		public void ParameterPruneHistory()
		{
			if (ParameterValueHistory == null)
				ParameterValueHistory = new List<string>();
			if (ParameterValueHistory.Count > ParameterSaveLastXEnteredValues)
			{
				// The cast only runs when Count exceeds the limit, so keep always fits in an int
				// and is smaller than Count. With a limit of 10 and 12 entries, two entries are
				// removed from index 10 on, leaving the 10 newest.
				int keep = (int)ParameterSaveLastXEnteredValues;
				ParameterValueHistory.RemoveRange(keep, ParameterValueHistory.Count - keep);
			}
		}
	}
}
