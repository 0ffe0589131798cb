/*
 * Wraps a raw byte array as an interface message; ToString shows it as hyphen-separated hex pairs,
 * e.g. 0A-FF for bytes 10 and 255.
 */
using MelroVel.Diagnostic;
using MelroVel.Interface;
using System;

namespace MelroVel.DataInterface.Message
{
    public class UniversalDataMessage : IDataInterfaceMessage
    {
        public byte[] Data { get; private set; }

        public UniversalDataMessage(byte[] data)
        {
            Data = data;
        }

        public override string ToString()
        {
            return BitConverter.ToString(Data);
        }
    }
}
