/*
 * Reassembles a payload that arrives split over several messages. MultiMessageManager keeps a
 * locked list of MultiMessageBuffer objects. It routes each incoming message to the unfinished
 * buffer whose identifier matches, or to a new buffer, and drops buffers that have gone idle or
 * were marked for removal. Each buffer either places fragments by a leading index byte or appends
 * them in arrival order, and it moves to DATA_COMPLETE once a close message finishes the set. The
 * caller can read concatinatedData from the returned buffer once it is complete, then call
 * MarkForRemoval so the next prune discards it.
 */
using System;
using System.Collections.Generic;

namespace Selravo.ParameterInterface.TransactionController.Component
{
    public class MultiMessageBuffer
    {
        /// <summary>
        /// Set from the first accepted message; later messages whose identifier does not match it
        /// are ignored.
        /// </summary>
        private IParameterIdentifier _parameterIdentifier;
        private UInt32 _sourceIdentifier;

        public IParameterIdentifier parameterIdentifier
        {
            get { return _parameterIdentifier; }
        }

        
        public UInt32 sourceIdentifier
        {
            get { return _sourceIdentifier; }
        }

        /// <summary>
        /// Index byte of the indexed close message; zero means no close has been seen, so the set
        /// cannot complete.
        /// </summary>
        private int highestIndex;
        /// <summary>
        /// Payload length minus the index byte, taken from the first indexed message; each fragment
        /// starts at index * fragmentSize.
        /// </summary>
        private int fragmentSize;
        private bool[] indexedPiecesReceived;
        /// <summary>
        /// Grows as fragments arrive; out-of-order indexed fragments leave zero-filled gaps until
        /// the earlier pieces land.
        /// </summary>
        public byte[] concatinatedData;
        public MULTIMMESSAGE_STATE state { get; private set; }
        private const int INDEXED_MAXIMUM_PIECES = 255;
        public DateTime LastDataReceived { get; private set; }

        public MultiMessageBuffer()
        {
            _parameterIdentifier = null;
            _sourceIdentifier = UInt32.MaxValue;
            LastDataReceived = DateTime.MinValue;
            concatinatedData = new byte[0];
            state = MULTIMMESSAGE_STATE.INITIALIZED;
        }

        public enum TransferCodes { INDEXED_TRANSFER = 0x0000, APPENDED_TRANSFER = 0x0001, CLOSE_TRANSFER = 0x0002, ERROR = 0x0003 };

        public enum MULTIMMESSAGE_STATE { INITIALIZED = 0x00, COLLECTING_INDEXED_DATA = 0X01, COLLECTING_APPENDING_DATA = 0X02, DATA_COMPLETE = 0X03, MARKED_FOR_REMOVAL = 0x04 }

        /// <summary>
        /// Rejected input returns silently without touching state or LastDataReceived.
        /// </summary>
        public void addMessage(TransferCodes transferCode, IParameterIdentifier parameterIdentifier, byte[] messagePayload)
        {
            if (messagePayload == null)
            {
                return;
            }

            // The first message picks the mode. A first message with CLOSE_TRANSFER leaves state
            // INITIALIZED, falls to the appending branch below and completes the buffer at once.
            if (state == MULTIMMESSAGE_STATE.INITIALIZED)
            {
                if (transferCode == TransferCodes.INDEXED_TRANSFER)
                {
                    if (messagePayload.Length < 1)
                    {
                        return;
                    }
                    state = MULTIMMESSAGE_STATE.COLLECTING_INDEXED_DATA;
                    indexedPiecesReceived = new bool[INDEXED_MAXIMUM_PIECES];
                    // Example: a first fragment of 9 bytes gives fragmentSize 8, so piece 3 lands
                    // at offset 24.
                    fragmentSize = messagePayload.Length - 1;
                }
                else if (transferCode == TransferCodes.APPENDED_TRANSFER)
                {
                    state = MULTIMMESSAGE_STATE.COLLECTING_APPENDING_DATA;
                }
            }
            else if (state != MULTIMMESSAGE_STATE.COLLECTING_APPENDING_DATA && state != MULTIMMESSAGE_STATE.COLLECTING_INDEXED_DATA)
            {
                return;
            }

            // Later indexed messages also need the index byte that is read from payload[0].
            if (state == MULTIMMESSAGE_STATE.COLLECTING_INDEXED_DATA && messagePayload.Length < 1)
            {
                return;
            }

            if (_parameterIdentifier == null)
            {
                _parameterIdentifier = parameterIdentifier;
                // The identifier's transaction source ID; without one it stays at the max value.
                _sourceIdentifier = Convert.ToUInt32(parameterIdentifier.GetTransactionSourceID() ?? UInt32.MaxValue);
            }
            else
            {
                if (!_parameterIdentifier.IdentifierMatches(parameterIdentifier))
                {
                    return;
                }
            }

            // Set only for accepted messages; PruneBuffers measures idle time from it.
            LastDataReceived = DateTime.Now;

            if (state == MULTIMMESSAGE_STATE.COLLECTING_INDEXED_DATA)
            {
                //add message at index
                int messageIndex = messagePayload[0];

                if (transferCode == TransferCodes.CLOSE_TRANSFER)
                {
                    // The close message carries the last index, which AllPiecesComplete uses as
                    // its bound.
                    highestIndex = messageIndex;
                }

                // Skips the index byte (trimStart 1) and writes at index * fragmentSize, growing
                // the array when the fragment reaches past its end.
                concatinatedData = combineArray(concatinatedData, messagePayload, (uint)(messageIndex * fragmentSize), 1);

                SetPieceReceived((int)messageIndex);

                if (AllPiecesComplete())
                {
                    state = MULTIMMESSAGE_STATE.DATA_COMPLETE;
                }
            }
            else
            {
                //add message to end
                concatinatedData = combineArray(concatinatedData, messagePayload, (uint)concatinatedData.Length);
                // In appended mode the close message's own payload is kept and also ends the
                // transfer.
                if (transferCode == TransferCodes.CLOSE_TRANSFER)
                {
                    state = MULTIMMESSAGE_STATE.DATA_COMPLETE;
                }
            }
        }

        /// <summary>
        /// Only a completed buffer can be marked; the manager's next prune then removes it.
        /// </summary>
        public void MarkForRemoval()
        {
            if (state == MULTIMMESSAGE_STATE.DATA_COMPLETE)
            {
                state = MULTIMMESSAGE_STATE.MARKED_FOR_REMOVAL;
            }
            
        }

        /// <summary>
        /// Returns a new array when the write reaches or passes the current end, copying the old
        /// bytes first; otherwise it writes into originalArray in place. Example: original length
        /// 8, an 8-byte append with trimStart 1 at index 16 gives a new 23-byte array with bytes 8
        /// to 15 left zero.
        /// </summary>
        private byte[] combineArray(byte[] originalArray, byte[] arrayToAppend, uint appendIndex, uint trimStart = 0, uint trimEnd = 0)
        {
            byte[] newArray;
            if (arrayToAppend.Length - (trimEnd + trimStart) + appendIndex >= originalArray.Length)
            {
                newArray = new byte[arrayToAppend.Length - (trimEnd + trimStart) + appendIndex];
                System.Buffer.BlockCopy(originalArray, 0, newArray, 0, originalArray.Length);
            }
            else
            {
                newArray = originalArray;
            }
            
            System.Buffer.BlockCopy(arrayToAppend, (int)trimStart, newArray, (int)appendIndex, arrayToAppend.Length - (int)(trimEnd + trimStart));
            return newArray;
        }

        /// <summary>
        /// Checks pieces 0 to highestIndex - 1, because the close piece itself is marked by the
        /// same call that sets highestIndex. Example: a close at index 2 needs pieces 0 and 1.
        /// </summary>
        private bool AllPiecesComplete()
        {
            if (highestIndex == 0)
            {
                return false;
            }

            for (int i = 0; i < highestIndex; i++)
            {
                if (!indexedPiecesReceived[i])
                {
                    return false;
                }
            }
            return true;
        }

        private void SetPieceReceived(int pieceIndex)
        {
            // Indices of 255 and above are not tracked because the array holds 0 to 254; their
            // data is still written by addMessage.
            if (pieceIndex >= INDEXED_MAXIMUM_PIECES)
            {
                return;
            }
            indexedPiecesReceived[pieceIndex] = true;
        }
    }

    public class MultiMessageManager
    {
        private List<MultiMessageBuffer> _multiMessageBuffers;
        /// <summary>
        /// Buffers whose last accepted message is older than this are dropped on the next prune.
        /// </summary>
        private TimeSpan _idleTimeout;

        public MultiMessageManager(TimeSpan idleTimeout)
        {
            _multiMessageBuffers = new List<MultiMessageBuffer>();
            _idleTimeout = idleTimeout;
        }

        public MultiMessageBuffer addMessage(MultiMessageBuffer.TransferCodes transferCode, IParameterIdentifier parameterIdentifier, byte[] messagePayload)
        {
            // Pruning before the lookup means an idle buffer is discarded and replaced rather than
            // extended.
            PruneBuffers();

            MultiMessageBuffer bufferContainingData;
            // Lookup and insert share one lock, so two messages for the same identifier cannot
            // create two buffers.
            lock (_multiMessageBuffers)
            {
                bufferContainingData = findUncompletedMultiMessageBuffer(parameterIdentifier);

                if (bufferContainingData == null)
                {
                    bufferContainingData = new MultiMessageBuffer();
                    _multiMessageBuffers.Add(bufferContainingData);
                }
                bufferContainingData.addMessage(transferCode, parameterIdentifier, messagePayload);
            }
            // The buffer is returned even when its message was rejected, so its state is what
            // shows whether the set is complete.
            return bufferContainingData;
        }


        /// <summary>
        /// Completed and marked buffers are skipped, so a new transfer with the same identifier
        /// starts a fresh buffer.
        /// </summary>
        private MultiMessageBuffer findUncompletedMultiMessageBuffer(IParameterIdentifier parameterIdentifier)
        {
            lock (_multiMessageBuffers)
            {
                //check if there is a buffer containing our data
                for (int i = 0; i < _multiMessageBuffers.Count; i++)
                {
                    // A buffer whose identifier is still null, because its first message was
                    // rejected, throws on IdentifierMatches, and the empty catch skips it.
                    try
                    {
                        var buffer = _multiMessageBuffers[i];
                        if (buffer.parameterIdentifier.IdentifierMatches(parameterIdentifier))
                        {
                            if ((buffer.state != MultiMessageBuffer.MULTIMMESSAGE_STATE.MARKED_FOR_REMOVAL) && (buffer.state != MultiMessageBuffer.MULTIMMESSAGE_STATE.DATA_COMPLETE))
                            {
                                return buffer;
                            }
                        }
                    }
                    catch
                    {

                    }
                }
            }
            return null;
        }

        private void PruneBuffers()
        {
            try
            {
                List<MultiMessageBuffer> buffersForRemoval = new List<MultiMessageBuffer>();

                lock (_multiMessageBuffers)
                {

                    for (int i = 0; i < _multiMessageBuffers.Count; i++)
                    {
                        try
                        {
                            var buffer = _multiMessageBuffers[i];
                            // Buffers that never accepted data keep DateTime.MinValue and are not
                            // timed out here.
                            if (buffer.LastDataReceived > DateTime.MinValue)
                            {
                                if (DateTime.Now - buffer.LastDataReceived > _idleTimeout)
                                {
                                    buffersForRemoval.Add(buffer);
                                }
                            }

                            if (buffer.state == MultiMessageBuffer.MULTIMMESSAGE_STATE.MARKED_FOR_REMOVAL)
                            {
                                // A buffer that is both idle and marked is listed twice; the
                                // second Remove simply finds nothing.
                                buffersForRemoval.Add(buffer);
                            }
                        }
                        catch
                        {

                        }
                    }

                    // Removal runs after the scan so the list is not changed while it is being
                    // indexed.
                    foreach (var buffer in buffersForRemoval)
                    {
                        _multiMessageBuffers.Remove(buffer);
                    }
                }
            }
            catch
            {

            }
        }
    }
}
