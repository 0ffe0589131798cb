using System;
using System.Collections.Concurrent;
using System.Threading;
using MelroVel.Interface;
using Selravo.ParameterInterface;
using Selravo.ParameterInterface.TransactionController;
using Selravo.ParameterInterface.TransactionController.Component;

namespace Tests.Part005
{
    public enum TestParameters { SPEED = 1, NAME = 2, LEVEL = 3, LOG_ENTRY = 4 }

    /// <summary>Identifies a parameter by its 16-bit transaction id, as a device protocol does.</summary>
    public class TestIdentifier : ParameterIdentifier
    {
        private readonly ushort _id;
        public TestIdentifier(Enum localId, ushort id) : base(localId) { _id = id; }
        public TestIdentifier(ushort id) : base(true) { _id = id; }
        public override object GetTransactionParameterID() { return _id; }
        public override bool IdentifierMatch(IParameterIdentifier parameterID)
        {
            return parameterID.GetTransactionParameterID() is ushort id && id == _id;
        }
    }

    /// <summary>
    /// In-test stream interface: each frame the controller writes goes to a device function
    /// (parameter id, payload) -> reply payload or null for no reply; a reply is framed and streamed back.
    /// </summary>
    public class TestStreamLink : IStreamBasedDataInterface
    {
        private readonly Func<ushort, byte[], byte[]> _device;
        public readonly StreamFrameParser.FramingConfig Framing = new StreamFrameParser.FramingConfig();
        public readonly BlockingCollection<byte[]> Requests = new BlockingCollection<byte[]>();

        public TestStreamLink(Func<ushort, byte[], byte[]> device) { _device = device; }

        public event StreamDataReceived DataReceived;
        public event InterfaceStatusEvent NewInterfaceStatus;
        public event InterfaceSnifferHook SnifferTransmitHook;
        public string InterfaceTargetIdentification { get { return "test"; } }
        public void Connect() { }
        public void Disconnect() { }
        public DataInterfaceStatus GetStatus() { return null; }
        public IDataInterfaceConfig GetConfigurationObject() { return null; }
        public DataInterfaceStatistics GetStatistics() { return null; }

        public void WriteData(byte[] data)
        {
            // No address and no message type: 02, id (2), length (2), payload, crc (2), 03.
            ushort id = BitConverter.ToUInt16(data, 1);
            byte[] payload = new byte[BitConverter.ToUInt16(data, 3)];
            Buffer.BlockCopy(data, 5, payload, 0, payload.Length);
            Requests.Add(payload);
            byte[] reply = _device(id, payload);
            if (reply != null)
            {
                var frame = new StreamFrameParser.Frame(Framing) { parameterID = id, payload = reply, payloadLength = (ushort)reply.Length };
                DataReceived?.Invoke(this, frame.ToByteArray());
            }
        }
    }

    /// <summary>The stream frame controller as a protocol derives it: received frames are identified by id.</summary>
    public class TestStreamController : StreamFrameTransactionController
    {
        public TestStreamController(TestStreamLink link) : base(null, link.Framing, link)
        {
            link.DataReceived += (sender, data) => { foreach (byte b in data) HandleReceivedByte(b); };
        }

        protected override IParameterIdentifier GenerateParameterIdentifierFromReceivedFrame(StreamFrameParser sender, StreamFrameParser.Frame frame)
        {
            return new TestIdentifier(frame.parameterID);
        }
    }

    internal static class Wait
    {
        public static bool For(Func<bool> condition, int milliseconds = 3000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition() && DateTime.Now < end) Thread.Sleep(10);
            return condition();
        }
    }
}
