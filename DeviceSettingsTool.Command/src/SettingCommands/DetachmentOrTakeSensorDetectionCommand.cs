/*
 * Reuses the peeler sensitivity command unchanged: the same bytes, codes and parsing.
 */
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command.SettingCommands
{
    public class DetachmentOrTakeSensorDetectionCommand : DetectionSensitivityPeelerCommand
    {
    }
}
