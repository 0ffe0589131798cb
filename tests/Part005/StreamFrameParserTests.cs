/*
 * Checks StreamFrameParser, which is fed one byte at a time through HandleReceivedData and raises
 * NewFrameComplete for each frame it accepts. The handler puts frames into a BlockingCollection,
 * which the tests poll with TryTake and a timeout. Frames to feed are built by Frame.ToByteArray,
 * so encoder and parser are checked against each other. The cases are the byte layout with
 * addressing and a message type, a frame split across calls after noise, and dropping frames with
 * a bad CRC, a bad end byte or an over-long payload while still parsing the next good one.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using Selravo.ParameterInterface.TransactionController.Component;
using Xunit;

namespace Tests.Part005
{
    public class StreamFrameParserTests
    {
        /// <summary>
        /// A blocking collection lets a test wait for a frame with a timeout, or show that none
        /// arrives within a set time.
        /// </summary>
        private readonly BlockingCollection<StreamFrameParser.Frame> _frames = new BlockingCollection<StreamFrameParser.Frame>();

        private StreamFrameParser NewParser(StreamFrameParser.FramingConfig config)
        {
            var parser = new StreamFrameParser(config);
            parser.NewFrameComplete += (sender, frame) => _frames.Add(frame);
            return parser;
        }

        private static void Feed(StreamFrameParser parser, params byte[] bytes)
        {
            foreach (byte b in bytes) parser.HandleReceivedData(b);
        }

        private static byte[] Encode(StreamFrameParser.FramingConfig config, ushort id, params byte[] payload)
        {
            return new StreamFrameParser.Frame(config) { parameterID = id, payload = payload, payloadLength = (ushort)payload.Length }.ToByteArray();
        }

        [Fact]
        public void GoodFrame_WithAddressesAndMessageType_IsParsed()
        {
            var config = new StreamFrameParser.FramingConfig { AddressingSize = 1, MessageTypeSize = 1 };
            var parser = NewParser(config);
            byte[] bytes = new StreamFrameParser.Frame(config) { destinationData = new byte[] { 0x21 }, sourceData = new byte[] { 0x12 }, messageType = 2, parameterID = 0x1234, payload = new byte[] { 9, 8, 7 }, payloadLength = 3 }.ToByteArray();
            // Layout traced: 02 start, destination 21, source 12, message type 02, id 0x1234
            // little-endian as 34 12, length 3 as 03 00, then payload 9 8 7. The two CRC bytes
            // follow and are left out by Take(11), and the last byte is 03.
            Assert.Equal(new byte[] { 0x02, 0x21, 0x12, 0x02, 0x34, 0x12, 0x03, 0x00, 9, 8, 7 }, bytes.Take(11).ToArray());
            Assert.Equal(0x03, bytes.Last());

            Feed(parser, bytes);

            Assert.True(_frames.TryTake(out var frame, 2000));
            Assert.Equal(0x1234, frame.parameterID);
            Assert.Equal(new byte[] { 0x21 }, frame.destinationData);
            Assert.Equal(new byte[] { 0x12 }, frame.sourceData);
            Assert.Equal((byte?)2, frame.messageType);
            Assert.Equal(new byte[] { 9, 8, 7 }, frame.payload);
        }

        [Fact]
        public void SplitFrame_AfterNoise_IsParsedWhenTheRestArrives()
        {
            var config = new StreamFrameParser.FramingConfig();
            var parser = NewParser(config);
            byte[] bytes = Encode(config, 0x0042, 1, 2, 3, 4);

            // The noise byte and a stray 03 (the end byte value) come before any start byte, and
            // the parser skips them.
            Feed(parser, 0x55, 0x03);
            // With the default config (no addresses, no message type) the first six bytes are
            // start, id, length and one payload byte, so no frame can complete yet.
            Feed(parser, bytes.Take(6).ToArray());
            Assert.False(_frames.TryTake(out _, 200));
            Feed(parser, bytes.Skip(6).ToArray());

            Assert.True(_frames.TryTake(out var frame, 2000));
            Assert.Equal(0x0042, frame.parameterID);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, frame.payload);
        }

        [Fact]
        public void CorruptFrames_AreDropped_AndTheNextGoodFrameIsParsed()
        {
            var config = new StreamFrameParser.FramingConfig { MaximumPayloadSize = 8 };
            var parser = NewParser(config);
            byte[] badCrc = Encode(config, 0x0001, 1, 2, 3);
            // Index 6 is the second payload byte (start at 0, id at 1 to 2, length at 3 to 4,
            // payload from 5), so flipping it leaves the CRC wrong.
            badCrc[6] ^= 0xFF;
            byte[] badEnd = Encode(config, 0x0002, 1);
            // The end byte is changed from 03 to 04.
            badEnd[badEnd.Length - 1] = 0x04;
            // Nine payload bytes exceed MaximumPayloadSize 8.
            byte[] tooLong = Encode(config, 0x0003, new byte[9]);

            Feed(parser, badCrc);
            Feed(parser, badEnd);
            Feed(parser, tooLong);
            Assert.False(_frames.TryTake(out _, 300));

            Feed(parser, Encode(config, 0x0004, 5));
            Assert.True(_frames.TryTake(out var frame, 2000));
            Assert.Equal(0x0004, frame.parameterID);
            // Exactly one frame comes out; none of the dropped frames is delivered late.
            Assert.False(_frames.TryTake(out _, 200));
        }
    }
}
