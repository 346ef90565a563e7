/*
 * Exposes the print history as an item that can be read and deleted but not written; the read and
 * delete sequences differ only in their final byte.
 */
using System;
using System.Collections.Generic;

namespace DeviceSettingsTool.Command.DataCommands
{
    public class PrintingHistoryCommand : IDataCommand
    {
        private static readonly byte[] _deleteCommand = new byte[] { 0x1B, 0x69, 0x58, 0x67, 0x32, 0x02, 0x00, 0x00, 0x01 };
        private static readonly byte[] _readCommand = new byte[] { 0x1B, 0x69, 0x58, 0x67, 0x32, 0x02, 0x00, 0x00, 0x02 };

        public int ReadLengthSize => 4;
        public bool IsReadable => true;
        public bool IsWritable => false;
        public bool IsDeletable => true;
        public byte[] DeleteCommand() => _deleteCommand;
        public byte[] ReadingCommand() => _readCommand;
        /// <summary>
        /// Always throws, which matches IsWritable being false, so check that flag before calling.
        /// </summary>
        public byte[] WritingCommand(IEnumerable<byte> data) => throw new NotSupportedException();
    }
}
