/*
 * Counts transmit and receive events together with their byte totals, and stamps each with the
 * local time of the latest event in that direction. Reset zeroes the four counters but keeps both
 * timestamps.
 */
using System;

namespace MelroVel.Interface
{
    public class DataInterfaceStatistics
    {
        /* Transmitted bytes counter */
        public UInt64 BytesTransmitted { get; private set; } = 0;
        public UInt64 TransmitEvents { get; private set; } = 0;
        public DateTime LastTransmitEvent { get; private set; }


        /* Received bytes counter */
        public UInt64 BytesReceived { get; private set; } = 0;
        public UInt64 ReceiveEvents { get; private set; } = 0;
        public DateTime LastReceiveEvent { get; private set; }

        /* Reset all counters */
        public void Reset()
        {
            this.BytesTransmitted = this.TransmitEvents =
                this.BytesReceived = this.ReceiveEvents = 0;
        }

        public void AddReceiveEvent(UInt64 numberOfBytes)
        {
            this.ReceiveEvents++;
            // The UInt64 byte totals wrap around on overflow in C#'s default unchecked context,
            // without throwing.
            this.BytesReceived += numberOfBytes;
            LastReceiveEvent = DateTime.Now;
        }

        public void AddTransmitEvent(UInt64 numberOfBytes)
        {
            this.TransmitEvents++;
            this.BytesTransmitted += numberOfBytes;
            LastTransmitEvent = DateTime.Now;
        }

    }
}
