/*
 * Holds string constants for names shared across the tool; ModelInitializationComponent, for
 * example, compares setting keys against ID.SetClock. Most values repeat their own identifier, so
 * ID.FactoryReset is "FactoryReset". The exceptions are the folder path, culture names, unit
 * words, time and date formats, and bare numbers, whose text cannot be an identifier. Choice
 * values under an option take the option name plus an underscore and suffix, e.g.
 * CommandMode_SBPLemulation under CommandMode.
 */
namespace DeviceSettingsTool.App.Models.Configurations
{
    /// <summary>
    /// Each value is a const, so it is compiled into every use site, and a change takes effect only
    /// where that code is rebuilt.
    /// </summary>
    internal static class ID
    {
        public const string ManagementTab = "ManagementTab";
        /// <summary>
        /// This is a folder relative to ApplicationData. InitialSettingsComponent.AppDataDirectory
        /// spells out the same literal instead of using this constant, so the two must change
        /// together.
        /// </summary>
        public const string AppDataDirectory = @"ExampleVendor\DeviceSettingsTool";
        /// <summary>
        /// FactoryReset is a prefix of FactoryResetNoNetwork, so a StartsWith test on it would
        /// match both; compare whole values instead.
        /// </summary>
        public const string FactoryReset = "FactoryReset";
        public const string FactoryResetNoNetwork = "FactoryResetNoNetwork";
        public const string CheckPrintHeadStatus = "CheckPrintHeadStatus";
        public const string ResetOnlyDeviceSettings = "ResetOnlyDeviceSettings";
        public const string AirplaneMode = "AirplaneMode";
        public const string AdminPassword = "AdminPassword";
        /// <summary>
        /// This follows the option-plus-suffix pattern: AdminPassword followed by "_Password".
        /// </summary>
        public const string AdminPassword_Password = "AdminPassword_Password";
        /// <summary>
        /// ModelInitializationComponent.WriteConfig skips any setting keyed SetClock, so a value
        /// under this key is never saved to a model initialization file.
        /// </summary>
        public const string SetClock = "SetClock";
        public const string ContainSetClock = "ContainSetClock";
        public const string ContainPassword = "ContainPassword";
        /// <summary>
        /// ON/OFF and On/Off differ only in case. String == and dictionaries with the default
        /// comparer are case-sensitive, so "ON" == "On" is false and the two pairs cannot stand in
        /// for each other.
        /// </summary>
        public const string ON = "ON";
        public const string OFF = "OFF";
        public const string On = "On";
        public const string Off = "Off";
        /// <summary>
        /// Choice values repeat their option's name with a suffix, as with
        /// CommandMode_CPCLemulation. The same holds for the Unit, TimeFormat, Language and
        /// DateFormat groups below.
        /// </summary>
        public const string CommandMode = "CommandMode";
        public const string CommandMode_CPCLemulation = "CommandMode_CPCLemulation";
        public const string CommandMode_CPCLLinePrintemulation = "CommandMode_CPCLLinePrintemulation";
        public const string CommandMode_SBPLemulation = "CommandMode_SBPLemulation";
        public const string Unit = "Unit";
        public const string Unit_inch = "Unit_inch";
        public const string Unit_mm = "Unit_mm";
        /// <summary>
        /// These four hold hyphenated language-region culture names rather than their identifiers,
        /// e.g. enUS is "en-US".
        /// </summary>
        public const string enUS = "en-US";
        public const string jaJP = "ja-JP";
        public const string zhCN = "zh-CN";
        public const string zhTW = "zh-TW";
        public const string TimeFormat = "TimeFormat";
        /// <summary>
        /// Identifiers cannot contain ':' or '(', so these values differ from their names;
        /// TimeFormat_159AM is "TimeFormat_1:59AM". Refer to them through the constant instead of
        /// retyping the value.
        /// </summary>
        public const string TimeFormat_159AM = "TimeFormat_1:59AM";
        public const string TimeFormat_015924 = "TimeFormat_01:59(24)";
        public const string Language = "Language";
        public const string Language_English = "Language_English";
        public const string Language_Japanese = "Language_Japanese";
        public const string Language_Chinese = "Language_Chinese";
        public const string Language_TraditionalChinese = "Language_TraditionalChinese";
        public const string Language_SimplifiedChinese = "Language_SimplifiedChinese";
        public const string DateFormat = "DateFormat";
        /// <summary>
        /// The values contain '/' characters that the identifiers drop, e.g. DateFormat_1312099 is
        /// "DateFormat_1/31/2099". The digits in the identifier alone are ambiguous, so read the
        /// value.
        /// </summary>
        public const string DateFormat_20990131 = "DateFormat_2099/01/31";
        public const string DateFormat_1312099 = "DateFormat_1/31/2099";
        public const string DateFormat_31012099 = "DateFormat_31/01/2099";
        public const string PrintingReferencePointAdjustmentWidth = "PrintingReferencePointAdjustmentWidth";
        public const string PrintingReferencePointAdjustmentLength = "PrintingReferencePointAdjustmentLength";
        public const string ApplyCommand = "ApplyCommand";
        public const string FetchCommand = "FetchCommand";
        public const string ResetFactoryDefault = "ResetFactoryDefault";
        public const string ConfirmCheckPrintHeadStatus = "ConfirmCheckPrintHeadStatus";
        public const string SuccessCheckPrintHeadStatus = "SuccessCheckPrintHeadStatus";
        public const string FailCheckPrintHeadStatus = "FailCheckPrintHeadStatus";
        public const string ConfirmDeleteTemplateAndDatabase = "ConfirmDeleteTemplateAndDatabase";
        public const string SuccessDeleteTemplateAndDatabase = "SuccessDeleteTemplateAndDatabase";
        public const string FailDeleteTemplateAndDatabase = "FailDeleteTemplateAndDatabase";
        public const string ConfirmDeletePrintLog = "ConfirmDeletePrintLog";
        public const string SuccessDeletePrintLog = "SuccessDeletePrintLog";
        public const string SendFunctionCommandError = "SendFunctionCommandError";
        public const string TearAdjustWidth = "TearAdjustWidth";
        /// <summary>
        /// These are bare unit words, separate from Unit_mm and Unit_inch, which carry the Unit_
        /// prefix.
        /// </summary>
        public const string mm = "mm";
        public const string inch = "inch";
        public const string NoTabsAreEnabled = "NoTabsAreEnabled";
        public const string InvalidPasswordError = "InvalidPasswordError";
        public const string InvalidPortError = "InvalidPortError";
        public const string UpdateSettingsError = "UpdateSettingsError";
        public const string FetchSettingsError = "FetchSettingsError";
        public const string SavePrinterLogIsDisableError = "SavePrinterLogIsDisableError";
        public const string ReadingDataError = "ReadingDataError";
        public const string UnExpextedError = "UnExpextedError";
        public const string FailFetchSettingsAndFailReadIniFile = "FailFetchSettingsAndFailReadIniFile";
        public const string FailFetchSettingsAndReadIniFile = "FailFetchSettingsAndReadIniFile";
        public const string FailFetchSettingsAndNoIniFile = "FailFetchSettingsAndNoIniFile";
        public const string Separator = "Separator";
        public const string WriteCommandFileError = "WriteCommandFileError";
        /// <summary>
        /// This is a suffix. FeedKeyFunction + _FilePath gives "FeedKeyFunction_FilePath", equal to
        /// ID.FeedKeyFunction_FilePath, and the same holds for FunctionKeyFunction and
        /// MenuKeyFunction, so a composed key and the named constant are interchangeable.
        /// </summary>
        public const string _FilePath = "_FilePath";
        public const string ProgramSettings = "ProgramSettings";
        /// <summary>
        /// The feed, function and menu key functions each get the same set: a _FilePath, _Empty,
        /// _CannotRead and _SizeOver suffix, plus FileIsnotSelectedMessage_, FileOpenFailedMessage_
        /// and FileSizeOverMessage_ entries that put the function name at the end instead.
        /// </summary>
        public const string FeedKeyFunction = "FeedKeyFunction";
        public const string FeedKeyFunction_FilePath = "FeedKeyFunction_FilePath";
        public const string FunctionKeyFunction = "FunctionKeyFunction";
        public const string FunctionKeyFunction_FilePath = "FunctionKeyFunction_FilePath";
        public const string FunctionKeyFunction_Empty = "FunctionKeyFunction_Empty";
        public const string FunctionKeyFunction_CannotRead = "FunctionKeyFunction_CannotRead";
        public const string FunctionKeyFunction_SizeOver = "FunctionKeyFunction_SizeOver";
        public const string FeedKeyFunction_Empty = "FeedKeyFunction_Empty";
        public const string FeedKeyFunction_CannotRead = "FeedKeyFunction_CannotRead";
        public const string FeedKeyFunction_SizeOver = "FeedKeyFunction_SizeOver";
        public const string FileIsnotSelectedMessage_FeedKeyFunction = "FileIsnotSelectedMessage_FeedKeyFunction";
        public const string FileIsnotSelectedMessage_FunctionKeyFunction = "FileIsnotSelectedMessage_FunctionKeyFunction";
        public const string FileOpenFailedMessage_FeedKeyFunction = "FileOpenFailedMessage_FeedKeyFunction";
        public const string FileOpenFailedMessage_FunctionKeyFunction = "FileOpenFailedMessage_FunctionKeyFunction";
        public const string FileSizeOverMessage_FeedKeyFunction = "FileSizeOverMessage_FeedKeyFunction";
        public const string FileSizeOverMessage_FunctionKeyFunction = "FileSizeOverMessage_FunctionKeyFunction";
        public const string MenuKeyFunction = "MenuKeyFunction";
        public const string MenuKeyFunction_FilePath = "MenuKeyFunction_FilePath";
        public const string MenuKeyFunction_Empty = "MenuKeyFunction_Empty";
        public const string MenuKeyFunction_CannotRead = "MenuKeyFunction_CannotRead";
        public const string MenuKeyFunction_SizeOver = "MenuKeyFunction_SizeOver";
        public const string FileIsnotSelectedMessage_MenuKeyFunction = "FileIsnotSelectedMessage_MenuKeyFunction";
        public const string FileOpenFailedMessage_MenuKeyFunction = "FileOpenFailedMessage_MenuKeyFunction";
        public const string FileSizeOverMessage_MenuKeyFunction = "FileSizeOverMessage_MenuKeyFunction";
        public const string Save_TextFiles = "Save_TextFiles";
        public const string Save_AllFiles = "Save_AllFiles";
        public const string SaveCommandFile = "SaveCommandFile";
        public const string SaveCommandFile_CommandFiles = "SaveCommandFile_CommandFiles";
        public const string SaveCommandFile_AllFiles = "SaveCommandFile_AllFiles";
        /// <summary>
        /// Some confirmations come as a plain variant and a ForBluetooth variant, as with
        /// ConfirmFactoryReset and ConfirmResetDeviceSettings.
        /// </summary>
        public const string ConfirmFactoryResetForBluetooth = "ConfirmFactoryResetForBluetooth";
        public const string ConfirmFactoryReset = "ConfirmFactoryReset";
        public const string ConfirmFactoryResetNoNetwork = "ConfirmFactoryResetNoNetwork";
        public const string SendFunctionCommandSuccess = "SendFunctionCommandSuccess";
        public const string SuccessResetDeviceSettings = "SuccessResetDeviceSettings";
        public const string ConfirmResetDeviceSettingsForBluetooth = "ConfirmResetDeviceSettingsForBluetooth";
        public const string ConfirmResetDeviceSettings = "ConfirmResetDeviceSettings";
        public const string SavePrintLog_CSVFiles = "SavePrintLog_CSVFiles";
        public const string SavePrintLog_AllFiles = "SavePrintLog_AllFiles";
        public const string SaveFileIsCompleted = "SaveFileIsCompleted";
        public const string Export_ConfigFiles = "Export_ConfigFiles";
        public const string Export_AllFiles = "Export_AllFiles";
        public const string Import_ConfigFiles = "Import_ConfigFiles";
        public const string Import_AllFiles = "Import_AllFiles";
        public const string InvalidImportFile = "InvalidImportFile";
        public const string WrongImportFile = "WrongImportFile";
        public const string BasicTab = "BasicTab";
        public const string ApplySucceeded = "ApplySucceeded";
        public const string CurrentSettingsSucceeded = "CurrentSettingsSucceeded";
        public const string LengthAdjustment = "LengthAdjustment";
        public const string FullCutAdjustment = "FullCutAdjustment";
        public const string HalfCutAdjustment = "HalfCutAdjustment";
        public const string ContainAdjustment = "ContainAdjustment";
        public const string ConfirmTestPrintForAdjustment = "ConfirmTestPrintForAdjustment";
        public const string Linerless = "Linerless";
        public const string ClockFunction_TimeZone = "ClockFunction_TimeZone";
        /// <summary>
        /// The numeric suffix is part of the value, as in "ClockFunction_TimeZone_14".
        /// </summary>
        public const string ClockFunction_TimeZone_14 = "ClockFunction_TimeZone_14";
        public const string ClockFunction_TimeZone_24 = "ClockFunction_TimeZone_24";
        public const string ClockFunction_TimeZone_42 = "ClockFunction_TimeZone_42";
        public const string CheckPrinterInfo = "CheckPrinterInfo";
        public const string DumpMode = "DumpMode";
        public const string ConfirmDumpMode = "ConfirmDumpMode";
        public const string FetchingDataInProgress = "FetchingDataInProgress";
        /// <summary>
        /// SaveCommandFile_BlfFiles sits apart from the other SaveCommandFile_ entries above but
        /// uses the same prefix.
        /// </summary>
        public const string SaveCommandFile_BlfFiles = "SaveCommandFile_BlfFiles";
        public const string GeneralSaveFileError = "GeneralSaveFileError";
        public const string PrintSpeed = "PrintSpeed";
        public const string PowerSettings = "PowerSettings";
        public const string AutoPowerOff = "AutoPowerOff";
        /// <summary>
        /// These two hold bare numeric text rather than identifiers: the default is "20" and the
        /// option is "10". They compare as strings, so "20" and "020" are not equal unless parsed
        /// first.
        /// </summary>
        public const string AutoPowerOff_Lot6_Default = "20";
        public const string AutoPowerOff_Lot6_Option_10 = "10";
    }
}
