/*
 * Lays out and prints a report for a bike through a PrintDocument, drawing on the page Graphics in
 * hundredths of an inch. GenerateReport builds the list of page ids and attaches the PrintPage
 * handler: page 0 is always included, and page 1 only for manufacturer reports. PrintReport resets
 * the page index and starts printing. For each page the handler reads the margins into fields,
 * draws an optional branding footer and passes the page id to printPageContents. Page 0 gets
 * logos, the resized bike image with its clickable zones, and boxed parameter texts; page 1 gets
 * the error log. The page list is cleared after the last page, so GenerateReport has to run again
 * before each PrintReport.
 */
using RalvoLix.ControlsReflection;
using Selravo.ParameterInterface;
using Selravo.Programs.Brabemex.DealerTool.Bike;
using Selravo.Programs.Brabemex.Pedelec2_5G;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using GUI = RalvoLix;

namespace Selravo.Programs.Brabemex.DealerTool.Bike
{
    /// <summary>
    /// Keeps layout values in fields because the PrintPage handler runs once per page, and the
    /// margins, positions and page index must survive from one call to the next.
    /// </summary>
    class BikeReportPrinter
    {
        /// <summary>
        /// Supplies the bike image drawn on page 0 and the clickable zones that printPaper_Paint
        /// redraws over it; both are read while a page prints, not when GenerateReport is called.
        /// </summary>
        public Forms.InteractivePicturebox InteractivePicturebox { get; set; }
        /// <summary>
        /// Source of every printed value. Its motorController supplies the parameters, battery
        /// health and error log, and its DiagnosticsTests supply the maintenance texts. A null
        /// motorController ends page 0 after the frame number box and reduces the error log to one
        /// "Not available" row.
        /// </summary>
        private Pedelec2_5G.Pedelec _pedelec;
        private GUI.UserManagement.User _currentUser;
        /// <summary>
        /// Formats of text
        /// </summary>
        Font printTextFont;
        Font printTitleFont;
        Font printHeadingFont;
        /// <summary>
        /// variables to keep track of locations, dimentions and types of papers and pages
        /// </summary>
        float pageYPosition;
        /// <summary>
        /// Set from MarginBounds at the start of every page, so a change of page settings between
        /// pages is picked up.
        /// </summary>
        float leftMargin;
        float rightMargin;
        float pageWidth;
        /// <summary>
        /// Bottom of the page minus 30, lowered further by the footer height when a footer is
        /// drawn.
        /// </summary>
        float pageHeigth;
        /// <summary>
        /// Counter used only while building pages: GenerateReport adds its current value and
        /// increments it for the manufacturer page. It is set back to 0 after the last page prints.
        /// </summary>
        int pagenumber;
        /// <summary>
        /// Index into pages of the page now printing; PrintReport sets it to 0 and the handler
        /// increments it after each page.
        /// </summary>
        int pageCounter;
        /// <summary>
        /// Holds the sender of the current PrintPage event so that printPageContents, which has no
        /// sender parameter, can pass it to printPaper_Paint.
        /// </summary>
        object reportType;
        /// <summary>
        /// image of the bike and the initial image parameters
        /// </summary>
        Image bikeImage;
        /// <summary>
        /// Top-left corner of the bike image, recomputed on every page from the left margin and the
        /// page top.
        /// </summary>
        private int positionBikeimageX;
        private int positionBikeimageY;
        /// <summary>
        /// Pixel size of the picture box image before ResizeImage replaces bikeImage with its 1020
        /// by 720 copy.
        /// </summary>
        private int bikeImageHeight;
        private int bikeImageWidth;
        /// <summary>
        /// Max number of errors on error log that are printed
        /// </summary>
        readonly int RECENT_ERRORLOG_COUNT = 10;
        /// <summary>
        /// list to track error log entries not on unixtime but normal time
        /// </summary>
        List<long> TimeList = new List<long>();
        List<long> TimeListSorted = new List<long>();
        /// <summary>
        /// margin on the right for printing page to compensate the lost space of image
        /// </summary>
        int imageMarginOffset = 75;
        /// <summary>
        /// lists for support modes and check the bike parameters
        /// </summary>
        List<int> supportModes = new List<int>();
        List<double> supportModesODO = new List<double>();
        /// <summary>
        /// Ordered page ids for the current print job: printPageContents draws id 0 as the bike
        /// summary and id 1 as the error log. GenerateReport fills the list and the handler empties
        /// it when the last page is printed.
        /// </summary>
        List<int> pages = new List<int>();
        List<int> checkTheBikeIndex = new List<int>();
        private UserAuthentication UserAuthentication { get; set; }
        /// <summary>
        /// Set by GenerateReport; true adds page 1 with the error log to the next print job.
        /// </summary>
        private bool Manufacturer { get; set; }

        /// <summary>
        /// Stores the bike, user, picture box and authentication objects for later printing and
        /// creates the fonts; nothing is read from the bike or drawn here. Every text box uses the
        /// 10 point Arial printTextFont.
        /// </summary>
        public BikeReportPrinter(Pedelec2_5G.Pedelec pedelec, GUI.UserManagement.User currentUser, Forms.InteractivePicturebox interactivePicturebox, UserAuthentication userAuthentication)
        {
            this._pedelec = pedelec;
            this._currentUser = currentUser;
            this.InteractivePicturebox = interactivePicturebox;
            this.UserAuthentication = userAuthentication;
            printTextFont = new Font("Arial", 10);
            printTitleFont = new Font("Arial", 16, FontStyle.Bold);
            printHeadingFont = new Font("Arial", 10, FontStyle.Bold);
        }
        /// <summary>
        /// Registers the pages of the report and hooks the print page handler to the print document
        /// </summary>
        /// <param name="printDocument">document that the report is printed with</param>
        /// <param name="manufacturer">true adds the error log page to the report</param>
        public void GenerateReport(System.Drawing.Printing.PrintDocument printDocument, bool manufacturer)
        {
            Manufacturer = manufacturer;
            // Page 0 is always added. With pagenumber at 0, a manufacturer call gives pages [0, 1]
            // and any other call gives [0]. The list is only cleared once the last page has
            // printed, so call this once before each PrintReport.
            pages.Add(pagenumber);
            if (Manufacturer == true)
            {
                pagenumber++;
                pages.Add(pagenumber);
            }
            // The handler is detached first so that it is attached to the document's PrintPage event only once.
            printDocument.PrintPage -= printDocument_PrintPage;
            printDocument.PrintPage += printDocument_PrintPage;
        }

        public void PrintReport(System.Drawing.Printing.PrintDocument printDocument)
        {
            // After the last page the handler leaves pageCounter equal to pages.Count. It has to
            // be reset here before the next job, or pages[pageCounter] would index past the list.
            pageCounter = 0;
            // Print raises PrintPage once per page for as long as the handler sets HasMorePages to
            // true; GenerateReport must already have filled pages and attached the handler.
            printDocument.Print();
        }
        /// <summary>
        /// main event handler for the print that controls pages and print process
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // parameters for margins for the paper
            leftMargin = e.MarginBounds.Left;
            // Margins and page bounds are read again on every call because each PrintPage call
            // brings its own PrintPageEventArgs.
            rightMargin = e.MarginBounds.Right;
            pageWidth = e.MarginBounds.Right - e.MarginBounds.Left;
            // The drawing cursor starts at the physical page top, not the top margin; page 0 later
            // moves it down by the height of the taller header logo.
            pageYPosition = e.PageBounds.Top;
            pageHeigth = e.PageBounds.Bottom - 30;
            reportType = sender;
            // approximated values on where to draw the bike image
            positionBikeimageX = Convert.ToInt32((leftMargin - imageMarginOffset) + 40);
            positionBikeimageY = Convert.ToInt32(pageYPosition);

            // tries to draw footer for page from branding config
            if (GraphicUserInterfaceControl.BrandingConfig.GetChangeSetByName("default").GetGlobalProperty("PrintPageFooter") != null)
            {
                try
                {
                    // The configured footer path goes to Image.FromFile as it is, while the header
                    // logos are prefixed with the application base directory. Any load or draw
                    // failure is swallowed, and the page then prints without a footer.
                    Image footerImage = Image.FromFile((string)GraphicUserInterfaceControl.BrandingConfig.GetChangeSetByName("default").GetGlobalProperty("PrintPageFooter").Value);
                    // Converts pixels to hundredths of an inch through the image DPI: an image 150
                    // pixels high at 96 DPI gives 150 / 96 * 100 = 156.25.
                    float footerHeigth = (footerImage.Height / footerImage.VerticalResolution) * 100;
                    float footerWidth = (footerImage.Width / footerImage.HorizontalResolution) * 100;
                    // Centres the footer on the full page width and rests its bottom on
                    // pageHeigth. PageBounds.Width / 2 is integer division, so an 850 wide page
                    // with a 400 wide footer gives x = 425 - 200 = 225.
                    PointF point = new PointF((e.PageBounds.Width / 2) - (footerWidth / 2), (pageHeigth - footerHeigth));
                    e.Graphics.DrawImage(footerImage, point);
                    // Shrinks the usable height so that the footer's space is kept below the
                    // content.
                    pageHeigth -= footerHeigth;
                }
                catch
                {
                }
            }

            // Draws the page whose id sits at the current index. The footer is already on the
            // page, so any content that overlaps it is painted over it.
            printPageContents(pages[pageCounter], e);

            // increment counter to next page
            pageCounter++; 
            // check if there is more data for the report
            if (pageCounter >= pages.Count)
            {
                // Last page: the job ends and both the page list and pagenumber are reset, so the
                // next job needs a fresh GenerateReport.
                e.HasMorePages = false;
                pagenumber = 0; // varibale defined outside 
                pages.Clear(); // calss variable so need to be cleared after everything done.
            }
            else
            {
                e.HasMorePages = true; // raises the print page event again.
            }
        }

        /// <summary>
        /// pritnPageContens calls data get and draw functions for every page. 
        /// </summary>
        /// <param name="pageContents"></param>
        /// <param name="e"></param>


        private void printPageContents(int pageContents, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Only ids 0 and 1 draw content; any other id leaves the page with just the footer.
            switch (pageContents)
            {
                // Bike summary page: header logos, the bike image with its zones, then boxes at
                // fixed coordinates in page units that do not follow pageYPosition.
                case 0:

                    // Print images from branding config

                    float maxImageHeight = 0;
                    // Left hand side logo
                    if (GraphicUserInterfaceControl.BrandingConfig.GetChangeSetByName("default").GetGlobalProperty("PrintPageHeaderBrandLogo") != null)
                    {
                        try
                        {
                            // Logo paths are relative to the application base directory. A missing
                            // file or a load failure draws nothing and leaves maxImageHeight
                            // unchanged.
                            string imagePath = AppDomain.CurrentDomain.BaseDirectory + (string)GraphicUserInterfaceControl.BrandingConfig.GetChangeSetByName("default").GetGlobalProperty("PrintPageHeaderBrandLogo").Value;
                            if (File.Exists(imagePath))
                            {
                                Image brandLogo = Image.FromFile(imagePath);
                                float brandLogoWidth = (brandLogo.Width / brandLogo.HorizontalResolution) * 100;
                                float brandLogoHeight = (brandLogo.Height / brandLogo.VerticalResolution) * 100;
                                // Right-aligns the logo 75 units beyond the right margin: with
                                // rightMargin 750 and a logo 200 wide, x = 750 + 75 - 200 = 625.
                                PointF brandLogoPoint = new PointF((rightMargin + imageMarginOffset) - brandLogoWidth, pageYPosition);
                                e.Graphics.DrawImage(brandLogo, brandLogoPoint);
                                // maxImageHeight ends as the height of the taller of the two logos
                                // and is added to pageYPosition further down.
                                if (brandLogoHeight > maxImageHeight)
                                {
                                    maxImageHeight = brandLogoHeight;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    // Right hand side logo
                    if (GraphicUserInterfaceControl.BrandingConfig.GetChangeSetByName("default").GetGlobalProperty("PrintPageHeaderDealerLogo") != null)
                    {
                        try
                        {
                            string imagePath = AppDomain.CurrentDomain.BaseDirectory + (string)GraphicUserInterfaceControl.BrandingConfig.GetChangeSetByName("default").GetGlobalProperty("PrintPageHeaderDealerLogo").Value;
                            if (File.Exists(imagePath))
                            {
                                Image dealerLogo = Image.FromFile(imagePath);
                                float dealerLogoWidth = (dealerLogo.Width / dealerLogo.HorizontalResolution) * 100;
                                float dealerLogoHeight = (dealerLogo.Height / dealerLogo.VerticalResolution) * 100;
                                // Uses the same right alignment as the first logo, but 100 units
                                // lower.
                                PointF dealerLogoPoint = new PointF((rightMargin + imageMarginOffset) - dealerLogoWidth, pageYPosition + 100);
                                e.Graphics.DrawImage(dealerLogo, dealerLogoPoint);
                                if (dealerLogoHeight > maxImageHeight)
                                {
                                    maxImageHeight = dealerLogoHeight;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    // Print bike image
                    if (InteractivePicturebox.Image != null)
                    {
                        try
                        {
                            bikeImage = InteractivePicturebox._pictureBox.Image;
                            // The original pixel size is saved before bikeImage is replaced by the
                            // resized copy.
                            bikeImageWidth = bikeImage.Width;
                            bikeImageHeight = bikeImage.Height;
                            // Stretches the image to exactly 1020 by 720 pixels whatever its
                            // aspect ratio. ResizeImage keeps the source DPI, so at 300 DPI the
                            // image prints 3.4 by 2.4 inches. The resized bitmap stays in
                            // bikeImage, where printPaper_Paint scales the zones against it.
                            bikeImage = ResizeImage(bikeImage, 340 * 3, 240 * 3);
                            PointF point = new PointF(positionBikeimageX, positionBikeimageY);
                            // DrawImage with only a point draws at the physical size given by the
                            // image's DPI, not at its pixel count in page units.
                            e.Graphics.DrawImage(bikeImage, point);
                        }
                        catch
                        {
                        }
                    }
                    // printPaper_Paint draw the clickable regions on the image. It is EventHandler
                    printPaper_Paint(reportType, e);

                    // sensor type(s) of the bike without the word "Sensor"
                    string sensorTypesText = "NA";
                    // Stays "NA" when there is no controller or it has no SensorTypes parameter;
                    // the Sensor Information box prints this text later.
                    if (_pedelec.motorController != null && _pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.SensorTypes) != null)
                    {
                        sensorTypesText = GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.SensorTypes));
                        // Removes the word before or after a space: "Torque Sensor, Cadence
                        // Sensor" becomes "Torque, Cadence".
                        sensorTypesText = sensorTypesText.Replace(" Sensor", "");
                        sensorTypesText = sensorTypesText.Replace("Sensor ", "");
                    }

                    // Update y-cordinates by the height of the header images
                    // goal of this is to move text below bike image
                    pageYPosition += maxImageHeight;

                    // prints the info of the bike at the beginning of the page
                    {
                        // Prints the version of the assembly that holds this class and today's
                        // local date as day.month.year without leading zeros.
                        string textToPrint = "Version of diagnostic: " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version + "\nGenerated on: " + DateTime .Now.ToString("d.M.yyyy");
                        // addTextBox draws a bordered rectangle at these fixed coordinates and
                        // clips any text that does not fit inside it.
                        addTextBox(textToPrint, 510, 250, 280, 35, e, 0);
                    }

                    // using functions below, every parameter is printed on its own section
                    {
                        string textToPrint;
                        // Prints "NA" both when there is no controller and when the frame number
                        // parameter is missing.
                        if (_pedelec.motorController != null && _pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.GeneratedFrameNumber) != null)
                        {
                            textToPrint = "Framenumber: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.GeneratedFrameNumber));
                        }
                        else
                        {
                            textToPrint = "Framenumber: NA";
                        }
                        addTextBox(textToPrint, 510, 295, 280, 20, e, 0);
                    }

                    // without motor controller nothing else is printed on this page
                    if (_pedelec.motorController == null)
                    {
                        // Leaving the case here also skips the maintenance box, even though its
                        // texts come from DiagnosticsTests and not from the controller.
                        break;
                    }

                    {
                        // Each line is added only when its parameter exists, so a missing
                        // parameter removes its line instead of printing a placeholder.
                        string text = "BikeInformation\n\n";
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.WheelCircumference) == null))
                        {
                            text = text + "    -    Wheel diameter: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.WheelCircumference)) + " mm\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.LimitationMaximumVelocity) == null))
                        {
                            text = text + "    -    Maximum speed: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.LimitationMaximumVelocity)) + " km/h\n";
                        }
                        // The support and walk assist lines depend on SupportType1ID existing. If
                        // it does not, the else branch replaces the whole text, including any
                        // wheel and speed lines already added, with a fixed block of NA lines.
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.SupportType1ID) == null))
                        {
                            text = text + "    -    Starting response: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.SupportType1ID)) + "\n";
                            if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.DynamicPower) == null))
                            {
                                text = text + "    -    Torque sensor intensity: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.DynamicPower)) + "\n";
                            }
                            if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.WalkAssistSpeed) == null))
                            {
                                text = text + "    -    Walk assist speed: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.WalkAssistSpeed)) + " km/h\n";
                            }
                            if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.WalkAssistPower) == null))
                            {
                                text = text + "    -    Walk assist power: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.WalkAssistPower));
                            }
                        }
                        else
                        {
                            text = "BikeInformation\n\n    -    Wheel circumference: NA\n    -    Maximum speed: NA\n    -    Starting response: NA\n    -    Starting power reduction: NA\n    -    Torque sensor intensity: NA\n    -    Walk assist speed: NA\n    -    Walk assist power: NA";
                        }
                        addTextBox(text, 20, 250, 480, 150, e, 0);
                    }
                    {
                        string textToPrint = "Controller information\n\n";
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorControllerserialnumber) == null))
                        {
                            textToPrint = textToPrint + "    -    Serial number: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorControllerserialnumber)) + "\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorControllerhardwarerevision) == null))
                        {
                            textToPrint = textToPrint + "    -    Hardware revision: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorControllerhardwarerevision)) + "\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorControllersoftwareversion) == null))
                        {
                            textToPrint = textToPrint + "    -    Software version: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorControllersoftwareversion)) + "\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.ConfigurationID) == null))
                        {
                            textToPrint = textToPrint + "    -    Controller XML: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.ConfigurationID)) + "\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.statuserrors) == null))
                        {
                            textToPrint = textToPrint + "    -    Error status: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.statuserrors)) + "\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.operatingmode) == null))
                        {
                            textToPrint = textToPrint + "    -    Bike setting: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.operatingmode)) + "\n";
                        }

                        // Battery health is appended without a parameter check; the only guard is
                        // the earlier check that the controller exists.
                        textToPrint += "    -    Battery state of health: " + _pedelec.motorController.BatteryStateOfHealth.ToString() + "%";

                        addTextBox(textToPrint, 20, 410, 480, 150, e, 0);
                    }

                    {
                        // Serial number, hardware revision and error status here read the same
                        // controller parameters as the Controller information box.
                        string text = "Motor information\n\n";
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorControllerserialnumber) == null))
                        {
                            text = text + "    -     Serial Number: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorControllerserialnumber)) + "\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorControllerhardwarerevision) == null))
                        {
                            text = text + "    -     Hardware Revision: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MotorControllerhardwarerevision)) + "\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.KRPMCUTOFF_FACTOR) == null))
                        {
                            text = text + "    -     KRPM CUTOFF-Factor: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.KRPMCUTOFF_FACTOR)) + "\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.Motorcurrent) == null))
                        {
                            text = text + "    -     Current: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.Motorcurrent)) + "\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.statuserrors) == null))
                        {
                            text = text + "    -     Error Status: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.statuserrors));
                        }
                        addTextBox(text, 510, 325, 280, 130, e, 0);
                    }

                    {
                        // The sensor type line uses the text with "Sensor" removed, prepared
                        // above, rather than the raw parameter value.
                        string text = "Sensor Information\n\n";
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.SensorTypes) == null))
                        {
                            text = text + "    -    Sensor type(s): " + sensorTypesText + "\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.BBpulseforwardrotationcount) == null))
                        {
                            text = text + "    -    BB-pulse forward rotation count: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.BBpulseforwardrotationcount)) + "\n";
                        }
                        addTextBox(text, 510, 465, 280, 70, e, 0);
                    }
                    {
                        string text = "Bias values\n\n";
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.IBIAS_VALUE_1) == null))
                        {
                            string tempvalue1 = GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.IBIAS_VALUE_1));
                            string tempValueToPrint1 = "";
                            // A value longer than 10 characters is cut to its first 10, so
                            // "0.123456789012" prints as "0.12345678"; shorter values pass through
                            // unchanged. The same rule applies to all six bias values.
                            if (tempvalue1.Length > 10)
                            {
                                tempValueToPrint1 = tempvalue1.Remove(10);
                            }
                            else
                            {
                                tempValueToPrint1 = tempvalue1;
                            }
                            text = text + "    -    I bias value 1: " + tempValueToPrint1 + " A\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.IBIAS_VALUE_2) == null))
                        {
                            string tempvalue2 = GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.IBIAS_VALUE_2));
                            string tempValueToPrint2 = "";
                            if (tempvalue2.Length > 10)
                            {
                                tempValueToPrint2 = tempvalue2.Remove(10);
                            }
                            else
                            {
                                tempValueToPrint2 = tempvalue2;
                            }
                            text = text + "    -    I bias value 2: " + tempValueToPrint2 + " A\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.IBIAS_VALUE_3) == null))
                        {
                            string tempvalue3 = GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.IBIAS_VALUE_3));
                            string tempValueToPrint3 = "";
                            if (tempvalue3.Length > 10)
                            {
                                tempValueToPrint3 = tempvalue3.Remove(10);
                            }
                            else
                            {
                                tempValueToPrint3 = tempvalue3;
                            }
                            text = text + "    -    I bias value 3: " + tempValueToPrint3 + " A\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.VBIAS_VALUE_1) == null))
                        {
                            string tempvalue4 = GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.VBIAS_VALUE_1));
                            string tempValueToPrint4 = "";
                            if (tempvalue4.Length > 10)
                            {
                                tempValueToPrint4 = tempvalue4.Remove(10);
                            }
                            else
                            {
                                tempValueToPrint4 = tempvalue4;
                            }
                            text = text + "    -    V bias value 1: " + tempValueToPrint4 + " V\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.VBIAS_VALUE_2) == null))
                        {
                            string tempvalue5 = GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.VBIAS_VALUE_2));
                            string tempValueToPrint5 = "";
                            if (tempvalue5.Length > 10)
                            {
                                tempValueToPrint5 = tempvalue5.Remove(10);
                            }
                            else
                            {
                                tempValueToPrint5 = tempvalue5;
                            }
                            text = text + "    -    V bias value 2: " + tempValueToPrint5 + " V\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.VBIAS_VALUE_3) == null))
                        {
                            string tempvalue6 = GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.VBIAS_VALUE_3));
                            string tempValueToPrint6 = "";
                            if (tempvalue6.Length > 10)
                            {
                                tempValueToPrint6 = tempvalue6.Remove(10);
                            }
                            else
                            {
                                tempValueToPrint6 = tempvalue6;
                            }
                            text = text + "    -    V bias value 3: " + tempValueToPrint6 + " V";
                        }
                        addTextBox(text, 510, 545, 280, 140, e, 0);
                    }

                    {
                        // Motor learning values follow the same rule of skipping missing
                        // parameters, and each one is read separately from the controller.
                        string text = "Motor learning values\n\n";
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MaxCurrent) == null))
                        {
                            text = text + "    -    Max current: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.MaxCurrent)) + " A\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.LD) == null))
                        {
                            text = text + "    -    LD: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.LD)) + "\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.LQ) == null))
                        {
                            text = text + "    -    LQ: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.LQ)) + "\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.RS) == null))
                        {
                            text = text + "    -    RS: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.RS)) + "\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.Flux) == null))
                        {
                            text = text + "    -    Flux: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.Flux)) + "\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.ControlPoles) == null))
                        {
                            text = text + "    -    Control Poles: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.ControlPoles)) + "\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.IQ_SPEED_KP) == null))
                        {
                            text = text + "    -    IQ Speed KP: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.IQ_SPEED_KP)) + "\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.IQ_SPEED_KI) == null))
                        {
                            text = text + "    -    IQ Speed KI: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.IQ_SPEED_KI)) + "\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.IQ_CURRENT_KP) == null))
                        {
                            text = text + "    -    IQ KP: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.IQ_CURRENT_KP)) + "\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.IQ_CURRENT_KI) == null))
                        {
                            text = text + "    -    IQ KI: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.IQ_CURRENT_KI)) + "\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.ID_CURRENT_KP) == null))
                        {
                            text = text + "    -    ID KP: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.ID_CURRENT_KP)) + "\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.ID_CURRENT_KI) == null))
                        {
                            text = text + "    -    ID KI: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.ID_CURRENT_KI)) + "\n";
                        }
                        if (!(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.GearRatio) == null))
                        {
                            text = text + "    -    Gear ratio: " + GetParameterValueAsString(_pedelec.motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.GearRatio));
                        }
                        // At 250 units this is the tallest box on the page; lines beyond its
                        // height are clipped.
                        addTextBox(text, 20, 570, 480, 250, e, 0);
                    }

                    string[] tempActiveMaintenance;

                    // When diagnostic 208 is active, GetActiveDiagnosticsTexts gets a fixed id
                    // list that starts with 208 and a true flag; otherwise it gets no list and
                    // false.
                    if (_pedelec.DiagnosticsTests.IsDiagnosticActive(208))
                    {
                        int[] paramsMaintenanceToBeMoved = new int[] { 208, 10, 103, 104, 106, 107, 301, 302 };
                        tempActiveMaintenance = _pedelec.DiagnosticsTests.GetActiveDiagnosticsTexts(false, paramsMaintenanceToBeMoved, true);
                    }
                    else
                    {
                        tempActiveMaintenance = _pedelec.DiagnosticsTests.GetActiveDiagnosticsTexts(false, null, false);
                    }

                    // Joins the texts one per line. With no active diagnostics the box is still
                    // drawn, empty.
                    string textMaintenance = "";
                    foreach (string maintenanceText in tempActiveMaintenance)
                    {
                        textMaintenance += maintenanceText + Environment.NewLine;
                    }
                    // Last box on page 0; it ends at y = 695 + 120 = 815.
                    addTextBox(textMaintenance, 510, 695, 280, 120, e, 0);

                    break;

                // Error log page, present only when GenerateReport was called with manufacturer
                // set to true.
                case 1:

                    // {0, -30} left-aligns "Time" in a 30-character field before the tab; entry
                    // rows use no padding, only the tab.
                    string errorsText = "Error log: \n\n" +
                    String.Format("{0, -30}\t {1, 0}", "Time", "Error") + "\n\n";

                    // Counts printed rows, null entries included, so that printing stops at
                    // RECENT_ERRORLOG_COUNT.
                    int errorLogEntriesPrinted = 0;


                    if (_pedelec.motorController != null)
                    {
                        // With a controller but no ErrorLog object, only the header is printed.
                        if (_pedelec.motorController.ErrorLog != null)
                        {
                            // An empty log replaces the whole text, header included, with a single
                            // message.
                            if (_pedelec.motorController.ErrorLog.ListData.Count == 0)
                            {
                                errorsText.Remove(0, 0);
                                errorsText = "Error log is empty";
                            }
                            else
                            {
                                // Walks backwards from the last list entry and stops after 10
                                // rows: with 25 entries, indices 24 down to 15 are printed.
                                for (int j = _pedelec.motorController.ErrorLog.ListData.Count - 1; j >= 0; j--)
                                {
                                    if (_pedelec.motorController.ErrorLog.ListData[j] != null)
                                    {
                                        // Each entry is cast to MotorController.ErrorLogEntry and
                                        // shown as its Time string followed by its Error value.
                                        errorsText += String.Format("{0, 0}\t {1, 0}", ((MotorController.ErrorLogEntry)_pedelec.motorController.ErrorLog.ListData[j]).Time.ToString(), ((MotorController.ErrorLogEntry)_pedelec.motorController.ErrorLog.ListData[j]).Error) + "\n";
                                    }
                                    else
                                    {
                                        errorsText += String.Format("{0, 0}\t {1, 0}", "Not available", "Not available") + "\n";
                                    }
                                    errorLogEntriesPrinted++;
                                    if (errorLogEntriesPrinted >= this.RECENT_ERRORLOG_COUNT)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without a controller, a single "Not available" row follows the header.
                        errorsText += String.Format("{0, 0}\t {1, 0}", "Not available", "Not available");
                    }                    
                    // Drawn at the fixed position 20, 20, not offset by the margins; text beyond
                    // the box height is clipped.
                    addTextBox(errorsText, 20, 20, 480, 250, e, 0);


                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Adds the text to the printable rectangle
        /// </summary>
        /// <param name="text">string to be written to the picturebox. Linebreaks with \n,button doesnt work</param>
        /// <param name="x">left position to begin the rectangle</param>
        /// <param name="y">top position to begin the rectangle</param>
        /// <param name="width">width of the rectangle</param>
        /// <param name="height">height of the rectangle</param>
        /// <param name="e">page settings etc to written when writing to rectangle</param>
        private void addTextBox(string text, int x, int y, int width, int height, System.Drawing.Printing.PrintPageEventArgs e, float angle)
        {
            // Every call in this class passes an angle of 0, so only the else branch runs; a
            // positive angle would shift and rotate both the text and its border.
            if (angle > 0)
            {
                RectangleF rectMaintenance = new RectangleF(x, y, width, height);
                // TranslateTransform and RotateTransform change e.Graphics itself and are not
                // reset here, so they would also apply to everything drawn later on the same page.
                e.Graphics.TranslateTransform(width * 0.97f, height / 5);
                e.Graphics.RotateTransform(angle);
                e.Graphics.DrawString(text, printTextFont, Brushes.Black, rectMaintenance);
                e.Graphics.DrawRectangle(Pens.Black, Rectangle.Round(rectMaintenance));
            }
            else
            {
                RectangleF rectMaintenance = new RectangleF(x, y, width, height);
                // DrawString wraps the text inside the rectangle, starts a new line at each "\n"
                // and clips whatever does not fit. The border is drawn after the text, with the
                // rectangle rounded to whole units.
                e.Graphics.DrawString(text, printTextFont, Brushes.Black, rectMaintenance);
                e.Graphics.DrawRectangle(Pens.Black, Rectangle.Round(rectMaintenance));
            }
        }

        /// <summary>
        /// returns the value of the parameter as a string
        /// </summary>
        /// <param name="p">parameter to get value as string representation</param>
        /// <param name="formatSpecifier">formatspecifier can be "g" "f"</param>
        /// <param name="enumValues">If the parameter is an enum, the type of the enum</param>
        /// <returns>The value of the parameter as string</returns>
        private string GetParameterValueAsString(ParameterInterface.Parameter p, string formatSpecifier = "", Type enumValues = null)
        {
            // A null raw value yields "Not available". When enumValues is given, the raw value is
            // converted to that enum and printed by member name, or as a number when no member
            // matches; Enum.ToObject throws for a value that is not an integral type. Otherwise
            // the parameter formats itself with formatSpecifier.
            if (p.Get("") == null)
            {
                return "Not available";
            }
            else
            {
                if (enumValues != null)
                {
                    return Enum.ToObject(enumValues, p.Get("")).ToString();
                }
                else
                {
                    return p.ToString(formatSpecifier).ToString();
                }
            }
        }
        /// <summary>
        /// Event handler method for drawing clickable regions to image.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        public void printPaper_Paint(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Antialiasing is set on the page Graphics and stays on for everything drawn later on
            // that page, including the box borders.
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Point zLoc = new Point();
            Size zSize = new Size();
            // For each zone, the unscaled location and size are scaled against bikeImage using the
            // fixed pairs 540, 290 and 500, 300, then drawn with the zone's colour and label.
            // printPageContents calls this after drawing the bike image, so bikeImage holds the
            // resized copy.
            foreach (Forms.InteractivePicturebox.ClickableZone z in InteractivePicturebox.clickableZones)
            {
                int index = InteractivePicturebox.clickableZones.IndexOf(z);
                zLoc = InteractivePicturebox.getScaledPosition(z.zone.getUnscaledLocation(), bikeImage, 540, 290);
                zSize = InteractivePicturebox.getScaledSize(z.zone.getUnscaledSize(), bikeImage, 500, 300);
                z.zone.drawScaled(InteractivePicturebox, e.Graphics, z.color, zLoc, zSize, bikeImage, 500, 300, z.labelText);
            }
        }
        /// <summary>
        /// Resize image to new width and height parameters while still having good quality of image for later print
        /// </summary>
        /// <param name="image">image to be resized</param>
        /// <param name="width">width in pixels for the resized img</param>
        /// <param name="height">height in pixels for the resized img</param>
        /// <returns></returns>
        public static Bitmap ResizeImage(Image image, int width, int height)
        {
            // Draws the whole source image into a new bitmap of exactly width by height pixels,
            // stretching it when the aspect ratios differ.
            var destRect = new Rectangle(0, 0, width, height);
            var destImage = new Bitmap(width, height);

            // Copying the source DPI ties the printed size to the new pixel count: DrawImage at a
            // point prints the bitmap width / DPI inches wide.
            destImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);

            using (var graphics = Graphics.FromImage(destImage))
            {
                // SourceCopy writes source pixels over the blank bitmap, alpha included, instead
                // of blending them.
                graphics.CompositingMode = CompositingMode.SourceCopy;
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                using (ImageAttributes wrapMode = new ImageAttributes())
                {
                    // Mirrored tiling gives the interpolation real neighbouring pixels at the
                    // borders, which keeps a faint edge from forming around the resized image.
                    wrapMode.SetWrapMode(WrapMode.TileFlipXY);
                    graphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height, System.Drawing.GraphicsUnit.Pixel, wrapMode);
                }
            }
            // The caller owns the returned bitmap; the source image is not changed.
            return destImage;
        }

        /// <summary>
        /// The parameter's value as text, or "Not available" when it has none.
        /// </summary>
        private static string GetParameterValueAsString(Parameter parameter)
        {
            // When both overloads fit a one-argument call, as with every call in this class, C#
            // picks this one because it needs no default arguments. It returns "Not available" for
            // a null value, and otherwise the parameter's own formatting with an empty format
            // string.
            object value = parameter.Get();
            return value == null ? "Not available" : parameter.ToString("");
        }
    }
}
