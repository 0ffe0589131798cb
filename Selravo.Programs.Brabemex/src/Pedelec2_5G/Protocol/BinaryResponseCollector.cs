/*
 * Matches incoming binary frames against an expected byte pattern and lets a caller block until a
 * matching frame arrives. Each received frame goes to dataReceived, which keeps it as the latest
 * frame. When a pattern is pending and the frame matches, it records the frame and signals the
 * event. waitForResponse sets the pattern, checks the latest stored frame first, and otherwise
 * waits on that event. Frames are only kept after startCollectingReceivedData, and Abort wakes a
 * blocked waiter.
 */
using System;
using System.Threading;
using MelroVel.Interface;
using MelroVel.Tools;
using Selravo.ParameterInterface;

namespace Selravo.Programs.Brabemex.Pedelec2_5G.Protocol
{
    public class BinaryResponseCollector
    {
        private bool _collectReceivedData = false;
        private Byte[] _dataWaitingFor = null;
        private Byte[] _dataWaitingForMask = null;
        private Byte[] _dataReceived = null;
        private Byte[] _dataMatched = null;
        /// <summary>
        /// Manual-reset event: it stays signalled until waitForResponse resets it at the start of
        /// the next wait.
        /// </summary>
        private ManualResetEvent _waitLineReceived = new ManualResetEvent(false);
        bool _aborting = false;

        public void startCollectingReceivedData(bool flushData)
        {
            // With flushData false, the last frame received before this call can still satisfy the
            // next wait straight away.
            if(flushData)
                _dataReceived = null;

            _dataWaitingFor = null;
            _dataWaitingForMask = null;
            _collectReceivedData = true;
        }

        public void stopCollectingReceivedData()
        {
            _collectReceivedData = false;
            _dataWaitingFor = null;
            _dataWaitingForMask = null;
        }

        public void Abort()
        {
            _aborting = true;
            try
            {
                _waitLineReceived.Set();
            }
            catch { }
        }

        public Byte[] waitForResponse(Byte[] dataWaitingFor, Byte[] dataWaitingForMask, int timeout)
        {
            // Reset comes before the pattern is stored, so a signal left over from an earlier
            // match or abort cannot end this wait.
            _waitLineReceived.Reset();
            _dataWaitingFor = dataWaitingFor;
            _dataWaitingForMask = dataWaitingForMask;
            if (!isDataInReceivedBuffer())
            {
                // Returns the whole matching frame, not only the matched bytes; callers read the
                // result code from it.
                if (!_waitLineReceived.WaitOne(timeout))
                    throw new Exception("Wait timeout");
                // Abort signals the same event, so this flag is what tells an abort apart from a
                // real match.
                if (_aborting)
                    throw new Exception("Aborted");
            }
            else
                _dataMatched = _dataReceived;

            return _dataMatched;
        }

        public void dataReceived(Byte[] frameData)
        {
            try
            {
                if (_collectReceivedData)
                {
                    _dataReceived = frameData;
                    if ((_dataWaitingFor != null) && (isDataInReceivedBuffer()))
                    {
                        _dataMatched = frameData;
                        _waitLineReceived.Set();
                        // Clearing the pattern stops later frames from overwriting _dataMatched
                        // before the waiter reads it.
                        _dataWaitingFor = null;
                    }
                }
            }
            catch { }
        }

        private bool isDataInReceivedBuffer()
        {
            try
            {
                if (_dataReceived != null)
                {
                    // A mask byte of 0 makes that position a wildcard, and longer frames match on
                    // their prefix. Example: pattern {0x10,0x00} with mask {1,0} matches any frame
                    // starting with 0x10. A short frame or mask throws inside the try, so the
                    // result is false.
                    for (int i = 0; i < _dataWaitingFor.Length; i++)
                    {
                        if (((_dataWaitingForMask[i] > 0) && (_dataReceived[i] != _dataWaitingFor[i])))
                            return false;
                    }
                    return true;
                }
                else return false;
            }
            catch { }
            return false;
        }
    }

}
