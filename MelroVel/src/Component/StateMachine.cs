/*
 * Tracks a current state of any type, along with when it began, how many InvokeCall calls it has
 * received and which state and duration came before it. Only setState changes the state,
 * optionally through a callback that can refuse the change; the other methods just read.
 */
using System;

namespace MelroVel.Component
{
    public class StateMachine<T>
    {
        Func<T, T, bool> _stateChangeCallback;
        T _maximumState;
        T _currentState;

        uint _stateInvocationCounter;
        DateTime _stateStartTimestamp;

        T _previousState;
        TimeSpan _previousStateDuration;

        /// <summary>
        /// Until the first accepted change, the previous state is default(T) and its duration zero.
        /// </summary>
        public StateMachine(T startState, T maximumState, Func<T, T, bool> stateChangeCallback = null)
        {
            _stateChangeCallback = stateChangeCallback;
            _maximumState = maximumState;
            _currentState = startState;
            _stateStartTimestamp = DateTime.Now;
        }

        /// <summary>
        /// Counts one invocation of the current state; the count restarts at 0 on every accepted
        /// change.
        /// </summary>
        public T InvokeCall()
        {
            _stateInvocationCounter++;
            return getState();
        }

        public void setState(T newState)
        {
            // Setting the current state again does nothing, so its start time and count keep
            // running. A callback that returns false leaves every field unchanged.
            if (!_currentState.Equals(newState))
            {
                if (_stateChangeCallback != null)
                {
                    if (!_stateChangeCallback(_currentState, newState))
                        return;
                }

                // The previous state and its duration are captured before the current fields are
                // overwritten; otherwise the new state would be recorded as its own predecessor.
                _previousState = getState();
                _previousStateDuration = getStateDuration();
                _currentState = newState;
                _stateInvocationCounter = 0;
                _stateStartTimestamp = DateTime.Now;
            }
        }

        public T getState()
        {
            return _currentState;
        }

        public TimeSpan getStateDuration()
        {
            return DateTime.Now - _stateStartTimestamp;
        }

        public DateTime getStateStartTime()
        {
            return _stateStartTimestamp;
        }

        public uint getStateInvocationCount()
        {
            return _stateInvocationCounter;
        }

        public T getPreviousState()
        {
            return _previousState;
        }

        public TimeSpan getPreviousStateDuration()
        {
            return _previousStateDuration;
        }
    }
}
