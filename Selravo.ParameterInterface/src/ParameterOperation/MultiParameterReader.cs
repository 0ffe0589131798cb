/*
 * Reads a list of parameters one after another on a BackgroundWorker. Progress text and
 * percentages go to a caller-supplied ProgressChanged handler, and completion is forwarded to a
 * caller-supplied RunWorkerCompleted handler. ReadADictionaryOfParametersAsync wires these
 * handlers and starts the worker. DoWork subscribes to each Parameter's value and status events
 * only while that parameter is read, retries reads that throw, and aborts the run by throwing when
 * a read ends FAILED. The event handlers, CancelReadingParameters and DoWork share
 * _currentParameterReadStatus, and a new run is refused while one is active.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace Selravo.ParameterInterface.ParameterOperation
{
    public class MultiParameterReader
    {
        #region Event handlers

        /// <summary>
        /// Handlers for the current run only; they are kept so the completion handler can
        /// unsubscribe and then forward to them.
        /// </summary>
        private ProgressChangedEventHandler _processEventHandler;
        private RunWorkerCompletedEventHandler _processCompletedEventHandler;

        #endregion

        #region Private members

        private BackgroundWorker parameterReadingBackgroundWorker;

        /// <summary>
        /// Outcome of the parameter currently being read, written by the Parameter event handlers
        /// and by CancelReadingParameters as well as by DoWork, hence volatile. Only FAILED stops a
        /// run, so a WAITING_FOR_RESPONSE left after a read counts as success.
        /// </summary>
        private volatile ParameterReadStatus _currentParameterReadStatus;
        private AutoResetEvent _ReaderesetEvent = new AutoResetEvent(false);

        /// <summary>
        /// Extra attempts after the first: the retry loop runs ReadRetries + 1 times, so the
        /// default 0 gives a single attempt.
        /// </summary>
        private int _readRetries;

        #endregion

        #region Constructor

        public MultiParameterReader(int ReadRetries = 0)
        {
            _readRetries = ReadRetries;
            parameterReadingBackgroundWorker = new BackgroundWorker();
            // Both flags must be enabled, otherwise ReportProgress and CancelAsync throw
            // InvalidOperationException.
            parameterReadingBackgroundWorker.WorkerReportsProgress = true;
            parameterReadingBackgroundWorker.WorkerSupportsCancellation = true;


            parameterReadingBackgroundWorker.DoWork += new DoWorkEventHandler(parameterReadingBackgroundWorker_DoWork);
        }

        #endregion
        #region Public methods

        public void ReadADictionaryOfParametersAsync(
            List<ParameterReadContext> parametersAndValuesToRead,
            ProgressChangedEventHandler ReadingProcessEventhandler = null,
            RunWorkerCompletedEventHandler ReadingCompletedHandler = null)
        {
            // The handler fields and subscriptions below belong to one run, so a call during a run
            // is rejected.
            if (parameterReadingBackgroundWorker.IsBusy)
            {
                throw new Exception("Still busy!");
            }

            _processEventHandler = ReadingProcessEventhandler;
            _processCompletedEventHandler = ReadingCompletedHandler;

            if (_processEventHandler != null)
            {
                parameterReadingBackgroundWorker.ProgressChanged += _processEventHandler;
            }
            // Subscribed on every call and removed again in the completion handler, so repeated
            // runs do not stack subscriptions.
            parameterReadingBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(parameterReadingBackgroundWorker_RunWorkerCompleted);
            parameterReadingBackgroundWorker.RunWorkerAsync(parametersAndValuesToRead);

        }

        /// <summary>
        /// Runs when DoWork returns, throws or is cancelled; an exception thrown in DoWork reaches
        /// the caller as e.Error and a cancellation as e.Cancelled.
        /// </summary>
        private void parameterReadingBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_processEventHandler != null)
            {
                parameterReadingBackgroundWorker.ProgressChanged -= _processEventHandler;
            }
            parameterReadingBackgroundWorker.RunWorkerCompleted -= parameterReadingBackgroundWorker_RunWorkerCompleted;
            
            if (_processCompletedEventHandler != null)
            {
                _processCompletedEventHandler.Invoke(sender, e);
            }
        }

        /// <summary>
        /// Requests cancellation and marks the current read FAILED; DoWork sees CancellationPending
        /// at its next check and ends the run as cancelled. Does nothing when no run is active.
        /// </summary>
        public void CancelReadingParameters()
        {
            if (parameterReadingBackgroundWorker != null && parameterReadingBackgroundWorker.IsBusy)
            {
                parameterReadingBackgroundWorker.CancelAsync();

                _currentParameterReadStatus = ParameterReadStatus.FAILED;
                _ReaderesetEvent.Set();
            }
        }

        #endregion

        #region Private Methods

        void parameterReadingBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            List<ParameterReadContext> parametersToRead = (List<ParameterReadContext>)e.Argument;

            if (parametersToRead == null ||
                worker == null)
            {
                throw new Exception("Invalid Reading process arguments");
            }

            int currentProgress = 0;
            // Each parameter gets two equal steps, one when its read starts and one when it
            // succeeds. Example: 3 parameters give 100 / 6 = 16, so progress runs 16, 32 … 96 and
            // the final report jumps to 100; above 50 parameters the step rounds down to 0.
            int progressPerParameter = parametersToRead.Count > 0 ? 100 / (parametersToRead.Count * 2) : 0;

            foreach (ParameterReadContext readContext in parametersToRead)
            {
                Parameter parameterToRead = readContext.parameter;
                Object objectToRead = readContext.readParameter;

                // Checked before subscribing, so a cancelled run leaves no handlers attached to
                // this parameter.
                if (worker.CancellationPending)
                {
                    worker.ReportProgress(currentProgress, "Reading cancelled");
                    e.Cancel = true;
                    return;
                }

                /** Handle parameter events **/
                parameterToRead.NewValueEvent += Parameter_NewValueEvent;
                parameterToRead.NewStatusEvent += Parameter_NewStatusEvent;

                _currentParameterReadStatus = ParameterReadStatus.WAITING_FOR_RESPONSE;
                _ReaderesetEvent.Reset();

                currentProgress += progressPerParameter;

                // A read that returns normally ends the loop; a throw leads to another attempt,
                // and only a throw on the last attempt marks the read FAILED.
                for (int attempt = 0; attempt <= _readRetries; attempt++)
                {
                    String parameterText = "Reading parameter: " + parameterToRead.ParameterIdentifier;
                    if (attempt > 0)
                    {
                        parameterText += " (Retry: " + attempt + ")";
                    }
                    worker.ReportProgress(currentProgress, parameterText);

                    try
                    {
                        // The read blocking waits for the reply event
                        if (parameterToRead.AccessType != Parameter.Access.WRITEONLY)
                        {
                            parameterToRead.ReadBlocking(objectToRead, "");
                        }
                        else
                        {
                            parameterToRead.Read(objectToRead);
                        }

                        break;
                    }
                    catch
                    {
                        if (attempt == _readRetries)
                        {
                            _currentParameterReadStatus = ParameterReadStatus.FAILED;
                        }
                    }
                }

                // Unsubscribed before either exit below, so the handlers never stay attached to a
                // parameter that is no longer being read.
                parameterToRead.NewValueEvent -= Parameter_NewValueEvent;
                parameterToRead.NewStatusEvent -= Parameter_NewStatusEvent;

                // Checked before the FAILED test because CancelReadingParameters also sets FAILED;
                // this way a cancellation ends as cancelled rather than as an error.
                if (worker.CancellationPending)
                {
                    worker.ReportProgress(currentProgress, "Reading cancelled");
                    e.Cancel = true;
                    return;
                }

                // A READ_TIMEOUT status, a cancellation, or every attempt throwing sets FAILED.
                if(_currentParameterReadStatus == ParameterReadStatus.FAILED)
                {
                    // Ends the whole run, so the remaining parameters are not read, and the
                    // message reaches the completion handler through e.Error.
                    throw new Exception("Failed to Read parameter: " + parameterToRead.ParameterIdentifier);
                }

                currentProgress += progressPerParameter;

                worker.ReportProgress(currentProgress, "Reading parameter " + parameterToRead.ParameterIdentifier + " succeeded");
            }

            worker.ReportProgress(100, "Reading parameters completed!");

            e.Result = "Reading parameters completed!";
        }

        /// <summary>
        /// Only READ_TIMEOUT is acted on; other statuses leave the outcome unchanged.
        /// </summary>
        private void Parameter_NewStatusEvent(Parameter sender, Parameter.NewStatusEventArgs e)
        {
            if (e.newStatus == Parameter.ParameterStatus.READ_TIMEOUT)
            {
                _currentParameterReadStatus = ParameterReadStatus.FAILED;
                _ReaderesetEvent.Set();
            }
        }

        /// <summary>
        /// Any new value counts as success for the parameter being read, whatever the value is.
        /// </summary>
        private void Parameter_NewValueEvent(Parameter sender, Parameter.NewValueEventArgs e)
        {
            _currentParameterReadStatus = ParameterReadStatus.SUCCESS;
            _ReaderesetEvent.Set();
        }

        #endregion

        #region Enums

        private enum ParameterReadStatus
        {
            WAITING_FOR_RESPONSE,
            FAILED,
            SUCCESS
        }

        #endregion

        #region Subclasses

        /// <summary>
        /// One entry per parameter to read: the Parameter and the object passed to its read call,
        /// null by default.
        /// </summary>
        public class ParameterReadContext
        {
            internal Parameter parameter;
            internal Object readParameter;

            public ParameterReadContext(Parameter parameter, Object readParameter = null)
            {
                this.parameter = parameter;
                this.readParameter = readParameter;
            }
        }

        #endregion
    }
}
