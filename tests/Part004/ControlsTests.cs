/*
 * Drives four WinForms components on the UI thread: it checks which colour range a level bar picks
 * by rendering it and sampling a pixel, hex line breaking in a serial terminal, page changes in a
 * wizard that can be refused, and applying one change set from an XML resource file to a form and
 * its nested controls. The resource test writes the file next to the executable and deletes it
 * afterwards.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RalvoLix.Controls;
using RalvoLix.ControlsReflection;
using Xunit;

namespace Tests.Part004
{
    public class ControlsTests
    {
        /// <summary>
        /// Renders the whole control into a bitmap the same size and reads one pixel inside the
        /// fill.
        /// </summary>
        private static Color FillColorNearBottom(BarLevelControl bar)
        {
            using (Bitmap bitmap = new Bitmap(bar.Width, bar.Height))
            {
                bar.DrawToBitmap(bitmap, new Rectangle(0, 0, bar.Width, bar.Height));
                // The bar starts 3 px from the left and is 20 px wide; its fill grows from the
                // bottom, which lies above the value name line.
                return bitmap.GetPixel(13, bar.Height - 40);
            }
        }

        [Fact]
        public void BarLevel_ColorRanges_FirstMatchingValueOrPercentageRangeWins()
        {
            UiThread.Run(() =>
            {
                BarLevelControl bar = new BarLevelControl { Size = new Size(152, 267), BarFillColor = Color.Green };
                // Ranges are checked in list order; the third one, flagged true, is taken as a
                // percentage of the bar span instead of a raw value.
                bar.BarColorRange = new List<BarLevelControl.ColorRange>
                {
                    new BarLevelControl.ColorRange(80, 100, Color.Red),
                    new BarLevelControl.ColorRange(70, 100, Color.Blue),
                    new BarLevelControl.ColorRange(20, 30, Color.Yellow, true),
                };

                // 90 lies in both 80–100 and 70–100, and red comes first in the list, so red wins.
                bar.BarValue = 90;
                Assert.Equal(Color.Red.ToArgb(), FillColorNearBottom(bar).ToArgb());
                // 75 lies only in 70–100, so the fill is blue.
                bar.BarValue = 75;
                Assert.Equal(Color.Blue.ToArgb(), FillColorNearBottom(bar).ToArgb());
                // 60 matches no range, so the bar falls back to BarFillColor.
                bar.BarValue = 60;
                Assert.Equal(Color.Green.ToArgb(), FillColorNearBottom(bar).ToArgb());

                // Percentage of the span: 110 of 0..400 is 27.5 %.
                bar.BarMaximum = 400;
                // 300 is outside both value ranges and, at 75 %, outside the 20–30 % range too, so
                // the fill stays green.
                bar.BarValue = 300;
                Assert.Equal(Color.Green.ToArgb(), FillColorNearBottom(bar).ToArgb());
                bar.BarValue = 110;
                Assert.Equal(Color.Yellow.ToArgb(), FillColorNearBottom(bar).ToArgb());
            });
        }

        [Fact]
        public void SerialTerminal_HexMode_BreaksLinesAtColumnCountAndOnNewlineByte()
        {
            UiThread.Run(() =>
            {
                // Four hex columns per line, no timestamps, and byte 0x02 marked as the newline
                // byte.
                SerialTerminalControl terminal = new SerialTerminalControl(new SerialTerminalControl.SerialTerminalDisplayConfig
                {
                    DisplayTimestamp = false,
                    HexadecimalModeEnable = true,
                    HexadecimalModeColumnSize = 4,
                    HexadecimalModeNewlineAfterByte = 0x02,
                });
                // Single throws unless the terminal contains exactly one text box, which pins down
                // where the output can be read.
                FastConsoleTextbox console = terminal.Controls.OfType<FastConsoleTextbox>().Single();

                terminal.DataReceived(new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0xAB });

                // Each byte is written as "0x" plus two hex digits and a space; the break falls
                // before 0x02, and the four-column limit then ends the second line after 0x05.
                Assert.Equal(new[] { "0x01 ", "0x02 0x03 0x04 0x05 ", "0x06 0xAB " },
                    console.GetAllTextAsString().Split(new[] { System.Environment.NewLine }, System.StringSplitOptions.None));
                terminal.Dispose();
            });
        }

        [Fact]
        public void WizardPages_PrePageChangeVeto_KeepsPage_AndEndReportsFinished()
        {
            UiThread.Run(() =>
            {
                WizardPages wizard = new WizardPages();
                for (int i = 0; i < 3; i++) wizard.TabPages.Add(new TabPage("Page " + i));
                bool allow = false;
                WizardPages.WizardPagesEventArgs last = null;
                // The callback records every requested change and approves it only when allow is
                // true.
                wizard.PrePageChangeCall = (s, e) => { last = e; return allow; };

                // A refused change leaves page 0 selected, yet the event still reports index 1 as
                // the requested target.
                wizard.GoToNextPage();
                Assert.Equal(0, wizard.SelectedIndex);
                Assert.Equal(1, last.nextStepIndex);

                allow = true;
                wizard.GoToNextPage(2);
                Assert.Equal(2, wizard.SelectedIndex);

                // Moving past the last page stays on index 2 and marks the wizard as finished.
                wizard.GoToNextPage();
                Assert.Equal(2, wizard.SelectedIndex);
                Assert.True(last.isWizardFinished);

                // With only three pages the call with 5 ends at index 0, the first page.
                wizard.GoToPreviousPage(5);
                Assert.Equal(0, wizard.SelectedIndex);
            });
        }

        [Fact]
        public void GraphicUserInterface_ResourceConfiguration_AppliesDefaultChangeSetToNamedForm()
        {
            UiThread.Run(() =>
            {
                string dir = Path.Combine(Application.StartupPath, "Resources");
                string file = Path.Combine(dir, "Configuration.xml");
                Directory.CreateDirectory(dir);
                // Both "Wrong" entries sit where they must not be applied, one in the "other"
                // change set and one under a different form name, so "Dealer tool" proves that set
                // and form are both matched by name.
                File.WriteAllText(file,
                    "<Configuration>" +
                    "<ChangeSet name=\"other\"><Form name=\"frmMain\"><Property name=\"Text\" type=\"System.String\">Wrong</Property></Form></ChangeSet>" +
                    "<ChangeSet name=\"default\">" +
                    "<Form name=\"frmOther\"><Property name=\"Text\" type=\"System.String\">Wrong</Property></Form>" +
                    "<Form name=\"frmMain\">" +
                    "<Property name=\"Text\" type=\"System.String\">Dealer tool</Property>" +
                    "<Control name=\"lblInner\"><Property name=\"Width\" type=\"System.Int32\">123</Property></Control>" +
                    "<CustomProperty name=\"tip\" type=\"System.String\">Hello</CustomProperty>" +
                    "</Form></ChangeSet></Configuration>");
                try
                {
                    Form form = new Form { Name = "frmMain", Text = "start" };
                    Panel panel = new Panel();
                    // The label sits inside a panel, so applying the change set must search nested
                    // controls and not only the form's direct children.
                    panel.Controls.Add(new Label { Name = "lblInner", Width = 10 });
                    form.Controls.Add(panel);

                    GraphicUserInterfaceControl.ApplyResourceConfiguration(form, "default");

                    Assert.Equal("Dealer tool", form.Text);
                    Assert.Equal(123, panel.Controls[0].Width);
                    // The custom property is not set on the form; it can only be read back through
                    // the loaded configuration.
                    Assert.Equal("Hello", GraphicUserInterfaceControl.ResourceConfig.GetChangeSetByName("default")
                        .GetInterfaceFormChanges("frmMain").GetCustomProperty("tip").Value);
                    form.Dispose();
                }
                finally
                {
                    // Deleting in finally keeps the file from leaking into later runs, even when
                    // an assert fails.
                    File.Delete(file);
                }
            });
        }
    }
}
