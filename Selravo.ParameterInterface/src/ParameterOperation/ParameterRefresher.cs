/*
 * Keeps a list of readable parameters current by reading them one after another, in endless
 * cycles, on a dedicated background thread. Callers add or remove parameters, set per-parameter
 * priorities and skip counts, restrict refreshing to a subset, and pause, resume or dispose the
 * thread. Most of these calls lock the instance, and the thread takes each list entry under the
 * same lock. Every cycle has a number: cycle 0 reads every eligible parameter, while later cycles
 * use the priority and skip settings to decide which parameters are due. Timing and success counts
 * of each read go into a statistics object, and state changes and finished cycles are announced
 * through events. The thread starts paused, so nothing is read until Start or Resume is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.ComponentModel;
using MelroVel;
using MelroVel.Helper;

namespace Selravo.ParameterInterface.ParameterOperation
{
    public class ParameterRefresher
    {
        /// <summary>
        /// Raised on the thread that changes the state, not on the refresher thread; exceptions
        /// thrown by handlers are swallowed.
        /// </summary>
        public delegate void NewStatus(ParameterRefresher sender, RefresherState newState);

        /// <summary>
        /// Raised on the refresher thread after the cycle's statistics have been stored; exceptions
        /// thrown by handlers are swallowed.
        /// </summary>
        public delegate void RefreshCycleComplete(ParameterRefresher sender);
        public event NewStatus NewStatusEvent;
        public event RefreshCycleComplete RefreshCycleCompleteEvent;

        /// <summary>
        /// The refresher thread reads Config on every parameter and every cycle, so changes to this
        /// object apply from the next read or delay.
        /// </summary>
        public ParameterRefresherConfig Config { get; private set; }
        public ParameterRefresherStatistics Statistics { get; private set; }

        [Serializable]
        public class ParameterRefresherConfig
        {
            /// <summary>
            /// Zero, the default, starts the next cycle right after the cycle-complete event.
            /// </summary>
            [Category("Data"), Description("Delay between once cycle/loop of refreshing parameters (milliseconds)"), DefaultValue(0)]
            public int BetweenRefreshCycleDelay { get; set; }

            /// <summary>
            /// Used unless a subset with its own positive delay is active.
            /// </summary>
            [Category("Data"), Description("Delay between refreshing parameters (milliseconds)"), DefaultValue(0)]
            public int BetweenParameterDelay { get; set; }

            /// <summary>
            /// Caps a parameter's ReadTimeout only for refresher reads; a lower timeout is left as
            /// it is. For example, a parameter with ReadTimeout 5000 is read with 1000 here.
            /// </summary>
            [Category("Data"), Description("Maximum refresh timeout of a parameter"), DefaultValue(1000)]
            public uint MaximumParameterRefreshTimeout { get; set; } = 1000;
        }

        /// <summary>
        /// Filled only through the internal Cycle methods, which the refresher thread calls around
        /// each read and each cycle; callers only read it.
        /// </summary>
        public class ParameterRefresherStatistics
        {
            /// <summary>
            /// DateTime.MinValue and TimeSpan.MinValue mark values that have not been measured yet.
            /// </summary>
            public DateTime RefresherStartTime { get; internal set; }          = DateTime.MinValue;
            public DateTime LastParameterRequestTime { get; internal set; }    = DateTime.MinValue;
            public DateTime LastParameterResponseTime { get; internal set; }   = DateTime.MinValue;
            public DateTime CurrentCycleStartTime { get; internal set; }       = DateTime.MinValue;
            public TimeSpan LastCycleDuration { get; internal set; }           = TimeSpan.MinValue;

            //After each full refresh cycle, these counts will be reset...
            public int CurrentCycleRefreshTimeoutCount { get; internal set; }  = 0;
            public int CurrentCycleRefreshSuccessCount { get; internal set; }  = 0;
            /// <summary>
            /// Counts the reads of the running cycle; simulated parameters are not counted.
            /// </summary>
            public int CurrentCycleRefreshedParameters { get { return CurrentCycleRefreshSuccessCount + CurrentCycleRefreshTimeoutCount; } }

            //..after each refresh cycle, the statistics of the last cycle will be saved here...
            public int LastCycleRefreshTimeoutCount { get; internal set; }     = 0;
            public int LastCycleRefreshSuccessCount { get; internal set; }     = 0;
            public int LastCycleRefreshedParameters { get { return LastCycleRefreshSuccessCount + LastCycleRefreshTimeoutCount; } }

            //Statistics after each full refresh cycle (happens in the refresher thread, so should be quite consistent)
            public TimeSpan LastCycleAverageParameterRefreshDuration 
            { 
                get
                {
                    // The cycle duration is wall-clock time from CycleStart to CycleComplete, so
                    // this average includes per-parameter delays and any time spent paused. For
                    // example, a 2 s cycle with 4 reads gives 500 ms.
                    if (LastCycleDuration != TimeSpan.MinValue && LastCycleRefreshedParameters > 0)
                        return new TimeSpan(LastCycleDuration.Ticks / LastCycleRefreshedParameters);
                    else
                        return TimeSpan.MinValue;
                }
            }

            /// <summary>
            /// Negative while a read is outstanding or after a failed read, since only a success
            /// moves the response time past the request time.
            /// </summary>
            public TimeSpan LastParameterRefreshDuration { get { return LastParameterResponseTime - LastParameterRequestTime; } }

            /// <summary>
            /// The number of reads in the running cycle that must all have timed out before the
            /// link is reported as unstable.
            /// </summary>
            private readonly int BAD_COMMUNICATION_TIMEOUT_CYCLE_THRESHOLD = 10;

            /// <summary>
            /// The checks run in order and the first match decides. For example, 10 reads in the
            /// current cycle that all timed out, with no success since the cycle started, give
            /// false. Between cycles the start time is MinValue and the counts are zero, so only
            /// the last-cycle comparison can return false.
            /// </summary>
            public bool CommunicationStable { get {
                    //if the last valid response was received in the current cycle, consider communication stable
                    if (CurrentCycleStartTime > DateTime.MinValue && LastParameterResponseTime > CurrentCycleStartTime) 
                        { return true; }

                    //if the refresher already went through many refresh requests in the current refresh cycle without any valid response, it's possible we have communication issues
                    if ((CurrentCycleRefreshedParameters >= BAD_COMMUNICATION_TIMEOUT_CYCLE_THRESHOLD) && (CurrentCycleRefreshTimeoutCount >= CurrentCycleRefreshedParameters)) 
                        { return false; }

                    //if the last cycle had more time outs than successfull communications, consider communication as *not stable*
                    if (LastCycleRefreshSuccessCount < LastCycleRefreshTimeoutCount) 
                        { return false; }

                    return true;
                } 
            }

            public override string ToString()
            {
                // Describes only the last finished cycle; before the first cycle ends, the
                // MinValue markers are what get formatted.
                return "Refresh cycle: " + TimeHelper.TimespanToDurationString(LastCycleDuration, false) +
                        " (average: " + TimeHelper.TimespanToDurationString(LastCycleAverageParameterRefreshDuration, false) + " per req.)" + "" + Environment.NewLine +
                       "Requests: " + LastCycleRefreshedParameters.ToString() + " (succeeded: " + LastCycleRefreshSuccessCount.ToString() + 
                       " + timed out: " + LastCycleRefreshTimeoutCount.ToString() + ")";
            }

            internal void CycleStart()
            {
                CurrentCycleStartTime       = DateTime.Now;

                //reset counter
                CurrentCycleRefreshTimeoutCount = 0;
                CurrentCycleRefreshSuccessCount = 0;
            }

            internal void CycleParameterReadRequest()
            {
                LastParameterRequestTime = DateTime.Now;
            }

            internal void CycleParameterReadResult(bool success)
            {
                if (success)
                {
                    // Only successes update the response time; a timeout leaves it at the time of
                    // the previous success.
                    LastParameterResponseTime = DateTime.Now;

                    CurrentCycleRefreshSuccessCount++;
                }
                else
                {
                    CurrentCycleRefreshTimeoutCount++;
                }
            }

            internal void CycleComplete()
            {
                //calculate cycle duration
                LastCycleDuration               = DateTime.Now - CurrentCycleStartTime;

                // The running counts are copied before they are cleared, so the Last values always
                // describe a complete cycle.
                LastCycleRefreshTimeoutCount    = CurrentCycleRefreshTimeoutCount;
                LastCycleRefreshSuccessCount    = CurrentCycleRefreshSuccessCount;
                // Resetting the start time to MinValue makes CommunicationStable skip its
                // current-cycle test until the next CycleStart.
                CurrentCycleStartTime           = DateTime.MinValue;
                CurrentCycleRefreshTimeoutCount = 0;
                CurrentCycleRefreshSuccessCount = 0;
            }
        }

        /// <summary>
        /// Start and Resume set ACTIVE, Pause sets PAUSED, and only Dispose sets DISPOSING.
        /// </summary>
        public enum RefresherState
        {
            ACTIVE = 0,
            PAUSED = 1,
            DISPOSING = 2,
        };

        /// <summary>
        /// The constructor's Pause records this initial PAUSED value as the state before pausing,
        /// so ContinueAsBeforePaused does nothing until Start or Resume has run.
        /// </summary>
        public RefresherState RefresherStatus { get; private set; } = RefresherState.PAUSED;

        /// <summary>
        /// The per-parameter schedule. refreshPriority is the minimum distance in cycle numbers
        /// between successful reads, lastRefreshCycleID is the cycle number of the last success,
        /// and skipCounter counts up toward refreshSkipXCycles to let a due parameter through only
        /// on some passes.
        /// </summary>
        private class RefreshParameterContext
        {
            internal Parameter parameter;
            internal int refreshPriority;
            internal int refreshSkipXCycles;
            internal int lastRefreshCycleID;

            internal int skipCounter;

            public RefreshParameterContext(Parameter p, int refreshPriority = 1)
            {
                this.parameter = p;
                this.refreshPriority = refreshPriority;
            }
        }

        /// <summary>
        /// Shared between callers and the refresher thread; callers change it under lock(this), and
        /// the thread fetches each entry under the same lock.
        /// </summary>
        private List<RefreshParameterContext> _parameterRefreshList;

        /// <summary>
        /// When set, only parameters whose identifier's GetLocalEnumID() value is in this list are
        /// read; the int.MaxValue delays mean the Config delays apply.
        /// </summary>
        private List<Enum>                    _parametersSubsetToRefresh;
        private int                           _parametersSubsetBetweenCycleDelay = int.MaxValue;
        private int                           _parametersSubsetBetweenParameterDelay = int.MaxValue;

        private ManualResetEvent _refreshResetEvent = new ManualResetEvent(false);
        private volatile bool    _refreshExitFlag = false;
        /// <summary>
        /// Set by ForceRefreshAll and cleared by the thread at the start of its next cycle.
        /// </summary>
        private volatile bool    _forceRefreshAll = false;
        private Thread backgroundRefreshThread;
        /// <summary>
        /// Signalled means running; Pause resets it, and the thread blocks on it before each read.
        /// </summary>
        private ManualResetEvent _refreshIsPausedEvent = new ManualResetEvent(false);
        private RefresherState _refresherStateBeforePaused;
        /// <summary>
        /// The thread only makes timed waits on this event and this class never sets it, so each
        /// wait lasts its full delay.
        /// </summary>
        private ManualResetEvent _waitEvent = new ManualResetEvent(false);              
        /// <summary>
        /// The cycle number; a value of 0 makes the thread read every eligible parameter regardless
        /// of priority and skip settings.
        /// </summary>
        private volatile int _refreshCycleID = 0;

        /// <summary>
        /// A parameter with this priority is skipped in every cycle, including cycle 0.
        /// </summary>
        private readonly int PARAMETER_REFRESH_DISABLED_PRIORITY = int.MaxValue;
        /// <summary>
        /// The upper bound for the cycle number; stepping past it restarts at 0, which also causes
        /// a full refresh.
        /// </summary>
        private readonly int MAX_REFRESHLOOP_ID = (int.MaxValue - 1);

        public ParameterRefresher(ParameterRefresherConfig config = null, IDictionary<Enum, Parameter> ListOfParametersToRefresh = null)
        {
            if (config == null)
            {
                Config = new ParameterRefresherConfig();
            }
            else
            {
                Config = config;
            }

            Statistics = new ParameterRefresherStatistics();

            _parameterRefreshList = new List<RefreshParameterContext>();

            AddParameter(ListOfParametersToRefresh);

            _waitEvent = new ManualResetEvent(false);
            // Created signalled and then reset by Pause below, so the thread starts but blocks
            // before its first read.
            _refreshIsPausedEvent = new ManualResetEvent(true);

            _refreshExitFlag = false;

            _refreshCycleID = 0;

            Pause();

            backgroundRefreshThread = new Thread(this.BackgroundRefreshThread);
            backgroundRefreshThread.Name = "ParameterBackgroundRefreshThread";
            // A background thread, so it does not keep the process alive if Dispose is never
            // called.
            backgroundRefreshThread.IsBackground = true;
            backgroundRefreshThread.Start();
        }

        /// <summary>
        /// Only READONLY and READWRITE parameters are added. Null is ignored, and a parameter
        /// already in the list is ignored as well, so adding it again does not change its priority.
        /// </summary>
        public void AddParameter(Parameter p, int refreshPriority = 1)
        {
            // lock(this) is reentrant, so the dictionary overload and SetParameterRefreshList can
            // call this while they already hold it.
            lock (this)
            {
                if (p != null)
                {
                    if ((p.AccessType == Parameter.Access.READONLY) || (p.AccessType == Parameter.Access.READWRITE))
                    {
                        //check if Parameter was already added
                        if (FindRefreshParameterContextByParameter(p) == null)
                        {
                            lock(this._parameterRefreshList)
                            {
                                //add parameter to refresher list
                                _parameterRefreshList.Add(new RefreshParameterContext(p, refreshPriority));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds every value of the dictionary; the keys are not used.
        /// </summary>
        public void AddParameter(IDictionary<Enum, Parameter> ListOfParametersToRefresh, int refreshPriority = 1)
        { 
            lock(this)
            {
                if (ListOfParametersToRefresh != null)
                {
                    //go through all entries
                    foreach (var item in ListOfParametersToRefresh)
                    {
                        AddParameter(item.Value, refreshPriority);
                    }
                }
            }
        }

        /// <summary>
        /// The lookup is by reference; nothing happens for null or for a parameter that is not in
        /// the list.
        /// </summary>
        public void RemoveParameter(Parameter p)
        {
            lock (this)
            {
                if (p != null)
                { 
                    RefreshParameterContext rpc = FindRefreshParameterContextByParameter(p);
                    if (rpc != null)
                    {
                        lock(this._parameterRefreshList)
                        {
                            _parameterRefreshList.Remove(rpc);
                        }
                    }
                }
            }
        }

        public void RemoveAllParameters()
        {
            lock (this)
            {
                _parameterRefreshList.Clear();
            }
        }

        /// <summary>
        /// Clears and refills the list under the same rules as AddParameter, so any earlier
        /// priority and skip settings are lost.
        /// </summary>
        public void SetParameterRefreshList(List<Parameter> parameters, int refreshPriority = 1)
        {
            lock (this)
            {
                _parameterRefreshList.Clear();
                foreach (Parameter nextParameter in parameters)
                {
                    AddParameter(nextParameter, refreshPriority);
                }
            }
        }

        /// <summary>
        /// Passing null clears the subset, restores the Config delays and forces a full refresh on
        /// the next cycle. A delay of int.MaxValue or 0 falls back to the matching Config delay.
        /// The list is stored by reference.
        /// </summary>
        public void OnlyRefreshSubset(List<Enum> ParametersSubsetToRefresh, int betweenCycleDelay = int.MaxValue, int betweenParameterDelay = int.MaxValue)
        {
            lock (this)
            {
                _parametersSubsetToRefresh = ParametersSubsetToRefresh;
                _parametersSubsetBetweenCycleDelay = betweenCycleDelay;
                _parametersSubsetBetweenParameterDelay = betweenParameterDelay;
        
                if (_parametersSubsetToRefresh == null) //if we set null, return to the normal refresh loop mode
                {
                    _parametersSubsetBetweenCycleDelay = int.MaxValue;
                    _parametersSubsetBetweenParameterDelay = int.MaxValue;
                    ForceRefreshAll();
                }
            }        
        }

        private RefreshParameterContext FindRefreshParameterContextByParameter(Parameter p)
        {
            lock (this)
            {
                foreach (RefreshParameterContext rpc in _parameterRefreshList)
                {
                    if (rpc.parameter == p)
                    {
                        return rpc;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Handler exceptions are swallowed so that a failing subscriber cannot break Start, Pause,
        /// Resume or Dispose.
        /// </summary>
        private void SetNewRefesherState(RefresherState newState)
        {
           RefresherStatus = newState;

            try
            {
                NewStatusEvent?.Invoke(this, RefresherStatus);
            }
            catch { }
        }

        /// <summary>
        /// Resets every cycle number to 0 so the next cycle the thread starts reads every eligible
        /// parameter, then releases the pause. A cycle already in progress continues using these
        /// new values.
        /// </summary>
        public void Start()
        {
            lock (this)
            {
                _refreshCycleID = 0;
                foreach (RefreshParameterContext rpc in _parameterRefreshList)
                {
                    rpc.lastRefreshCycleID = 0;
                }
                Resume();
                Statistics.RefresherStartTime = DateTime.Now;
                SetNewRefesherState(RefresherState.ACTIVE);
            }
        }

        /// <summary>
        /// Takes effect before the thread's next read; a read already under way finishes first.
        /// Calling Pause twice records PAUSED as the earlier state.
        /// </summary>
        public void Pause()
        {
            lock (this)
            {
                _refresherStateBeforePaused = RefresherStatus;
                _refreshIsPausedEvent.Reset(); //issue a pause command
                SetNewRefesherState(RefresherState.PAUSED);
            }
        }

        /// <summary>
        /// Resumes only if the refresher was active when Pause was last called; otherwise it stays
        /// paused.
        /// </summary>
        public void ContinueAsBeforePaused()
        {
            lock (this)
            {
                if (_refresherStateBeforePaused == RefresherState.ACTIVE)
                {
                    Resume();
                }
            }
        }

        /// <summary>
        /// Unlike Start, this keeps each parameter's last refresh cycle and skip counter, so the
        /// schedule continues where it stopped.
        /// </summary>
        public void Resume()
        {
            lock (this)
            {
                _refreshIsPausedEvent.Set(); //release the pause, the _refreshCycleID is not reset
                SetNewRefesherState(RefresherState.ACTIVE);
            }
        }

        /// <summary>
        /// The thread checks the exit flag after its waits and reads, so it stops at the next such
        /// point.
        /// </summary>
        public void Dispose()
        {
            SetNewRefesherState(RefresherState.DISPOSING);
               
            //signal termination
            _refreshExitFlag = true;

            _refreshIsPausedEvent.Close();
            _waitEvent.Close();

            //terminate refresher thread
            // A thread still waiting after 100 ms is woken by Interrupt; one that ended by then
            // gets none, as under Mono an interrupt that reaches a thread as it ends kills the
            // process. If it still has not ended 100 ms later, e.g. inside a long blocking read,
            // it is aborted.
            if (!backgroundRefreshThread.Join(100))
            {
                backgroundRefreshThread.Interrupt();
                if (!backgroundRefreshThread.Join(100))
                    backgroundRefreshThread.Abort();
            }
        }

        /// <summary>
        /// Gives read-only parameters priority 1 and read/write parameters priority 2 with a skip
        /// count of 1, so read/write parameters are read at most every second cycle. Only the list
        /// is locked. For example, 6 read-only and 2 read/write parameters give a factor of 3 and a
        /// threshold of ceil(2 × 3) = 6 read/write entries before the offset grows past 2; with
        /// only 2 such entries, both get offset 2. When either count is zero, the threshold is
        /// int.MaxValue.
        /// </summary>
        public void PrioritizeReadonlyOverReadwrite()
        {
            lock (this._parameterRefreshList)
            {
                int numberOfReadwriteParameters = 0;
                int numberOfReadonlyParameters = 0;

                //count read/write and readonly parameters
                foreach (RefreshParameterContext singleRefreshParameterContext in _parameterRefreshList)
                {
                    if (singleRefreshParameterContext.parameter.AccessType == Parameter.Access.READWRITE)
                    { numberOfReadwriteParameters++; }

                    if (singleRefreshParameterContext.parameter.AccessType == Parameter.Access.READONLY)
                    { numberOfReadonlyParameters++; }
                }

                //calculate factor for readwrite parameter skipping
                decimal readwriteParameterSkipFactor = 0;
                int numberOfReadwriteParametersBetweenFullRefresh = 0;
                if ((numberOfReadonlyParameters > 0) && (numberOfReadwriteParameters > 0))
                {
                    if (numberOfReadonlyParameters >= numberOfReadwriteParameters)
                    {
                        // The factor is the larger count divided by the smaller one, so it is at
                        // least 1.
                        readwriteParameterSkipFactor = ((decimal)numberOfReadonlyParameters) / ((decimal)numberOfReadwriteParameters);
                    }
                    else
                    {
                        readwriteParameterSkipFactor = ((decimal)numberOfReadwriteParameters) / ((decimal)numberOfReadonlyParameters);
                    }

                    numberOfReadwriteParametersBetweenFullRefresh = (int)Math.Ceiling(((decimal)numberOfReadwriteParameters) * readwriteParameterSkipFactor);
                }
                else
                {
                    numberOfReadwriteParametersBetweenFullRefresh = int.MaxValue;
                }

                //set counting to zero
                int currentReadwriteParametersSinceFullRefresh = 0;
                int readwriteRiorityCount = 2;

                foreach (RefreshParameterContext singleRefreshParameterContext in _parameterRefreshList)
                {
                    //Special case for simulated parameters - they do not have to be prioritized, do not want to skip any readings
                    if (singleRefreshParameterContext.parameter.GetType() == typeof(SimulatedParameter))
                    {
                        singleRefreshParameterContext.refreshPriority = 1;
                    }
                    else
                    {
                        switch (singleRefreshParameterContext.parameter.AccessType)
                        {
                            case Parameter.Access.READONLY:
                                //read-only parameters stay prioritized
                                singleRefreshParameterContext.refreshPriority = 1;
                                break;
                            case Parameter.Access.READWRITE:
                        
                                //if enough readwrite parameters were counted, increase the skip offset
                                //for the following readwrite parameters so their refreshes are spread over the cycles
                                currentReadwriteParametersSinceFullRefresh++;
                                if (currentReadwriteParametersSinceFullRefresh > numberOfReadwriteParametersBetweenFullRefresh)
                                {
                                    currentReadwriteParametersSinceFullRefresh = 0;
                                    readwriteRiorityCount++;
                                }

                                // Priority 2 means at least two cycle numbers must lie between
                                // successful reads of this parameter.
                                SetRefreshPriority(singleRefreshParameterContext, 2, skipCycles:1, skipOffset:readwriteRiorityCount);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes effect at the start of the thread's next cycle, not in the current one.
        /// </summary>
        public void ForceRefreshAll()
        {
            _forceRefreshAll = true;
        }

        /// <summary>
        /// Matches the first entry whose parameter == the given one and throws if there is none; a
        /// priority of int.MaxValue stops the parameter from being refreshed.
        /// </summary>
        public void SetRefreshPriority(Parameter parameter, int priority, int skipCycles = 0, int skipOffset = 0)
        {
            foreach (RefreshParameterContext rpc in _parameterRefreshList)
            {
                if (rpc.parameter == parameter)
                {
                    SetRefreshPriority(rpc, priority, skipCycles, skipOffset);
                    return;
                }
            }
            throw new Exception("Parameter not found");
        }

        /// <summary>
        /// skipOffset sets the starting skip counter. For example, with skipCycles 3, offset 0
        /// skips two due passes before a read, while offset 2 reads on the first due pass.
        /// </summary>
        private void SetRefreshPriority(RefreshParameterContext refreshContext, int priority, int skipCycles = 0, int skipOffset = 0)
        {
            refreshContext.refreshPriority = priority;
            refreshContext.refreshSkipXCycles = skipCycles;
            refreshContext.skipCounter = skipOffset;
        }

        /// <summary>
        /// Runs until Dispose, with one cycle per pass of the outer loop. Exceptions from a single
        /// parameter are swallowed; any other exception is printed and the next cycle starts.
        /// </summary>
        public void BackgroundRefreshThread()
        {
            int tempVal = 0;

            while (_refreshExitFlag == false)
            {
                try
                {
                    //Force a complete refresh during the next refresh cycle if requested
                    if (this._forceRefreshAll == true)
                    {
                        _refreshCycleID = 0;
                        _forceRefreshAll = false;
                    }

                    int index = 0;

                    Statistics.CycleStart();

                    //go through all selected Parameters
                    for (index = 0; index < _parameterRefreshList.Count; index++)
                    {
                        try
                        {
                            RefreshParameterContext singleRefreshParameterContext;
                            lock (this)
                            {
                                singleRefreshParameterContext = _parameterRefreshList[index];
                            }

                            //write-only or only reported parameters do not have to be updated, only readonly and readwrite parameters would be refreshed
                            if ((singleRefreshParameterContext.parameter.AccessType == Parameter.Access.WRITEONLY) || (singleRefreshParameterContext.parameter.AccessType == Parameter.Access.REPORT_ONLY)) continue;

                            // An entry with the disabled priority is excluded even from cycle 0.
                            if (singleRefreshParameterContext.refreshPriority == PARAMETER_REFRESH_DISABLED_PRIORITY) continue;

                            //in case user is refreshing only a selected subset of parameters
                            if (_parametersSubsetToRefresh != null)
                            {
                                //see if this parameter is in the subset
                                if (!_parametersSubsetToRefresh.Contains(singleRefreshParameterContext.parameter.ParameterIdentifier.GetLocalEnumID())) continue;
                            }

                            //avoid that the first refresh loop considers skip modifications, go through all parameters at least once 
                            if (_refreshCycleID > 0)
                            {
                                //is it already time to refresh the parameter?
                                if ((_refreshCycleID - singleRefreshParameterContext.lastRefreshCycleID) < singleRefreshParameterContext.refreshPriority) continue;

                                //remember offset counter before skipping
                                tempVal = singleRefreshParameterContext.skipCounter;

                                //see if we are skipping cycles or if it is time to actually refresh something
                                if (singleRefreshParameterContext.refreshSkipXCycles > 0)
                                {
                                    // Due test above: with priority 2 and the last success in
                                    // cycle 5, the parameter is due again from cycle 7. Skip
                                    // counting: with refreshSkipXCycles 3 and a counter of 0, two
                                    // due passes raise the counter to 1 and 2 and skip, and the
                                    // third reaches 3, reads and resets it. With
                                    // refreshSkipXCycles 1, every due pass reads.
                                    singleRefreshParameterContext.skipCounter++;
                                    //we have to skip
                                    if (singleRefreshParameterContext.skipCounter < singleRefreshParameterContext.refreshSkipXCycles)
                                    {
                                        continue;
                                    }
                                    else //refresh parameter, reset counter
                                    {
                                        singleRefreshParameterContext.skipCounter = 0;
                                    }
                                }
                            }

                            //pause if user requests to pause
                            _refreshIsPausedEvent.WaitOne();

                            //exit if long wait for pause returns and exit request is signalled
                            if (_refreshExitFlag == true) return;

                            //write value to Parameter object
                            bool isSimulatedParameter = false;

                            // IsAssignableFrom also matches subclasses of SimulatedParameter;
                            // their reads are left out of the statistics.
                            if (typeof(SimulatedParameter).IsAssignableFrom(singleRefreshParameterContext.parameter.GetType()))
                            {
                                isSimulatedParameter = true;
                            }

                            // The original timeout is restored after the read whether it succeeds
                            // or fails, since both paths fall through to the restore.
                            uint originalTimeout = singleRefreshParameterContext.parameter.ReadTimeout;
                            //temporarily reduce the timeout for parameter refresh, so that we refresh all parameters possibly even before the next RefreshCycle
                            if (singleRefreshParameterContext.parameter.ReadTimeout > Config.MaximumParameterRefreshTimeout)
                            {
                                singleRefreshParameterContext.parameter.ReadTimeout = Config.MaximumParameterRefreshTimeout;
                            }

                            try
                            {
                                if (!isSimulatedParameter)
                                {
                                    Statistics.CycleParameterReadRequest();
                                }

                                //this command can take a lot of time
                                singleRefreshParameterContext.parameter.ReadBlocking();
                                //single parameter refresh succeeded
                                singleRefreshParameterContext.lastRefreshCycleID = _refreshCycleID;

                                if (!isSimulatedParameter)
                                {
                                    Statistics.CycleParameterReadResult(true);
                                }
                            }
                            catch
                            {
                                //undo counter because reading parameter wasn't successfull, we want to retry instead of skipping next time
                                singleRefreshParameterContext.skipCounter = tempVal;

                                //set last refreshed ID so that we can find out that with priority * cycle, we will be able to retry within some cycles
                                singleRefreshParameterContext.lastRefreshCycleID = ((-1) * singleRefreshParameterContext.refreshPriority);

                                // The -priority value set above makes the next distance test pass.
                                // For example, with priority 2 in cycle 1 the distance is 1 - (-2)
                                // = 3, so the parameter is read again on its next pass.
                                if (!isSimulatedParameter)
                                {
                                    Statistics.CycleParameterReadResult(false);
                                }
                            }

                            //restore original timeout
                            singleRefreshParameterContext.parameter.ReadTimeout = originalTimeout;

                            if (_refreshExitFlag == true) return;

                            //delay between each parameter refresh
                            if ((_parametersSubsetToRefresh != null) && (_parametersSubsetBetweenParameterDelay != int.MaxValue) && (_parametersSubsetBetweenParameterDelay > 0))
                            {
                                // The subset delay replaces the Config delay only when a subset is
                                // active and the delay is set and positive.
                                _waitEvent.WaitOne(_parametersSubsetBetweenParameterDelay);
                            }
                            else if (Config.BetweenParameterDelay > 0)
                            {
                                _waitEvent.WaitOne(Config.BetweenParameterDelay);
                            }

                            if (_refreshExitFlag == true) return;
                        }
                        catch { }
                    }

                    // The duration stored here leaves out the between-cycle delay below but
                    // includes pauses and per-parameter delays.
                    Statistics.CycleComplete();

                    try
                    {
                        // With no eligible parameters the loop never reaches the pause wait, so
                        // cycles and this event keep running even while paused.
                        RefreshCycleCompleteEvent?.Invoke(this);
                    }
                    catch { }


                    //delay between each refresh cycle/loop
                    if ((_parametersSubsetToRefresh != null) && (_parametersSubsetBetweenCycleDelay != int.MaxValue) && (_parametersSubsetBetweenCycleDelay > 0))
                    {
                        _waitEvent.WaitOne(_parametersSubsetBetweenCycleDelay);
                    }
                    else if (Config.BetweenRefreshCycleDelay > 0)
                    {
                        _waitEvent.WaitOne(Config.BetweenRefreshCycleDelay);
                    }

                    //exit if refresh cycle is finished and if exit was requested
                    if (_refreshExitFlag == true) break;

                    //update counter to avoid overflow
                    _refreshCycleID++;
                    // Stepping past MAX_REFRESHLOOP_ID restarts at 0, which makes the next cycle a
                    // full refresh.
                    if (_refreshCycleID > MAX_REFRESHLOOP_ID) { _refreshCycleID = 0; }
                }
                catch (Exception ex)
                {
                    // An exception thrown before the increment leaves the cycle number unchanged
                    // for the next cycle.
                    Console.WriteLine("ParameterRefresher: " + ex.Message); 
                }
            }
        }
    }
}
