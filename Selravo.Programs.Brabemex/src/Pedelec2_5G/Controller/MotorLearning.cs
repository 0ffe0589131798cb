/*
 * Runs a motor identification on the motor controller and reports its progress. The constructor
 * subscribes to new-value events of the controller's main-state and estimator-state parameters,
 * and the two handlers keep the shared LearningStatus object up to date. StartMotorLearning queues
 * an asynchronous sequence of flag writes, and the estimator handler maps each estimator stage to
 * a step out of seven before raising NewMotorLearningStatus. DoMotorLearning calls
 * StartMotorLearning, then polls both state parameters every 300 ms and feeds a BackgroundWorker
 * until the learner is idle, fails, is cancelled or times out. Dispose detaches the handlers.
 */
using Selravo.ParameterInterface;
using Selravo.ParameterInterface.ParameterOperation;
using Selravo.Programs.Brabemex.Pedelec2_5G.Protocol.ParmeterIdentifier;
using System;
using System.ComponentModel;
using System.Threading;

namespace Selravo.Programs.Brabemex.Pedelec2_5G.Controller
{
    /// <summary>
    /// The constructor attaches handlers to controller parameters, so each instance must be
    /// disposed to detach them again.
    /// </summary>
    public class MotorLearning : IDisposable
    {
        public delegate void MotorLearningStatus(MotorLearning sender, MotorLearningStatusEventArgs e);
        /// <summary>
        /// Raised from RaiseStatusEvent, always with the same LearningStatus instance rather than a
        /// copy, so listeners see later changes to it.
        /// </summary>
        public event MotorLearningStatus NewMotorLearningStatus;
        public enum MOTOR_LEARNER_STATE
        {
            IDLE,
            INITIALIZING,
            LEARNING,
            ABORTING,
            ERROR
        }
        /// <summary>
        /// Also serves as the live status record: the handlers write to it, and the polling loop
        /// reads it between events.
        /// </summary>
        public class MotorLearningStatusEventArgs
        {
            public volatile MOTOR_LEARNER_STATE LearnerState;
            public volatile MOTOR_LEARNER_STATE previousLearnerState;
            public volatile int currentStep;
            public volatile int totalSteps;
            public volatile string errorInfo;
            /// <summary>
            /// Indexed by the raw estimator state value; StartMotorLearning replaces it with a
            /// fresh 14-entry array on each run.
            /// </summary>
            internal bool[] seenEstimatorStates;
            internal MotorController.MOTOR_ESTIMATOR_STATE estimatorState;
            internal MotorController.MOTOR_STATE _motorState;

            public MotorLearningStatusEventArgs()
            {
                seenEstimatorStates = new bool[14];
            }
            /// <summary>
            /// Error text takes precedence over the stage label. The online state and any unknown
            /// value both give an empty string.
            /// </summary>
            public string GetStatusString()
            {
                if (errorInfo != null)
                    return errorInfo;
                else
                {
                    switch (estimatorState)
                    {
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_Idle:
                            return "Idle";
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_RoverL:
                            return "R/L estimation";
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_Rs:
                            return "Rs estimation";
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_RampUp:
                            return "Ramp up check";
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_IdRated:
                            return "Rated flux ID estimation";
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_RatedFlux_OL:
                            return "Open loop flux estimation";
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_RatedFlux:
                            return "Rated flux estimation";
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_RampDown:
                            return "Ramp down check";
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_LockRotor:
                            return "Locking the rotor";
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_Ls:
                            return "Stator inductance estimation";
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_Rr:
                            return "Rotor resistance estimation";
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_MotorIdentified:
                            return "Motor identified";
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_OnLine:
                            return "";
                        default:
                            return "";
                    }
                }
            }
        }

        private MotorController _motorController;
        private MultiParameterWriter _motorTestMultiParameterWriter = new MultiParameterWriter();

        /// <summary>
        /// Written from the parameter event handlers and read by the DoMotorLearning loop, which is
        /// why its fields are volatile.
        /// </summary>
        public MotorLearningStatusEventArgs LearningStatus = new MotorLearningStatusEventArgs();

        private Parameter parameterMotorState;
        private Parameter parameterEstimatorState;

        /// <summary>
        /// Matches the seven estimator stages that the estimator handler maps to steps 1 through 7.
        /// </summary>
        private readonly int ESTIMATOR_PROGRESS_STEPS_COUNT = 7;

        public MotorLearning(MotorController motorController)
        {
            _motorController = motorController;
            parameterMotorState = _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.CAN_MOTOR_CONTROL_INFO_MAIN_STATE);
            parameterEstimatorState = _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.CAN_MOTOR_CONTROL_INFO_EST_STATE);
            parameterEstimatorState.NewValueEvent += MotorControllerMotorLearning_NewEstimatorStateValueEvent;
            parameterMotorState.NewValueEvent += MotorControllerMotorLearning_NewMotorStatusValueEvent;
        }

        public void Dispose()
        {
            parameterEstimatorState.NewValueEvent -= MotorControllerMotorLearning_NewEstimatorStateValueEvent;
            parameterMotorState.NewValueEvent -= MotorControllerMotorLearning_NewMotorStatusValueEvent;
        }

        /// <summary>
        /// Stores the latest motor state, which the estimator handler checks to choose between its
        /// error, identification and idle branches. A value that cannot be cast is swallowed by the
        /// empty catch.
        /// </summary>
        private void MotorControllerMotorLearning_NewMotorStatusValueEvent(Parameter sender, Parameter.NewValueEventArgs e)
        {
            try
            {
                LearningStatus._motorState = (MotorController.MOTOR_STATE)e.newValue;
                if (e.valueChanged)
                    Console.WriteLine("New Motor Status: " + e.newValue.ToString());
            }
            catch { }
        }

        /// <summary>
        /// Records each estimator value as seen and then decides the learner state from the last
        /// stored motor state. For example, with motor state MTR_STATE_ID and estimator
        /// EST_State_RatedFlux, it reports step 5 of 7, which DoMotorLearning shows as 5*100/7 =
        /// 71%. A value of 14 or more fails the array index, and the catch then drops the whole
        /// update.
        /// </summary>
        private void MotorControllerMotorLearning_NewEstimatorStateValueEvent(Parameter sender, Parameter.NewValueEventArgs e)
        {
            try
            {
                if (LearningStatus.seenEstimatorStates != null)
                    LearningStatus.seenEstimatorStates[(int)e.newValue] = true;
                LearningStatus.estimatorState = (MotorController.MOTOR_ESTIMATOR_STATE)e.newValue;

                // Relies on the motor-state handler having already stored the current motor state,
                // so the order in which the two parameters update affects the result.
                if (LearningStatus._motorState == MotorController.MOTOR_STATE.MTR_STATE_ERROR)
                {
                    // The error report carries the diagnostic text, which sets errorInfo;
                    // DoMotorLearning then throws with that text.
                    RaiseStatusEvent(MOTOR_LEARNER_STATE.ERROR, 0, ESTIMATOR_PROGRESS_STEPS_COUNT, generateLearningErrorInformation());
                }
                else if (LearningStatus._motorState == MotorController.MOTOR_STATE.MTR_STATE_ID)
                {
                    switch ((MotorController.MOTOR_ESTIMATOR_STATE)e.newValue)
                    {
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_RoverL: RaiseStatusEvent(MOTOR_LEARNER_STATE.LEARNING, 1, ESTIMATOR_PROGRESS_STEPS_COUNT); break;
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_Rs: RaiseStatusEvent(MOTOR_LEARNER_STATE.LEARNING, 2, ESTIMATOR_PROGRESS_STEPS_COUNT); break;
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_RampUp: RaiseStatusEvent(MOTOR_LEARNER_STATE.LEARNING, 3, ESTIMATOR_PROGRESS_STEPS_COUNT); break;
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_RatedFlux_OL: RaiseStatusEvent(MOTOR_LEARNER_STATE.LEARNING, 4, ESTIMATOR_PROGRESS_STEPS_COUNT); break;
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_RatedFlux: RaiseStatusEvent(MOTOR_LEARNER_STATE.LEARNING, 5, ESTIMATOR_PROGRESS_STEPS_COUNT); break;
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_Ls: RaiseStatusEvent(MOTOR_LEARNER_STATE.LEARNING, 6, ESTIMATOR_PROGRESS_STEPS_COUNT); break;
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_RampDown: RaiseStatusEvent(MOTOR_LEARNER_STATE.LEARNING, 7, ESTIMATOR_PROGRESS_STEPS_COUNT); break;
                        // Intermediate stages without their own step keep the last reported step.
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_IdRated:
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_LockRotor:
                        // Passes the current step back in, so the progress percentage stays put
                        // through these stages.
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_Rr: RaiseStatusEvent(MOTOR_LEARNER_STATE.LEARNING, LearningStatus.currentStep, ESTIMATOR_PROGRESS_STEPS_COUNT); break;
                        case MotorController.MOTOR_ESTIMATOR_STATE.EST_State_Idle:
                        default:
                            // Leaving INITIALIZING untouched means an idle estimator seen before
                            // the controller enters identification does not end the polling loop,
                            // which breaks on IDLE.
                            if (LearningStatus.LearnerState != MOTOR_LEARNER_STATE.INITIALIZING)
                                RaiseStatusEvent(MOTOR_LEARNER_STATE.IDLE, 0, ESTIMATOR_PROGRESS_STEPS_COUNT);
                            break;
                    }
                }
                else
                {
                    // Any motor state other than error or identification is reported as idle, with
                    // the same exception during initialization.
                    if (LearningStatus.LearnerState != MOTOR_LEARNER_STATE.INITIALIZING)
                        RaiseStatusEvent(MOTOR_LEARNER_STATE.IDLE, 0, ESTIMATOR_PROGRESS_STEPS_COUNT);
                }
                if (e.valueChanged)
                    Console.WriteLine("New Estimator state: " + e.newValue.ToString());
            }
            catch { }
        }


        /// <summary>
        /// previousLearnerState changes only when the state actually changes, so repeated reports
        /// of one state keep the earlier distinct state. errorInfo is overwritten on every call,
        /// and a report without error text clears an earlier error. Listeners run synchronously on
        /// the calling thread.
        /// </summary>
        private void RaiseStatusEvent(MOTOR_LEARNER_STATE progress, int currentStep, int totalSteps, string errorInfo = null)
        {
            if (progress != LearningStatus.LearnerState)
            {
                LearningStatus.previousLearnerState = LearningStatus.LearnerState;
                LearningStatus.LearnerState = progress;
            }
            LearningStatus.currentStep = currentStep;
            LearningStatus.totalSteps = totalSteps;
            LearningStatus.errorInfo = errorInfo;
            if (NewMotorLearningStatus != null)
                NewMotorLearningStatus(this, LearningStatus);
        }

        /// <summary>
        /// Lists the stored motor state and, for each of the 14 estimator indices, the enum name
        /// and whether that state was seen since the last start. An index without a named member
        /// prints as its number.
        /// </summary>
        private string generateLearningErrorInformation()
        {
            string errorString = "";
            errorString += "Motor State: " + LearningStatus._motorState.ToString() + Environment.NewLine + Environment.NewLine;
            errorString += "Seen Estimator states: " + Environment.NewLine;
            errorString += "-----------------------------" + Environment.NewLine;
            for (int stateIndex = 0; stateIndex < 14; stateIndex++)
            {
                errorString += ((MotorController.MOTOR_ESTIMATOR_STATE)stateIndex).ToString() + ": " + ((LearningStatus.seenEstimatorStates[(int)stateIndex]) ? "Yes" : "No") + Environment.NewLine;
            }
            return errorString;
        }
        /// <summary>
        /// Resetting the motor state to OFF and clearing the seen states keeps an ERROR state left
        /// from a previous run from being reported again at once. The method returns right after
        /// queuing the writes; a failed write only surfaces later through
        /// RunWorkerCompletedEventHandler.
        /// </summary>
        public void StartMotorLearning()
        {
            LearningStatus._motorState = MotorController.MOTOR_STATE.MTR_STATE_OFF;
            LearningStatus.seenEstimatorStates = new bool[14];
            RaiseStatusEvent(MOTOR_LEARNER_STATE.INITIALIZING, 0, ESTIMATOR_PROGRESS_STEPS_COUNT);

            // The list holds four writes in this order: enable off, ID flag on, enable on, ID flag
            // off.
            System.Collections.Generic.List<MultiParameterWriter.ParameterWriteContext> writeContextList = new System.Collections.Generic.List<MultiParameterWriter.ParameterWriteContext> {
                new MultiParameterWriter.ParameterWriteContext(_motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.CAN_MOTOR_CONTROL_FLAGS_ENABLE), 0x0000),
                new MultiParameterWriter.ParameterWriteContext(_motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.CAN_MOTOR_CONTROL_FLAGS_ID), 0x0001),
                new MultiParameterWriter.ParameterWriteContext(_motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.CAN_MOTOR_CONTROL_FLAGS_ENABLE), 0x0001),
                new MultiParameterWriter.ParameterWriteContext(_motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.CAN_MOTOR_CONTROL_FLAGS_ID), 0x0000)
            };
            _motorTestMultiParameterWriter.WriteADictionaryOfParametersAsync(writeContextList, HandleProgressChanged, RunWorkerCompletedEventHandler);

        }

        /// <summary>
        /// ABORTING is not IDLE, so IsActive stays true until an estimator update reports idle.
        /// </summary>
        public void AbortMotorLearning()
        {
            _motorController.GetParameterByID(MotorController.MOTORCONTROLLER_PARAMETERS.CAN_MOTOR_CONTROL_FLAGS_ENABLE).Write(0x0000, false, "");
            RaiseStatusEvent(MOTOR_LEARNER_STATE.ABORTING, 0, ESTIMATOR_PROGRESS_STEPS_COUNT);
        }

        /// <summary>
        /// Returns true for every state except IDLE, including ERROR and ABORTING.
        /// </summary>
        public bool IsActive()
        {
            if (LearningStatus.LearnerState != MOTOR_LEARNER_STATE.IDLE) 
                return true;
            return false;
        }
        private void HandleProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Console.WriteLine("MultiParameterWriterProgress: " + e.ProgressPercentage.ToString() + "% :" + (string)e.UserState);
        }
        /// <summary>
        /// Only a failed write changes the learner state, to ERROR with this text. A successful
        /// result is composed but not reported anywhere.
        /// </summary>
        public void RunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // The result text is reported as error information when the write fails.
            string resultString = "MultiParameterWriterCompleted - ";
            if (e.Error != null)
            {
                resultString += "Error: " + e.Error.Message;
                RaiseStatusEvent(MOTOR_LEARNER_STATE.ERROR, 0, ESTIMATOR_PROGRESS_STEPS_COUNT, resultString);
            } else
            {
                resultString += "Result: " + e.Result;
            }
        }

        /// <summary>
        /// With the default timeout the loop runs 210000 / 300 + 1 = 701 times, about 210 s of
        /// sleeping. backgroundWorker is dereferenced at once, so a worker must be passed.
        /// </summary>
        public void DoMotorLearning(int timeout = 210000, BackgroundWorker backgroundWorker = null)
        {
            int readSleepTime = 300;
            int steps = timeout / readSleepTime + 1;
            backgroundWorker.ReportProgress(0, "Initiating motor learning...");

            StartMotorLearning();
            int stepIndex;
            for (stepIndex = 0; stepIndex < steps; stepIndex++)
            {
                if (backgroundWorker.CancellationPending == true)
                {
                    // Disables the motor before the exception ends the run.
                    AbortMotorLearning();
                    throw new Exception("Cancelled by user");
                }
                else
                {
                    // errorInfo is set only by ERROR reports, so either failure path ends the run
                    // here with that text.
                    if (LearningStatus.errorInfo != null)
                        throw new Exception(LearningStatus.errorInfo);
                    // The idle and error exit sits inside this check. A worker that does not
                    // report progress therefore keeps polling until it hits an error, is cancelled
                    // or times out.
                    if (backgroundWorker.WorkerReportsProgress)
                    {
                        // totalSteps is already 7 from StartMotorLearning, so this division never
                        // divides by zero.
                        int percentage = (LearningStatus.currentStep * 100) / LearningStatus.totalSteps;
                        backgroundWorker.ReportProgress(percentage, LearningStatus.GetStatusString());
                        if (LearningStatus.LearnerState == MOTOR_LEARNER_STATE.IDLE || LearningStatus.LearnerState == MOTOR_LEARNER_STATE.ERROR)
                            break;

                    }
                }


                // Requests fresh values for both state parameters; their new-value events drive
                // the two handlers.
                parameterMotorState.Read();
                parameterEstimatorState.Read();
                Thread.Sleep(readSleepTime);
            }
            // stepIndex reaches steps only when the loop runs out without a break.
            if (stepIndex >= steps)
            {
                throw new Exception("Motor learning timeout");
            }
        }
    }
}
