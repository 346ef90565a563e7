/*
 * Each Is flag tells whether its paired command method is usable; PrintingHistoryCommand throws
 * from WritingCommand while IsWritable is false.
 */
using System.Collections.Generic;

namespace DeviceSettingsTool.Command
{
    public interface IDataCommand
    {
        byte[] ReadingCommand();
        int ReadLengthSize { get; }
        bool IsReadable { get; }
        byte[] WritingCommand(IEnumerable<byte> data);
        bool IsWritable { get; }
        byte[] DeleteCommand();
        bool IsDeletable { get; }
    }
}
