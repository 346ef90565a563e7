/*
 * Per-setting contract covering query bytes, parsing a reply into a string, and update bytes built
 * from a Value, each given a ModelInfo.
 */
using System.Collections.Generic;

namespace DeviceSettingsTool.Command
{
    public interface ISettingCommand
    {
        byte[] FetchingCommand(ModelInfo modelInfo);
        SizeType SizeType { get; }
        int FetchingSize { get; }
        byte[] UpdatingCommand(Value value, ModelInfo modelInfo);
        string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo);
    }
}
