/*
 * Writes a list of parameter/value pairs in order, either on the calling thread or on a
 * BackgroundWorker owned by the instance. WriteADictionaryOfParametersAsync hooks the caller's
 * progress and completion handlers onto the worker and starts it. DoWork then passes the list and
 * the worker to WriteADictionaryOfParametersBlocking, which reports progress and polls for
 * cancellation around each write. When the run ends, the completed handler unhooks both handlers
 * before forwarding the result. Only one asynchronous run can be active per instance, and the
 * handler fields are overwritten on each call, so they belong to the run in progress.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Selravo.ParameterInterface.ParameterOperation
{
    public class MultiParameterWriter
    {
        /// <summary>
        /// The caller's progress handler for the current asynchronous run, kept so the completed
        /// handler can unsubscribe the same delegate instance.
        /// </summary>
        private ProgressChangedEventHandler _processEventHandler = null;
        private RunWorkerCompletedEventHandler _processCompletedEventHandler = null;
        private BackgroundWorker parameterWritingBackgroundWorker;

        /// <summary>
        /// These texts are used as progress user state and as the DoWork result; they are public
        /// fields, so callers can replace them before a run.
        /// </summary>
        public string StringMessageCompleted = "Writing parameters completed!";
        public string StringMessageProgress = "Writing parameter: ";
        public string StringMessageError = "Writing parameter failed: ";
        public string StringMessageCancel = "Writing parameter cancelled!";

        public MultiParameterWriter() 
        {
            // The worker is created once and reused for every asynchronous run; DoWork is
            // subscribed only here, while ProgressChanged and RunWorkerCompleted are subscribed
            // per run.
            parameterWritingBackgroundWorker = new BackgroundWorker();
            parameterWritingBackgroundWorker.WorkerReportsProgress = true;
            parameterWritingBackgroundWorker.WorkerSupportsCancellation = true;
            parameterWritingBackgroundWorker.DoWork += new DoWorkEventHandler(parameterWritingBackgroundWorker_DoWork);
        }

        /// <summary>
        /// Pairs one parameter with the value to write; the fields are internal, so only code in
        /// this assembly reads them back.
        /// </summary>
        public class ParameterWriteContext
        {
            internal Parameter parameter;
            internal Object newValue;

            public ParameterWriteContext(Parameter parameter, object newValue)
            { 
                this.parameter = parameter; 
                this.newValue = newValue; 
            }
        }
  
        public void WriteADictionaryOfParametersAsync(List<ParameterWriteContext> parametersAndValuesToWrite, ProgressChangedEventHandler writingProcessEventhandler = null, RunWorkerCompletedEventHandler writingCompletedHandler = null)
        {
            // A second call while a run is active throws instead of queuing, which also keeps the
            // handlers from being subscribed twice.
            if (parameterWritingBackgroundWorker.IsBusy == true) throw new Exception("Still busy!");

            _processEventHandler = writingProcessEventhandler;
            _processCompletedEventHandler = writingCompletedHandler;

            if (_processEventHandler != null) { parameterWritingBackgroundWorker.ProgressChanged += _processEventHandler; }
            // This subscription is removed again in the completed handler; without that removal,
            // each later run would call the completed logic once more for every earlier run.
            parameterWritingBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(parameterWritingBackgroundWorker_RunWorkerCompleted);
            parameterWritingBackgroundWorker.RunWorkerAsync(parametersAndValuesToWrite);
        }

        private void parameterWritingBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Removing both subscriptions before calling the caller's handler leaves only DoWork
            // attached, so the worker is ready for the next run.
            if (_processEventHandler != null) { parameterWritingBackgroundWorker.ProgressChanged -= _processEventHandler; }

            // A new delegate for the same instance and method compares equal to the one added at
            // start, so this removes that subscription.
            parameterWritingBackgroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(parameterWritingBackgroundWorker_RunWorkerCompleted);
            // e carries the outcome: Result holds StringMessageCompleted, Cancelled is true after
            // a cancel, and Error holds any exception thrown in DoWork, such as a failed write.
            if (_processCompletedEventHandler != null) { _processCompletedEventHandler(sender, e); }
        }

        /// <summary>
        /// This only requests cancellation; the writer checks it before and after each write, so a
        /// write already under way finishes first.
        /// </summary>
        public void CancelWritingParameters()
        {
            if ((parameterWritingBackgroundWorker != null) && (parameterWritingBackgroundWorker.IsBusy == true))
            {
                parameterWritingBackgroundWorker.CancelAsync();
            }
        }

        private void parameterWritingBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker senderBackgroundWorker = (sender as BackgroundWorker);
            List<ParameterWriteContext> parametersAndValues = (List<ParameterWriteContext>)e.Argument;

            if ((parametersAndValues == null) || (senderBackgroundWorker == null)) throw new Exception("Invalid arguments");

            // Runs with no delay between writes and with ignoreErrors false, so the first failed
            // write ends the run and reaches the completed handler as e.Error.
            WriteADictionaryOfParametersBlocking(parametersAndValues, senderBackgroundWorker, 0, 100, 0);

            // Cancellation is checked again here because the blocking method returns normally on
            // cancel; setting e.Cancel makes the completion report Cancelled instead of a result.
            if (senderBackgroundWorker.CancellationPending == true)
            {
                e.Cancel = true;
            }
            else
            {
                e.Result = StringMessageCompleted; 
            }
        }

        /// <summary>
        /// Can also run synchronously without a worker; then nothing is reported and cancel is
        /// never checked. The percentage range lets a caller embed this in a larger progress bar.
        /// With ignoreErrors a failing write is logged and the next parameter is written.
        /// </summary>
        public void WriteADictionaryOfParametersBlocking(List<ParameterWriteContext> parametersAndValuesToWrite, BackgroundWorker backgroundWorker = null, int startPercentage = 0, int endPercentage = 100, int betweenWritesDelay = 0, bool ignoreErrors = false)
        {
            double progress = startPercentage;
            // Each parameter advances progress in two half steps, one before and one after its
            // write. For example, 4 parameters over 0..100 give 12.5 per step, so the first
            // parameter reports 12 (truncated) before its write and 25 after it. With an empty
            // list the increment is not finite, but it is never used and only the final report is
            // sent.
            double progressIncrement = (double)(endPercentage - startPercentage) / (parametersAndValuesToWrite.Count * 2);

            foreach (ParameterWriteContext selectedParameterIDwrite in parametersAndValuesToWrite)
            {
                Parameter p = selectedParameterIDwrite.parameter;
                Object value = selectedParameterIDwrite.newValue;

                // On cancel, the cancel text is reported at the current percentage and the method
                // returns without sending the final completed report.
                if ((backgroundWorker != null) && (backgroundWorker.CancellationPending == true)) 
                { backgroundWorker.ReportProgress((int)progress, StringMessageCancel); return; }
                progress = progress + progressIncrement;
                if (backgroundWorker != null) { backgroundWorker.ReportProgress((int)progress, StringMessageProgress + p.ParameterIdentifier.ToString()); }

                try
                {
                    p.WriteBlocking(value);
                }
                catch (Exception ex)
                {
                    // continue skips this parameter's second half step and its delay, so later
                    // percentages run lower until the final report sets endPercentage.
                    if (ignoreErrors) { Console.WriteLine(StringMessageError + p.ParameterIdentifier.ToString() + " " + ex.Message); continue; }
                    // The failure is wrapped together with the parameter identifier; only the
                    // message text of the original exception is kept.
                    throw new Exception(StringMessageError + p.ParameterIdentifier.ToString() + Environment.NewLine + ex.Message);
                }

                // Sends the same percentage and text as the report before the write, once the
                // write has returned.
                if (backgroundWorker != null) { backgroundWorker.ReportProgress((int)progress, StringMessageProgress + p.ParameterIdentifier.ToString()); }
                Console.WriteLine(StringMessageProgress + p.ParameterIdentifier.ToString() + " Process: " + ((int)progress).ToString() + "%");

                if ((backgroundWorker != null) && (backgroundWorker.CancellationPending == true)) 
                { backgroundWorker.ReportProgress((int)progress, StringMessageCancel); return; }
                progress = progress + progressIncrement;
                if (backgroundWorker != null) { backgroundWorker.ReportProgress((int)progress, StringMessageProgress + p.ParameterIdentifier.ToString() + " succeeded"); }

                if (betweenWritesDelay > 0)
                {
                    System.Threading.Thread.Sleep(betweenWritesDelay);
                }
            }

            // Sent after the last parameter whatever value rounding left progress at, so the bar
            // ends exactly at endPercentage.
            if (backgroundWorker != null) { backgroundWorker.ReportProgress(endPercentage, StringMessageCompleted); }
        }
    }
}
