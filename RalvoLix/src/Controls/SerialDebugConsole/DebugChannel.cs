/*
 * Holds the settings of one serial debug console channel (its name, TLA identifier, text color and
 * command list), each starting from a default.
 */
using Selravo.DataTypes;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace RalvoLix.Controls.SerialDebugConsole
{
    [Serializable]
    public class DebugChannel
    {
        [Category("Data")]
        [Description("Name of this debug channel")]
        public string Name { get; set; } = "Debug";

        [Category("Data")]
        [Description("TLA/Identifier of this channel (e.g: DBG)")]
        public string TLA { get; set; } = "DBG";


        [Category("Appearance")]
        [Description("Color for the text from this debug channel")]
        public RGBAColor TextColor { get; set; } = new RGBAColor(System.Drawing.Color.LightGray);

        [Category("Commands")]
        [Description("List of commands for this channel")]
        public List<DebugCommand> DebugCommands { get; set; } = new List<DebugCommand>();

        /// <summary>
        /// Leaves every default in place: Name "Debug", TLA "DBG", light gray text and an empty
        /// command list.
        /// </summary>
        public DebugChannel() { }
        /// <summary>
        /// Sets only Name and TLA, storing null as given; the color and command list keep their
        /// defaults.
        /// </summary>
        public DebugChannel(string name, string tla)
        {
            Name = name;
            TLA = tla;
        }
    }
}
