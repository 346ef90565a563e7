/*
 * Contract for a setting's model-dependent byte commands to fetch and update it, and for parsing
 * the fetched response into text.
 */
using System.Collections.Generic;

namespace DeviceSettingsTool.Command {
    public interface ISettingCommand {
        
        byte[] FetchingCommand(ModelInfo modelInfo);

        SizeType SizeType { get; }

        int FetchingSize { get; }

        byte[] UpdatingCommand(Value value, ModelInfo modelInfo);

        string ParseResponse(IEnumerable<byte> data, ModelInfo modelInfo);
    }
}
