/*
 * Checks how MultiMessageManager.addMessage collects the pieces of a multi-message transfer into
 * one MultiMessageBuffer per parameter id, and how it joins them. Each call hands in a transfer
 * code, an identifier and a payload, and returns the buffer that the piece went to. Indexed pieces
 * are placed by their leading index byte, whatever order they arrive in. Appended pieces are
 * joined in arrival order until a close. A close on its own is already a complete message. Each
 * test then reads the buffer's state and concatinatedData.
 */
using System;
using Selravo.ParameterInterface.TransactionController.Component;
using Xunit;
using Codes = Selravo.ParameterInterface.TransactionController.Component.MultiMessageBuffer.TransferCodes;
using State = Selravo.ParameterInterface.TransactionController.Component.MultiMessageBuffer.MULTIMMESSAGE_STATE;

namespace Tests.Part005
{
    public class MultiMessageTests
    {
        /// <summary>
        /// xunit builds a new instance of the test class for each test, so every test starts with
        /// an empty manager.
        /// </summary>
        private readonly MultiMessageManager _manager = new MultiMessageManager(TimeSpan.FromSeconds(5));

        [Fact]
        public void IndexedTransfer_IsJoinedByIndex_WhateverTheOrder()
        {
            var id = new TestIdentifier(0x10);
            // The first byte of an indexed payload is its index and the rest is data, so { 0, 0xA,
            // 0xB } is piece 0 carrying A and B.
            MultiMessageBuffer buffer = _manager.addMessage(Codes.INDEXED_TRANSFER, id, new byte[] { 0, 0xA, 0xB });
            // A new TestIdentifier with the same id returns the same buffer, so pieces are matched
            // by id value and not by object. This close is piece 2 and arrives while piece 1 is
            // missing, so the buffer keeps collecting.
            Assert.Same(buffer, _manager.addMessage(Codes.CLOSE_TRANSFER, new TestIdentifier(0x10), new byte[] { 2, 0xE }));
            Assert.Equal(State.COLLECTING_INDEXED_DATA, buffer.state);

            // Another parameter's pieces go to their own buffer.
            Assert.NotSame(buffer, _manager.addMessage(Codes.APPENDED_TRANSFER, new TestIdentifier(0x11), new byte[] { 1 }));

            // Piece 1 fills the gap, so pieces 0, 1 and 2 are all present and the buffer
            // completes.
            _manager.addMessage(Codes.INDEXED_TRANSFER, new TestIdentifier(0x10), new byte[] { 1, 0xC, 0xD });
            Assert.Equal(State.DATA_COMPLETE, buffer.state);
            // The data is joined in index order, not arrival order: A B from piece 0, C D from
            // piece 1, E from the close.
            Assert.Equal(new byte[] { 0xA, 0xB, 0xC, 0xD, 0xE }, buffer.concatinatedData);
        }

        [Fact]
        public void AppendedTransfer_IsJoinedInOrder_UntilClose()
        {
            // Appended payloads are taken whole, with no index byte: { 1, 2 } and then { 3 }.
            MultiMessageBuffer buffer = _manager.addMessage(Codes.APPENDED_TRANSFER, new TestIdentifier(0x20), new byte[] { 1, 2 });
            _manager.addMessage(Codes.APPENDED_TRANSFER, new TestIdentifier(0x20), new byte[] { 3 });
            Assert.Equal(State.COLLECTING_APPENDING_DATA, buffer.state);

            // The close adds its own payload { 4, 5 } after the appended ones and ends the
            // transfer.
            _manager.addMessage(Codes.CLOSE_TRANSFER, new TestIdentifier(0x20), new byte[] { 4, 5 });
            Assert.Equal(State.DATA_COMPLETE, buffer.state);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, buffer.concatinatedData);
        }

        [Fact]
        public void CloseTransfer_Alone_IsACompleteMessage_AndTheNextStartsANewBuffer()
        {
            // A close with no earlier piece for id 0x30 is complete at once and carries only its
            // own payload.
            MultiMessageBuffer first = _manager.addMessage(Codes.CLOSE_TRANSFER, new TestIdentifier(0x30), new byte[] { 7 });
            Assert.Equal(State.DATA_COMPLETE, first.state);
            Assert.Equal(new byte[] { 7 }, first.concatinatedData);
            // Once the completed buffer is marked for removal, the next close for the same id gets
            // a buffer of its own.
            first.MarkForRemoval();

            MultiMessageBuffer second = _manager.addMessage(Codes.CLOSE_TRANSFER, new TestIdentifier(0x30), new byte[] { 8 });
            Assert.NotSame(first, second);
            Assert.Equal(new byte[] { 8 }, second.concatinatedData);
        }
    }
}
