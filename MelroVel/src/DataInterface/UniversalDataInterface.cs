/*
 * Runs the connection lifecycle shared by concrete data links and leaves the actual connect,
 * disconnect and health check to subclasses. Connect calls ConnectInterface, and the subclass
 * reports the outcome back through the Hook_ methods. Success starts a periodic status check,
 * while a failed connect or a lost link is retried on a timer within the configured counts and
 * reported as ERROR once they run out. Every status change goes out through NewInterfaceStatus.
 * Public calls, hooks and both timer callbacks lock on the instance, so they run one at a time and
 * may nest.
 */
using MelroVel.Interface;
using System;
using System.Threading;
using System.Timers;

namespace MelroVel.DataInterface
{
    public abstract class UniversalDataInterface : IDataInterface
    {

        private UniversalDataInterfaceConfig _universalInterfaceSettings;
        
        /// <summary>
        /// Null until the first SetNewInterfaceStatus call, so GetStatus returns null before
        /// Connect.
        /// </summary>
        private DataInterfaceStatus InterfaceStatus;
        private System.Timers.Timer StatusCheckTimer;
        /// <summary>
        /// Cleared at the start of every Connect, including each automatic reconnect attempt.
        /// </summary>
        protected DataInterfaceStatistics InterfaceStatistics = new DataInterfaceStatistics();


        //Reconnect recovery variables
        private bool _wasSuccesfullyConnected = false;
        /// <summary>
        /// Retry text shown with the CONNECTING status. Connect passes it on as well, so a retry
        /// attempt keeps its label until the recovery state is reset.
        /// </summary>
        private string _recoveryStatusString = null;
        /// <summary>
        /// Attempts used so far for first connects and for recovering a lost link. Both are cleared
        /// only at construction, on a successful connection and when the ignore mode is toggled, so
        /// a later manual Connect starts from the count where the last failure left off.
        /// </summary>
        private int _recoveryConnectRetryCounter = 0;
        private int _recoveryConnectionRecoveryRetryCounter = 0;
        private System.Timers.Timer ReconnectTimer;
        /// <summary>
        /// True from ScheduleReconnect until CancelReconnect removes the timer, either when it
        /// fires or on Disconnect. While it is true, the failure hooks neither count nor schedule
        /// anything.
        /// </summary>
        private volatile bool _recoveryReconnectInProgress = false;


        //Disruption recovery variables
        private bool _ignoreConnectionDisruptionEnabled = false;
        /// <summary>
        /// Override values used by Hook_ConnectionLost while ignore mode is on; only
        /// IgnoreExpectedConnectionDisruptions sets them.
        /// </summary>
        private int _ignoreConnectionDisruptionRetries = 0;
        private uint _ignoreConnectionDisruptionRetryTimeout = 0;


        public UniversalDataInterface(UniversalDataInterfaceConfig universalConfig)
        {
            _universalInterfaceSettings = universalConfig;
            ResetConnectionRecoveryState();
        }

        //Externally visible methods for connection management
        #region ExternalConnectionManagementMethods

            public void Connect()
            {
                Console.WriteLine(GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name);
                lock (this)
                {
                    //Reset statistics
                    InterfaceStatistics.Reset();

                    // Outside retries the text is null; during a retry it keeps the attempt
                    // labelled.
                    SetNewInterfaceStatus(DataInterfaceState.CONNECTING, _recoveryStatusString);

                    try
                    {
                        // Returning normally does not make the link CONNECTED; the subclass must
                        // call Hook_InterfaceConnected. An exception counts as a failed attempt,
                        // and once retries are exhausted Hook_ConnectFailed throws out of Connect
                        // to the caller.
                        ConnectInterface();
                    }
                    catch (Exception ex)
                    {
                        Hook_ConnectFailed(ex.Message);
                    }
                }
            }

            /// <summary>
            /// This method is only to be called as an event hook from the lower interface layer to notify of succesfull device connection.
            /// </summary>
            protected void Hook_InterfaceConnected()
            {
                Console.WriteLine(GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name);
                lock (this)
                {
                    // Reaching CONNECTED clears both retry counters, so a later loss counts its
                    // recovery attempts from zero.
                    ResetConnectionRecoveryState();
                    _wasSuccesfullyConnected = true;

                    //Enable status timer
                    SetStatusCheckTimer(true);

                    SetNewInterfaceStatus(DataInterfaceState.CONNECTED);
                }
            }
            /// <summary>
            /// Signal the interface to start teardown of interface connection. 
            /// </summary>
            public void Disconnect()
            {
                Console.WriteLine(GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Pending retries are cancelled and the status timer stopped before teardown, so
                // neither can start a reconnect during or after it.
                lock (this)
                {
                    //Cancel any pending connect retry events
                    CancelReconnect();

                    //Disable status timer
                    SetStatusCheckTimer(false);

                    //Signal we are now disconnecting the interface
                    SetNewInterfaceStatus(DataInterfaceState.DISCONNECTING);

                    //Perform any device specific interface teardown
                    try
                    {
                        // The status moves on to DISCONNECTED only when the subclass calls
                        // Hook_InterfaceDisconnected; a teardown exception is only logged and
                        // leaves the status at DISCONNECTING.
                        DisconnectInterface(false);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message);
                    }
                }
            }

            protected void Hook_InterfaceDisconnected()
            {
                Console.WriteLine(GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name);
                lock (this)
                {
                    // Clearing this makes the next failed connect count against ConnectRetries
                    // instead of the recovery settings.
                    _wasSuccesfullyConnected = false;

                    SetNewInterfaceStatus(DataInterfaceState.DISCONNECTED);
                }
            }

            public DataInterfaceStatistics GetStatistics()
            {
                return InterfaceStatistics;
            }
        #endregion 

        #region CommonMethodsAndEvents

            //Event to signal all connection status changes    
            public event InterfaceStatusEvent NewInterfaceStatus;
            protected void SetNewInterfaceStatus(DataInterfaceState newStatus, string connectionInfo = null, bool forceUpdate = false)
            {
                Console.WriteLine(GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + "NewInterfaceStatus: " + newStatus.ToString() + " Message: " + connectionInfo);
                lock (this)
                {
                    DataInterfaceStatus previousInterfaceStatus = this.InterfaceStatus;
                    this.InterfaceStatus = new DataInterfaceStatus(this.InterfaceTargetIdentification, newStatus, connectionInfo, GetConfigurationObject());

                    // The event fires only when the new status does not Equal the previous one,
                    // unless forceUpdate is set; the retry paths force it so that each retry count
                    // is announced. Handlers run while the instance lock is held.
                    if (!this.InterfaceStatus.Equals(previousInterfaceStatus) || forceUpdate) //Has anything changed?
                    {
                        //Create parameter object with previous/new state
                        DataInterfaceStatusEventArgs iEventArgs = new DataInterfaceStatusEventArgs(this.InterfaceStatus, previousInterfaceStatus);
                        //Generate event
                        NewInterfaceStatus?.Invoke(this, iEventArgs);
                    }
                }
            }
            public DataInterfaceStatus GetStatus()
            {
                return InterfaceStatus;
            }
        #endregion 

        #region InterfaceStatusCheckImplementation

            protected void SetStatusCheckTimer(bool statusCheckOn)
            {
                Console.WriteLine(GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Enable:" + statusCheckOn.ToString() + " Interval: " + _universalInterfaceSettings.StatusCheckInterval.ToString());
                lock (this)
                {
                    // Switching on does nothing when a timer already exists or StatusCheckInterval
                    // is 0 or less, so in that case no periodic check runs.
                    if (statusCheckOn && StatusCheckTimer == null)
                    {
                        //Start up status check timer
                        if (_universalInterfaceSettings.StatusCheckInterval > 0)
                        {
                            // System.Timers.Timer repeats by default, so DoStatusCheck runs every
                            // interval on a pool thread until the timer is switched off.
                            StatusCheckTimer = new System.Timers.Timer()
                            {
                                Interval = _universalInterfaceSettings.StatusCheckInterval
                            };
                            StatusCheckTimer.Elapsed += DoStatusCheck;
                            StatusCheckTimer.Start();
                        }
                    }
                    else if (!statusCheckOn && StatusCheckTimer != null)
                    {
                        //Link down, disable status timer
                        StatusCheckTimer.Stop();
                        StatusCheckTimer.Elapsed -= DoStatusCheck;
                        StatusCheckTimer.Dispose();
                        StatusCheckTimer = null;
                    }
                }
            }
            private void DoStatusCheck(object sender, EventArgs e)
            {
                lock (this)
                {
                    try
                    {
                        // A throwing check is the only way a problem is signalled here, and its
                        // message becomes the connection-lost reason.
                        CheckInterfaceStatus();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " - Check Fail: " + ex.Message);

                        Hook_ConnectionLost(ex.Message);
                    }
                }
            }

            /// <summary>
            /// Called on the status timer thread under the instance lock; it reports a dead link by
            /// throwing.
            /// </summary>
            protected abstract void CheckInterfaceStatus();

            public abstract IDataInterfaceConfig GetConfigurationObject();

        #endregion 

        #region ConnectionRecoveryImplementation
            private void ResetConnectionRecoveryState()
            {
                lock (this)
                {
                    _recoveryConnectRetryCounter = 0;
                    _recoveryConnectionRecoveryRetryCounter = 0;
                    _recoveryStatusString = null;
                }
            }

            protected void Hook_ConnectFailed(string failMessage = null)
            {
                lock (this)
                {
                    // After a connection has succeeded, and until Hook_InterfaceDisconnected,
                    // failed attempts are handled as a lost link with the recovery settings
                    // instead of ConnectRetries.
                    if (_wasSuccesfullyConnected)
                    {
                        Hook_ConnectionLost(failMessage);
                        return;
                    }
                   
                    Console.WriteLine(GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " - Failmessage: " + failMessage);

                    //Disable status timer
                    SetStatusCheckTimer(false);

                    //Inhibit any retries if we are in the middle of retrying a lost connection
                    if (!_recoveryReconnectInProgress)
                    {
                        //Retry connection?
                        if (_universalInterfaceSettings.ConnectRetries != 0)
                        {
                            // ConnectRetries of 0 means no retry and -1 means unlimited; any other
                            // N allows N retries after the first attempt. With 3, failures one to
                            // three schedule retries labelled (1/3) to (3/3), and the fourth
                            // failure falls through to ERROR.
                            if (_universalInterfaceSettings.ConnectRetries == -1 || _recoveryConnectRetryCounter < _universalInterfaceSettings.ConnectRetries)
                            {
                                _recoveryConnectRetryCounter++;

                                //Signal interface is in connection retry mode
                                _recoveryStatusString = "Still connecting..." + (_recoveryConnectRetryCounter > 0 ? " (" + _recoveryConnectRetryCounter.ToString() + (_universalInterfaceSettings.ConnectRetries > 0 ? "/" + _universalInterfaceSettings.ConnectRetries.ToString() : "") + ")" : "");
                                SetNewInterfaceStatus(DataInterfaceState.CONNECTING, _recoveryStatusString, true);

                                //Schedule retry
                                ScheduleReconnect(_universalInterfaceSettings.ConnectRetryDelay);

                                return; //bail out
                            }
                        }

                        //Subsequent reconnect fails. Notify upper layer of connection issue
                        SetNewInterfaceStatus(DataInterfaceState.ERROR, failMessage);
                        // Propagates through Connect to its caller, or to DoReconnect when the
                        // attempt came from the timer. Nothing in this block runs while a
                        // reconnect is pending.
                        throw new Exception(failMessage); //Need to throw exception
                    }
                }


            }
            protected void Hook_ConnectionLost(string failMessage = null)
            {
                Console.WriteLine(GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " - Failmessage: " + failMessage + " IgnoreDisruptions: " + _ignoreConnectionDisruptionEnabled.ToString());

                // A loss reported while the status does not report IsConnectedOrConnecting is
                // ignored, so it starts no recovery.
                lock (this)
                {
                    //We are not actually connected, bail out
                    if (!InterfaceStatus.IsConnectedOrConnecting)
                        return;

                    //Disable status timer
                    SetStatusCheckTimer(false);

                    //Inhibit any retries if we are in the middle of retrying a lost connection
                    if (!_recoveryReconnectInProgress)
                    {
                        int retries;
                        uint retryTimeout;

                        //Do we have a flag to ignore short disruptions?
                        if (_ignoreConnectionDisruptionEnabled)
                        {
                            // Ignore mode replaces both the retry count and the delay; the rest of
                            // the recovery logic is shared with the configured path.
                            retries = _ignoreConnectionDisruptionRetries;
                            retryTimeout = _ignoreConnectionDisruptionRetryTimeout;
                        }
                        else
                        {
                            retries = _universalInterfaceSettings.ConnectionRecoveryRetries;
                            retryTimeout = _universalInterfaceSettings.ConnectionRecoveryRetryDelay;
                        }

                        //Retry connection.
                        if (retries != 0)
                        {
                            // Counted like connect retries, with -1 meaning unlimited. When the
                            // retries run out, this path only sets ERROR and does not throw.
                            if (retries == -1 || _recoveryConnectionRecoveryRetryCounter < retries)
                            {
                                _recoveryConnectionRecoveryRetryCounter++;

                                //Signal interface is in connection retry mode
                                _recoveryStatusString = "Connection Lost, reconnecting..." + (_recoveryConnectionRecoveryRetryCounter > 0 ? " (" + _recoveryConnectionRecoveryRetryCounter.ToString() + (retries > 0 ? "/" + retries.ToString() : "") + ")" : "");
                                SetNewInterfaceStatus(DataInterfaceState.CONNECTING, _recoveryStatusString, true);

                                //Schedule retry
                                ScheduleReconnect(retryTimeout);

                                return; //bail out
                            }
                        }

                        //Subsequent reconnect fails. Notify upper layer of connection issue
                        SetNewInterfaceStatus(DataInterfaceState.ERROR, failMessage);
                    }
                }
            }

            private void ScheduleReconnect(uint delay)
            {
                Console.WriteLine(GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + " - Delay: " + delay.ToString() + " ms");
                lock (this)
                {
                    _recoveryReconnectInProgress = true;

                    // Only one timer exists at a time. If one is already pending, this delay is
                    // ignored and the earlier timer stands.
                    if (ReconnectTimer == null)
                    {
                        // The interval is in milliseconds and must be positive, so a delay of 0
                        // becomes 1 ms.
                        ReconnectTimer = new System.Timers.Timer()
                        {
                            Interval = Math.Max(delay, 1u)
                        };
                        ReconnectTimer.Elapsed += DoReconnect;
                        ReconnectTimer.Start();
                    }
                }
            }
            private void CancelReconnect()
            {
                lock (this)
                {
                    if (ReconnectTimer != null)
                    {
                        try
                        {
                            ReconnectTimer.Stop();
                            ReconnectTimer.Elapsed -= DoReconnect;
                            ReconnectTimer.Dispose();
                        }
                        catch { }
                        ReconnectTimer = null;
                        // The in-progress flag is cleared only when a timer existed, as part of
                        // removing it.
                        _recoveryReconnectInProgress = false;
                    }

                }
            }
            private void DoReconnect(object sender, EventArgs e)
            {
                Console.WriteLine(GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name);
                lock (this)
                {
                    // Cancelling first turns the repeating timer into a single shot and clears the
                    // in-progress flag, which Connect's failure path needs in order to count and
                    // schedule the next retry.
                    CancelReconnect();

                    try
                    {
                        Connect();
                    }
                    catch(Exception ex)
                    {
                        // Reached when the failure hook throws after retries run out, with the
                        // same ERROR status it already set.
                        SetNewInterfaceStatus(DataInterfaceState.ERROR, ex.Message);
                    }
                }
            }

            /// <summary>
            /// Enables or disabled the ignore expected disruptions mode.
            /// In this mode, short interface disruptions are retried automatically and not reported to the calling layers.
            /// Disruptions longer than the set disruptionDuration are treated as normal disruptions according to the configuration.
            /// Note that while enabled, the configured connection recovery retries and retry delay are overridden.
            /// </summary>
            public void IgnoreExpectedConnectionDisruptions(bool enabled, int disruptionDurationMilliseconds = 0)
            {
                Console.WriteLine(GetType().Name + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name + "Enable: " + enabled.ToString() + " DisruptionDuration: " + disruptionDurationMilliseconds.ToString() + " ms");

                lock (this)
                {
                    // Only a change of the enabled flag has any effect; enabling again with a
                    // different duration keeps the old retry count.
                    if (enabled != _ignoreConnectionDisruptionEnabled)
                    {
                        if (enabled)
                        {
                            _ignoreConnectionDisruptionEnabled = true;
                            _ignoreConnectionDisruptionRetryTimeout = 1000;
                            // Retries are spaced 1000 ms apart, and their count is the duration in
                            // whole seconds with a minimum of one: 3500 gives 3 retries, while 500
                            // or 0 gives 1.
                            _ignoreConnectionDisruptionRetries = (disruptionDurationMilliseconds < _ignoreConnectionDisruptionRetryTimeout ? 1 : (int)(disruptionDurationMilliseconds / _ignoreConnectionDisruptionRetryTimeout));
                        }
                        else
                        {
                            _ignoreConnectionDisruptionEnabled = false;
                            _ignoreConnectionDisruptionRetries = 0;
                            _ignoreConnectionDisruptionRetryTimeout = 0;
                        }
                        // Counters restart so the new limits apply from zero.
                        ResetConnectionRecoveryState();
                    }
                }
            }
        #endregion 

        #region AbstractInterfaceMethods

            /// <summary>
            /// Included in every status object built by SetNewInterfaceStatus.
            /// </summary>
            public abstract string InterfaceTargetIdentification { get; }

            /// <summary>
            /// Both start subclass-specific link work, and the subclass reports the outcome through
            /// the Hook_ methods.
            /// </summary>
            protected abstract void ConnectInterface();
            protected abstract void DisconnectInterface(bool force);

            public abstract event InterfaceSnifferHook SnifferTransmitHook;
        #endregion 
    }
}
