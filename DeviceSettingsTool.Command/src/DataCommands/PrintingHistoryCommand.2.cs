/*
 * A command that can be read and deleted but not written. It hands out fixed byte sequences for
 * reading and deleting, and WritingCommand throws NotSupportedException whatever data it gets, so
 * a caller should check IsWritable first.
 */
using System;
using System.Collections.Generic;

namespace DeviceSettingsTool.Command.DataCommands
{
    /// <summary>
    /// A class that implement IDataCommand interface for PrintingHistory
    /// </summary>
    public class PrintingHistoryCommand : IDataCommand
    {
        public int ReadLengthSize { get { return 4; } }
        public bool IsReadable { get { return true; } }
        public bool IsWritable { get { return false; } }
        public bool IsDeletable { get { return true; } }

        public byte[] DeleteCommand()
        {
            // Returns the shared static array itself, not a copy, so a change a caller makes to it
            // alters every later delete.
            return _deleteCommand;
        }

        public byte[] ReadingCommand()
        {
            return _readCommand;
        }

#pragma warning disable CS1591 // コメントがない public 型またはメンバーに XML コメントがありません
        public byte[] WritingCommand(IEnumerable<byte> data)
        {
            throw new NotSupportedException();
        }
#pragma warning restore

        #region Command definitions
        private static readonly byte[] _deleteCommand =
        {
            0x1b, 0x69, 0x58,
            0x67,
                0x32, 0x02, 0x00, 0x00,
            0x01
        };

        /// <summary>
        /// Matches the delete sequence except for its final byte.
        /// </summary>
        private static readonly byte[] _readCommand =
        {
            0x1b, 0x69, 0x58, 0x67,
            0x32, 0x02, 0x00, 0x00,
            0x02
        };
        #endregion
    }
}
