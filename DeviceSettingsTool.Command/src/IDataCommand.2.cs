/*
 * Contract for a data item's raw byte commands to read, write or delete it, each paired with a
 * capability flag.
 */
namespace DeviceSettingsTool.Command {

    public interface IDataCommand {

        byte[] ReadingCommand();
        int ReadLengthSize { get; }
        bool IsReadable { get; }

        byte[] WritingCommand(System.Collections.Generic.IEnumerable<byte> data);
        bool IsWritable { get; }

        byte[] DeleteCommand();
        bool IsDeletable { get; }

    }
}
