/*
 * Inherits every member of DetectionSensitivityPeelerCommand and adds nothing of its own.
 */
namespace DeviceSettingsTool.Command.SettingCommands
{
    public class DetachmentOrTakeSensorDetectionCommand : DetectionSensitivityPeelerCommand
    {
       
    }
}
