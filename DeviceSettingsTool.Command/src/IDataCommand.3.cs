/*
 * The contract each data command meets: capability flags and a read length size, paired with three
 * methods that return command bytes for delete, read and write.
 */
using System.Collections.Generic;

namespace DeviceSettingsTool.Command
{
    public interface IDataCommand
    {
        int ReadLengthSize { get; }
        bool IsReadable { get; }
        bool IsWritable { get; }
        bool IsDeletable { get; }

        byte[] DeleteCommand();
        byte[] ReadingCommand();
        byte[] WritingCommand(IEnumerable<byte> data);
    }
}
