using System;
using System.Collections.Generic;
using System.IO;
using System.Timers;
using MelroVel.Helper;

namespace Selravo.ParameterInterface.ParameterOperation.Log
{
    /// <summary>
    /// Writes one CSV row per call with the enabled date and time columns first, then one column
    /// per logged parameter in the order they were added. All public members lock on this instance,
    /// so the timer thread and callers never write to the stream at the same time.
    /// </summary>
    public class ParameterLogger
    {

        /// <summary>
        /// List of parameter to be logged.
        /// </summary>
        List<ParameterLogContext> _loggedParameters;
        public IReadOnlyCollection<ParameterLogContext> LoggedParameters
        {
            get
            {
                // Hands out the live list as read-only, so a caller iterating it while
                // AddParameter or ClearLoggedParameters runs on another thread can see the
                // collection change underneath it.
                return _loggedParameters;
            }
        }
        
        /// <summary>
        /// File stream of the CSV output file.
        /// </summary>
        StreamWriter _csvFileStream;

        /// <summary>
        /// The current log files path.
        /// </summary>
        string _csvFilePath;

        /// <summary>
        /// A automatic log interval timer.
        /// Will be set up if a specific interval is provided to the <see cref="ParameterLogger.StartLogFile(string, uint)"/> method.
        /// </summary>
        Timer _automaticLogTimer;
        

        /// <summary>
        /// Determines whether the fully formatted date and time will be logged in the CSV file.
        /// </summary>
        bool _enableDateTime;

        /// <summary>
        /// Determines whether the date will be logged in the CSV file.
        /// </summary>
        bool _enableDate;

        /// <summary>
        /// Determines whether the time will be logged in the CSV file.
        /// </summary>
        bool _enableTime;



        /// <summary>
        /// The constructor of <see cref="ParameterLogger"/>.
        /// </summary>
        /// <param name="enableDate">Determines whether the date will be logged in the CSV file.</param>
        /// <param name="enableTime">Determines whether the time will be logged in the CSV file.</param>
        /// <param name="enableDateTime">Determines whether the fully formatted date and time will be logged in the CSV file.</param>
        public ParameterLogger(bool enableDate = true, bool enableTime = true, bool enableDateTime = true)
        {
            // The parameter list starts empty; a log started with no parameters writes only the
            // enabled timestamp columns.
            _loggedParameters = new List<ParameterLogContext>();
            _enableDate = enableDate;
            _enableTime = enableTime;
            _enableDateTime = enableDateTime;
        }

        /// <summary>
        /// Gets whether the logger is active and writing to a file.
        /// </summary>
        /// <returns></returns>
        public bool IsActive()
        {
            lock (this)
            {
                return (_csvFileStream != null);
            }
        }

        /// <summary>
        /// Gets the current log file path, or null if logging is unactive.
        /// </summary>
        /// <returns>Returns the log file path.</returns>
        public string GetCurrentLogFilePath()
        {
            lock (this)
            {
                return _csvFilePath;
            }
        }

        /// <summary>
        /// Adds a parameter to the log.
        /// The log can be reset to void log to it with <see cref="ParameterLogger.ClearLoggedParameters"/>.
        /// </summary>
        /// <param name="parameterLogItem">The parameter log context to be logged.</param>
        public void AddParameter(ParameterLogContext parameterLogItem)
        {
            lock (this)
            {
                _loggedParameters.Add(parameterLogItem);
                // An open log gets the header again, so the rows that follow line up with it.
                if (IsActive())
                    WriteLogHeader();
            }
        }

        /// <summary>
        /// Clears the current parameter logging items.
        /// End a current log session before to avoid corruption.
        /// </summary>
        public void ClearLoggedParameters()
        {
            lock (this)
            {
                _loggedParameters.Clear();
            }
        }

        /// <summary>
        /// Starts a log file for writing. <see cref="ParameterLogger.AddParameter"/> gives you the ability to add values.<br/>
        /// The log can be closed via the <see cref="ParameterLogger.CloseLogFile"/> method.
        /// </summary>
        /// <param name="filePath">File path of the CSV file.</param>
        /// <param name="LogIntervalMilliseconds">If set a value greater than 0 the log will automatically log at the given interval.</param>
        public void StartLogFile(string filePath, uint LogIntervalMilliseconds = 0)
        {
            lock (this)
            {
                string directoryName = Path.GetDirectoryName(filePath);
                // Only the file name part is filtered; the directory is kept as given. For
                // example, a path of "C:\logs\run.csv" becomes "C:\logs\" plus the filtered "run"
                // plus ".csv".
                string fileName = FileHelper.FilterFileName(Path.GetFileNameWithoutExtension(filePath));
                string fileExtension = Path.GetExtension(filePath);
                // A bare file name with no directory gives an empty directory name, so the path
                // is just the file name and no directory is created.
                string validatedFilePath = Path.Combine(directoryName ?? "", fileName + fileExtension);


                if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
                {
                    Directory.CreateDirectory(directoryName);
                }
                // Passing false to the StreamWriter overwrites any existing file at this path
                // instead of appending to it. A stream that was already open is closed first.
                CloseLogFile();
                _csvFileStream = new StreamWriter(validatedFilePath, false);
                _csvFilePath = validatedFilePath;
                // The header is built from the parameters added so far. A parameter added after
                // this call writes the header again.
                WriteLogHeader();
                // This runs after the stream is assigned because SetAutomaticLogTimer only starts
                // a timer when IsActive sees an open stream.
                SetAutomaticLogTimer(LogIntervalMilliseconds);
            }
        }       

      
        /// <summary>
        /// Setup an automatic log interval timer.
        /// </summary>
        /// <param name="interval">The log interval in milliseconds. If 0 or lower it will be disabled.</param>
        public void SetAutomaticLogTimer(uint interval)
        {
            lock(this)
            {
                // Zero means no timer, and so does a call made before any file is open. Both fall
                // through to the branch that stops an existing timer.
                if (interval > 0 && IsActive())
                {
                    if(_automaticLogTimer != null)
                    {
                        // Stops and unhooks the previous timer first, so two timers never write
                        // rows into the same file. The lock is re-entrant, so this nested call
                        // does not block.
                        SetAutomaticLogTimer(0);
                    }

                    _automaticLogTimer = new Timer();
                    _automaticLogTimer.Elapsed += _automaticLogTimer_Elapsed;
                    _automaticLogTimer.Interval = interval;
                    // System.Timers.Timer raises Elapsed on a thread-pool thread. Each tick
                    // therefore goes through WriteLogFileEntry and takes the same lock.
                    _automaticLogTimer.Start();
                }
                else
                {
                    if (_automaticLogTimer != null)
                    {
                        _automaticLogTimer.Stop();
                        _automaticLogTimer.Elapsed -= _automaticLogTimer_Elapsed;
                        _automaticLogTimer = null;
                    }
                }
            }
        }


        /// <summary>
        /// Flushes the file buffer to prevent losing values if the log was closed unexpectedly.<br/>
        /// Even if there is written to the buffer.
        /// </summary>
        public void FlushLogFile()
        {
            lock (this)
            {
                // This throws if no log file is open, because the stream is null then.
                _csvFileStream.Flush();
            }
        }
        /// <summary>
        /// Closes and cleanups the log file stream.
        /// </summary>
        public void CloseLogFile()
        {
            lock (this)
            {
                // The automatic log timer is stopped along with the stream.
                SetAutomaticLogTimer(0);
                if (_csvFileStream != null)
                {
                    _csvFileStream.Close();
                    _csvFileStream = null;
                }
                // The path is cleared even when no stream was open, so GetCurrentLogFilePath
                // returns null after any close.
                _csvFilePath = null;
            }
        }
       /// <summary>
       /// Stops the log and cleans up all resources.
       /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                CloseLogFile();
                ClearLoggedParameters();
            }
        }

        /// <summary>
        /// Writes an entry in the log file.<br/>
        /// It will log every parameter added via the <see cref="ParameterLogger.AddParameter(ParameterLogContext)"/> method.<br/>
        /// This doesn't validate wether parameters are obsolete.
        /// </summary>
        /// <param name="timeValue">The date and time of the entry that should be logged.</param>
        public void WriteLogFileEntry(DateTime timeValue)
        {
            // Every error is caught and printed to the console, so a failed write loses at most
            // that row and never reaches the timer thread or the caller.
            lock (this)
            {
                try
                {
                    if (_csvFileStream.BaseStream.CanWrite)
                    {
                        if (_enableDate)
                        {
                            // The date and time formats use DateTime's current-culture formatting
                            // for the separators.
                            _csvFileStream.Write(timeValue.ToString("yyyy-MM-dd") + ";");
                        }
                        if (_enableTime)
                        {
                            _csvFileStream.Write(timeValue.ToString("HH:mm:ss") + ";");
                        }
                        if (_enableDateTime)
                        {
                            _csvFileStream.Write(timeValue.ToString("yyyy-MM-dd HH:mm:ss.fff") + ";");
                        }
                        foreach (var parameterLog in _loggedParameters)
                        {
                            string value = "";
                            // If one parameter fails, its cell is left empty and the rest of the
                            // row is still written, so the columns stay aligned with the header.
                            try
                            {
                                value = parameterLog.GetParameterValueAsString();
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " - " + e.Message);
                            }

                            _csvFileStream.Write(value + ";");
                        }
                        // Nothing is flushed per row, so data stays in the writer's buffer until
                        // FlushLogFile or CloseLogFile is called.
                        _csvFileStream.Write(Environment.NewLine);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " - " + ex.Message);
                }
            }
        }


        /// <summary>
        /// Called when automatic log interval timer has ran out.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _automaticLogTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Uses the local time at the moment the timer fires, not a time taken from the device.
            WriteLogFileEntry(DateTime.Now);
        }


        /// <summary>
        /// Writes the log header.
        /// </summary>
        void WriteLogHeader()
        {
            try
            {
                if (_csvFileStream.BaseStream.CanWrite)
                {
                    // Numbers unnamed columns in order, so the header reads Unnnamed_1, Unnnamed_2
                    // and so on, counting only the unnamed parameters.
                    int noNameCouunter = 1;


                    if (_enableDate)
                    {
                        _csvFileStream.Write("Date" + ";");
                    }
                    if (_enableTime)
                    {
                        _csvFileStream.Write("Time" + ";");
                    }
                    if (_enableDateTime)
                    {
                        _csvFileStream.Write("DateTime" + ";");
                    }

                    foreach (var parameterLogging in _loggedParameters)
                    {
                        string parameterName = "";
                        if (!String.IsNullOrWhiteSpace(parameterLogging.ParameterName))
                        {
                            parameterName += parameterLogging.ParameterName;
                        }
                        else
                        {
                            parameterName += "Unnnamed_" + noNameCouunter;
                            noNameCouunter++;
                        }

                        if (!string.IsNullOrWhiteSpace(parameterLogging.ParameterUnit))
                        {
                            // The unit is appended with no space. For example, a parameter named
                            // "Temp" with unit "C" gives the header "Temp(C)".
                            parameterName += "(" + parameterLogging.ParameterUnit + ")";
                        }

                        _csvFileStream.Write(parameterName + ";");
                    }
                    _csvFileStream.Write(Environment.NewLine);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " - " + ex.Message);
            }
        }


    }
    /// <summary>
    /// Ties one parameter to its CSV column name and unit, and optionally to a single flag whose
    /// presence is logged as 1 or 0.
    /// </summary>
    public class ParameterLogContext
    {
        public Parameter parameter;
        public string ParameterName;
        public string ParameterUnit;
        public Enum enumFlagFilter;

        public ParameterLogContext(Parameter parameter, string ParameterName, string ParameterUnit)
        {
            this.parameter = parameter;
            this.ParameterName = ParameterName;
            this.ParameterUnit = ParameterUnit;
        }

        /// <summary>
        /// The constructor of <see cref="ParameterLogContext"/>.
        /// </summary>
        /// <param name="parameter">The parameter to be logged.</param>
        /// <param name="ParameterName">The name of the parameter.</param>
        /// <param name="ParameterUnit">The unit of the parameter.</param>
        /// <param name="enumFlagFilter">Mask a flag parameter by declaring the flag. The logged value will then either appear as 0 or 1 if the flag is present or not. </param>
        public ParameterLogContext(Parameter parameter, string ParameterName, string ParameterUnit, Enum enumFlagFilter)
        {
            this.parameter = parameter;
            this.ParameterName = ParameterName;
            this.ParameterUnit = ParameterUnit;
            this.enumFlagFilter = enumFlagFilter;
        }
        public string GetParameterValueAsString()
        {            

            try
            {
                if(enumFlagFilter == null)
                {                    
                    // Used when no flag filter is set: the parameter's own string form with an
                    // empty format.
                    return parameter.ToString("");
                }
                else
                {
                    // Used when a filter is set: the column holds only whether that one flag is
                    // set, not the whole value.
                    if (parameter.HasFlag(enumFlagFilter))
                    {
                        return "1";
                    }
                    else
                    {
                        return "0";
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(this.GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " - " + e.Message);
            }

            // Reached only when an exception was caught, so failures show up in the log as an
            // empty cell.
            return "";
        }
    }
}
