/*
 * Blocks until the bike's motor controller answers a parameter read, or, if expected values are
 * given, until the value read is one of them. WaitForBike turns the allowed wait time into a count
 * of read attempts, animates a status message on each attempt and retries after any failed read.
 * ReportProgress is the single place where cancellation is checked and progress is sent, so
 * cancellation is noticed before the first attempt, once per attempt and at the end. Running out
 * of attempts and cancelling both surface as a plain Exception.
 */
using Selravo.Programs.Brabemex.Pedelec2_5G;
using System;
using System.ComponentModel;
using System.Threading;

namespace Selravo.Programs.Brabemex.DealerTool.Bike
{
    class WaitForBikeState
    {
        private Pedelec _bike;
        /// <summary>
        /// Progress percentages: 10 before the first attempt, 25 throughout the attempts and 100
        /// once the bike has answered.
        /// </summary>
        private readonly int PERECENTAGE_COMPLETE_START = 10;
        private readonly int PERECENTAGE_COMPLETE_WAITING_START = 25;
        private readonly int PERECENTAGE_COMPLETE_COMPLETE = 100;

        public WaitForBikeState(Pedelec bike)
        {
            _bike = bike;
        }

        public void WaitForBike(uint waitForBikeTimeMilliseconds, string statusText, string userInstruction = null, BackgroundWorker backgroundWorker = null, Enum parameterID = null, object[] expectedParameterValues = null)
        {
            ParameterInterface.Parameter parameterToReadWrite;
            uint repetitions;
            int animationCounter = 0;

            // Without a parameter ID, HardwareVersionChanged is read and any expected values are
            // discarded, so the first read that does not throw ends the wait.
            if (parameterID == null)
            {
                parameterID = MotorController.MOTORCONTROLLER_PARAMETERS.HardwareVersionChanged;
                expectedParameterValues = null;
            }

            parameterToReadWrite = _bike.motorController.GetParameterByID(parameterID);

            // Integer division gives the attempt count, and the added one makes a wait shorter
            // than a single read timeout still try once. For example, 5000 ms with a 1000 ms
            // ReadTimeout gives 6 attempts, and 500 ms gives 1.
            repetitions = waitForBikeTimeMilliseconds / parameterToReadWrite.ReadTimeout + 1;

            ReportProgress(backgroundWorker, PERECENTAGE_COMPLETE_START, statusText);

            //Try to connect to the bike for a few times.
            int i;
            for (i = 0; i < repetitions; i++)
            {
                string statusMessage = "";
                //Choose a suitable message in case the bike is not detected yet.
                if (!string.IsNullOrEmpty(userInstruction))
                {
                    // Counter 0 shows the arrows and counter 1 the plain text. After the increment
                    // the next pass sees 2, falls to default and resets to 0, so the two frames
                    // alternate.
                    switch (animationCounter)
                    {
                        case 0:
                        default:
                            animationCounter = 0; //Reset counter.
                            statusMessage = "▶▶▶     " + userInstruction + "     ◀◀◀";
                            break;
                        case 1:
                            statusMessage = "     " + userInstruction + "     ";
                            break;
                    }
                }
                else
                {
                    // Cycles through zero to three trailing dots, padded to the same width.
                    // Counter 4 falls to default and starts again with no dots.
                    switch (animationCounter)
                    {
                        case 0:
                        default:
                            animationCounter = 0; //Reset counter.
                            statusMessage = statusText + "    ";
                            break;
                        case 1:
                            statusMessage = statusText + ".   ";
                            break;
                        case 2:
                            statusMessage = statusText + "..  ";
                            break;
                        case 3:
                            statusMessage = statusText + "... ";
                            break;
                    }
                }

                animationCounter++;

                int percentageComplete = PERECENTAGE_COMPLETE_WAITING_START;

                //Update user interface.
                ReportProgress(backgroundWorker, percentageComplete, statusMessage);

                //Try to read a parameter.
                try
                {
                    // Any exception thrown inside this try is caught by the empty catch below and
                    // counts as one failed attempt.
                    object parameterValue = parameterToReadWrite.ReadBlocking(null, "");

                    //Check if we are only supposed to wait for specific parameter values.
                    if (expectedParameterValues != null)
                    {
                        //Check if the current parameter values matches the expected.
                        bool isExpectedParameterValue = false;
                        foreach (object obj in expectedParameterValues)
                        {
                            // Matching uses Equals on each expected element, so the boxed types
                            // must agree as well as the values: a boxed int 1 does not equal a
                            // boxed uint 1.
                            if (obj.Equals(parameterValue))
                            {
                                isExpectedParameterValue = true;
                                break;
                            }
                        }

                        if (isExpectedParameterValue)
                        {
                            break;
                        }
                        else
                        {
                            //Wait before the next attempt.
                            Thread.Sleep((int)parameterToReadWrite.ReadTimeout);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                catch
                {
                    //New attempt next loop.
                }
            }

            // A successful attempt breaks out with i below repetitions, so i equals repetitions
            // only when every attempt failed.
            if (i >= repetitions)
            {
                throw new Exception("Failed to communicate with bike!");
            }

            //we now know that the bike is communicating.
            ReportProgress(backgroundWorker, PERECENTAGE_COMPLETE_COMPLETE, statusText);
        }

        /// <summary>
        /// Throws when cancellation is pending. It calls BackgroundWorker.ReportProgress only when
        /// the worker reports progress, because that call throws InvalidOperationException
        /// otherwise. With no worker it does nothing.
        /// </summary>
        private void ReportProgress(BackgroundWorker backgroundWorker, int percentageComplete, string statusMessage)
        {
            if (backgroundWorker != null)
            {
                if (backgroundWorker.CancellationPending)
                {
                    throw new Exception("Wait for bike cancelled!");
                }

                if (backgroundWorker.WorkerReportsProgress)
                {
                    backgroundWorker.ReportProgress(percentageComplete, statusMessage);
                }
            }

        }
    }
}
