/*
 * Reads and changes a printer's settings, runs its maintenance and test-print functions, and reads
 * its print log and info text, all over three shared binary streams. Most public operations follow
 * one order: drain stale input with Vacuum, confirm the device with StatusRequestCheck, switch to
 * PT mode (ESC i a 1), send commands built by CommandGenerator, read a fixed-size or
 * length-prefixed reply, then return to GA mode (ESC i a 0xff). Each public operation runs
 * synchronously inside Task.Run. Failures inside an operation's try block usually trigger a
 * best-effort return to GA mode before being rethrown as an operation-specific exception that
 * drops the original error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Text;
using DeviceSettingsTool.Command.Exceptions;
using Exception = System.Exception;

namespace DeviceSettingsTool.Command
{
    /// <summary>
    /// The class holds no lock and every operation reads and writes the same Reader, Writer and
    /// VacuumRead, so callers must finish one operation before starting another on the same
    /// instance, or the command and reply bytes will interleave.
    /// </summary>
    public class DeviceCommunicator
    {
        #region  Constant
        /// <summary>
        /// The pause, in milliseconds, after the restart command, after deleting templates and
        /// database, and after deleting the print log, before the next command is sent.
        /// </summary>
        private const Int32 waitTime = 16000;
        /// <summary>
        /// The status reply is read as exactly this many bytes, and Vacuum drains VacuumRead in
        /// chunks of the same size.
        /// </summary>
        private const Int32 statusRequestSize = 32;
        /// <summary>
        /// Byte offsets in the status reply that StatusRequestCheck compares with
        /// ModelInfo.SeriesCode and ModelInfo.ModelCode.
        /// </summary>
        private const Int32 indexOfSeriesCode = 3;
        private const Int32 indexOfModelCode = 4;

        /// <summary>
        /// Size of the reusable buffer in CheckPrinterInfoAsync, so a reply longer than this is
        /// read over several passes.
        /// </summary>
        private const Int32 READUNCERTAINDATAONECE = 1024;
        private const Int32 SLEEPONESECOND = 1000;
        /// <summary>
        /// WaitUntilGetDeviceStatus sleeps this long before the first status probe, then tries at
        /// most RESETCHECKLOOPS probes in total.
        /// </summary>
        private const Int32 RESETWAITSECOND = 10 * 1000;
        private const Int32 RESETCHECKLOOPS = 20;

        /// <summary>
        /// CheckIsLot6ModelAsync accepts only a parsed version strictly greater than this value, so
        /// a version of exactly 103 fails.
        /// </summary>
        private const Int32 QL600LOT6VERSION = 103;
        /// <summary>
        /// Matched exactly against the trimmed name field and the three-byte language field of a
        /// firmware chunk in CheckIsLot6ModelAsync.
        /// </summary>
        private const String MAINPROGRAMNAME = "FP-MAIN";
        private const String LANGCODE = "ALL";
        #endregion

        #region Properties and initialize
        /// <summary>
        /// The print log is decoded with code page 932, which .NET has only once the code-pages
        /// provider is registered.
        /// </summary>
        static DeviceCommunicator()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// VacuumRead is only drained by Vacuum and its data is discarded, while Reader carries
        /// every reply that is parsed.
        /// </summary>
        public DeviceCommunicator(BinaryReader vacuumRead, BinaryReader reader, BinaryWriter writer)
        {
            VacuumRead = vacuumRead;
            Reader = reader;
            Writer = writer;
        }

        public BinaryReader VacuumRead { get; }
        public BinaryReader Reader { get; }
        public BinaryWriter Writer { get; }
        public String Path { get; }
        #endregion

        #region API
        /// <summary>
        /// Writes each setting, restarts the device when CheckNeedRestart says so, then reads each
        /// readable setting back and compares it with the requested value. The configurations
        /// sequence is enumerated three times (restart check, update loop, verification), so it
        /// must yield the same items each time. Any failure, including a mismatch on read-back,
        /// ends in UpdateSettingsException. The task returns true only after every check passes.
        /// </summary>
        public Task<bool> UpdateSettingsAsync(IEnumerable<KeyValuePair<String,Value>> configurations, ModelInfo modelInfo)
        {
            return Task.Run(() => 
            {
                CommandGenerator generator = new CommandGenerator();
                try
                {
                    Vacuum();
                    StatusRequestCheck(modelInfo);

                    Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0x01});    //Printer To PT Mode  ESC i a 1
                    //Need Restart after setting is changed.
                    Boolean bIsNeedRestart = CheckNeedRestart(configurations, modelInfo, generator);
                    foreach (var configuration in configurations)
                    {
                        Byte[] data = generator.SettingCommand(configuration.Key).UpdatingCommand(configuration.Value, modelInfo);
                        // A setting whose updating command comes back empty sends nothing, but it
                        // is still read back and checked in the verification loop.
                        if (0 < data.Length)
                            Writer.Write(data);
                    }
                    if (bIsNeedRestart)
                    {
                        Writer.Write(new byte[]{0x1b, 0x69, 0x55, 0x78});    //ESC i U x
                        // The device is unreachable while it restarts, and it comes back outside
                        // PT mode, so after the 16-second wait PT mode is set again before the
                        // read-back.
                        Thread.Sleep(waitTime);
                        Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0x01});    //Printer To PT Mode  ESC i a 1
                    }
                    foreach (var configuration in configurations)
                    {
                        // These four keys are only written and never read back, so they are left
                        // out of verification.
                        if ("SetClock" != configuration.Key &&
                            "FeedKeyFunction_FilePath" != configuration.Key &&
                            "FunctionKeyFunction_FilePath" != configuration.Key &&
                            "MenuKeyFunction_FilePath" != configuration.Key)
                        {
                            ISettingCommand settingCmd = generator.SettingCommand(configuration.Key);
                            Byte[] data = settingCmd.FetchingCommand(modelInfo);

                            Writer.Write(data);
                            // BinaryReader.ReadBytes returns fewer bytes than asked for only when
                            // the stream ends, which is why a short array is treated as a failed
                            // read.
                            Byte[] fetchedData = Reader.ReadBytes(settingCmd.FetchingSize);
                            if (fetchedData.Length != settingCmd.FetchingSize)
                                throw new PrinterIOException("Too short fetcheddata.");
                            // DisplayQRcode is answered in two stages: the first fixed-size reply
                            // gives the payload length in its first two bytes, and a second read
                            // of that length replaces fetchedData before parsing.
                            if ("DisplayQRcode" == configuration.Key)
                            {
                                Int32 ReadingSize = SettingCommandCalculation.ConvertLoHiIntoInt(fetchedData[0], fetchedData[1]);
                                fetchedData = Reader.ReadBytes(ReadingSize);
                                if (fetchedData.Length != ReadingSize)
                                    throw new PrinterIOException("Too short fetcheddata.");
                            }
                            String fetchedValue = settingCmd.ParseResponse(fetchedData, modelInfo);
                            // The check is a plain string comparison of Value.ToString() with the
                            // parsed reply, so a value that reads back in another textual form
                            // counts as a mismatch.
                            if (configuration.Value.ToString() != fetchedValue )
                                throw new PrinterIOException("Updating value and fetched value are mismatched.");
                        }
                    }
                    Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0xff});    //Return GA Mode  ESC i a 0xff
                }
                catch (Exception)
                {
                    // This tries to leave GA mode active, then replaces whatever failed, including
                    // a verification mismatch, with one UpdateSettingsException.
                    ResetModeWhenException();
                    throw new UpdateSettingsException("UpdateSettingsAsync is failed");
                }
                return true;
            });
        }
        /// <summary>
        /// Sends a fetch for every AirplaneMode entry and returns true when the device's value
        /// differs from the requested one. If the key appears more than once, only the last entry
        /// decides. If it is absent, the result is false.
        /// </summary>
        private Boolean CheckNeedRestart(IEnumerable<KeyValuePair<String, Value>> configurations, ModelInfo modelInfo, CommandGenerator generator)
        {
            Boolean result = false;
            foreach (var configuration in configurations)
            {
                ISettingCommand settingCmd = generator.SettingCommand(configuration.Key);
                //Need Restart after setting is changed.
                if ("AirplaneMode" == configuration.Key)
                {
                    Byte[] data = settingCmd.FetchingCommand(modelInfo);

                    Writer.Write(data);
                    Byte[] fetchedData = Reader.ReadBytes(settingCmd.FetchingSize);
                    if (fetchedData.Length != settingCmd.FetchingSize)
                        throw new PrinterIOException("Too short fetcheddata.");

                    // The parsed reply is cast to Value and compared with ==, so equal values give
                    // false and different values give true.
                    result = ((Value)settingCmd.ParseResponse(fetchedData, modelInfo) == configuration.Value) ? false : true;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads each named setting in the order given and returns name/value pairs in that same
        /// order. It shares the two-stage DisplayQRcode read and the skipped keys with
        /// UpdateSettingsAsync, and any failure ends in FetchSettingsException with no partial list
        /// returned.
        /// </summary>
        public Task<List<KeyValuePair<String,Value>>> FetchSettingsAsync(IEnumerable<String> names, ModelInfo modelInfo)
        {
            return Task.Run(() => 
            {
                CommandGenerator generator = new CommandGenerator();
                List<KeyValuePair<String,Value>> configurations = new List<KeyValuePair<String,Value>>();
                try
                {
                    Vacuum();
                    StatusRequestCheck(modelInfo);

                    Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0x01});    //Printer To PT Mode  ESC i a 1
                    foreach (var name in names)
                    {
                        // Write-only keys are dropped silently, so the result can hold fewer pairs
                        // than names were passed.
                        if ("SetClock" != name &&
                            "FeedKeyFunction_FilePath" != name &&
                            "FunctionKeyFunction_FilePath" != name &&
                            "MenuKeyFunction_FilePath" != name)
                        {
                            ISettingCommand settingCmd = generator.SettingCommand(name);
                            Byte[] data = settingCmd.FetchingCommand(modelInfo);

                            Writer.Write(data);
                            Byte[] fetchedData = Reader.ReadBytes(settingCmd.FetchingSize);
                            if (fetchedData.Length != settingCmd.FetchingSize)
                                throw new PrinterIOException("Too short fetcheddata.");
                            if ("DisplayQRcode" == name)
                            {
                                Int32 ReadingSize = SettingCommandCalculation.ConvertLoHiIntoInt(fetchedData[0], fetchedData[1]);
                                fetchedData = Reader.ReadBytes(ReadingSize);
                                if (fetchedData.Length != ReadingSize)
                                    throw new PrinterIOException("Too short fetcheddata.");
                            }
                            String fetchedValue = settingCmd.ParseResponse(fetchedData, modelInfo);
                            KeyValuePair<String,Value> configuration = new KeyValuePair<string, Value>(name, (Value)fetchedValue);
                            configurations.Add(configuration);
                        }
                    }
                    Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0xff});    //Return GA Mode  ESC i a 0xff
                }
                catch (Exception)
                {
                    ResetModeWhenException();
                    throw new FetchSettingsException("FetchSettingsAsync is failed");
                }
                return configurations;
            });
        }
        /// <summary>
        /// Starts the print-head check, waits two seconds, and returns true only when the
        /// three-byte reply is exactly 02 00 00.
        /// </summary>
        public Task<Boolean> CheckPrintHeadStatusAsync(ModelInfo modelInfo)
        {
            return Task.Run(()=>
            {
                // The status check and the PT-mode write sit outside the try block, so their
                // failures reach the caller as they are, not as CheckPrintHeadStatusException.
                StatusRequestCheck(modelInfo);

                Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0x01});    //Printer To PT Mode  ESC i a 1

                CommandGenerator generator = new CommandGenerator();
                try
                {
                    Vacuum();
                    Byte[] cmd = generator.FunctionCommand("CheckPrintHeadStatus").InvokeCommand();
                    Writer.Write(cmd);
                }
                catch (Exception)
                {
                    Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0xff});    //Return GA Mode    ESC i a 0xff
                    throw new CheckPrintHeadStatusException("CheckPrintHeadStatus is failed");
                }
                // The reply is read only after this fixed two-second delay, and no retry follows.
                Thread.Sleep(2000);
                Int32 ReadSize = 3;
                Byte[] fetchedData = Reader.ReadBytes(ReadSize);
                if (fetchedData.Length != ReadSize)
                {
                    Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0xff});    //Return GA Mode    ESC i a 0xff
                    throw new PrinterIOException("Too short fetcheddata.");
                }
                
                Byte[] result = new byte[] { 0x02, 0x00, 0x00 };

                Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0xff});    //Return GA Mode    ESC i a 0xff
                
                // Any reply that differs in even one byte from 02 00 00 gives false, not an
                // exception.
                return fetchedData.SequenceEqual(result);
            });
        }
        /// <summary>
        /// Sends the factory-reset function command, then blocks in WaitUntilGetDeviceStatus until
        /// the device answers a status request again or the retries run out.
        /// </summary>
        public Task<Boolean> ResetFactoryDefaultAsync(ModelInfo modelInfo)
        {
            return Task.Run(()=>
            {
                StatusRequestCheck(modelInfo);
                CommandGenerator generator = new CommandGenerator();
                Byte[] cmd;

                try
                {
                    Vacuum();
                    Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0x01});    //Printer To PT Mode  ESC i a 1
                    cmd = generator.FunctionCommand("FactoryReset").InvokeCommand();
                    Writer.Write(cmd);
                }
                catch (Exception)
                {
                    ResetModeWhenException();
                    throw new FactoryResetException("ResetFactoryDefaultAsync is failed");
                }
                // This waits at least RESETWAITSECOND, and up to twenty more probes, and then
                // returns true whether or not a probe succeeded.
                WaitUntilGetDeviceStatus(ref modelInfo);
                return true;
            });
        }
        /// <summary>
        /// Same sequence as ResetFactoryDefaultAsync with the ResetDeviceSettings function command,
        /// including the wait for the device to answer again.
        /// </summary>
        public Task<bool> ResetDeviceSettingsAsync(ModelInfo modelInfo)
        {
            return Task.Run(()=>
            {
                StatusRequestCheck(modelInfo);
                CommandGenerator generator = new CommandGenerator();
                Byte[] cmd;

                try
                {
                    Vacuum();
                    Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0x01});    //Printer To PT Mode  ESC i a 1
                    cmd = generator.FunctionCommand("ResetDeviceSettings").InvokeCommand();
                    Writer.Write(cmd);
                }
                catch (Exception)
                {
                    ResetModeWhenException();
                    throw new ResetDeviceSettingsException("ResetDeviceSettings is failed");
                }
                WaitUntilGetDeviceStatus(ref modelInfo);
                return true;
            });
        }

        /// <summary>
        /// Sends the DeleteTemplateAndDatabase function command, waits waitTime (16 seconds) for
        /// the device to finish, then returns to GA mode and reports true without reading any
        /// reply.
        /// </summary>
        public Task<bool>  DeleteTemplateAndDatabaseAsync(ModelInfo modelInfo)
        {
            return Task.Run(()=> 
            {                            
                StatusRequestCheck(modelInfo);

                CommandGenerator generator = new CommandGenerator();
                Byte[] cmd;

                try
                {
                    Vacuum();
                    Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0x01});    //Printer To PT Mode  ESC i a 1
                    cmd = generator.FunctionCommand("DeleteTemplateAndDatabase").InvokeCommand();
                    Writer.Write(cmd);
                }
                catch (Exception)
                {
                    ResetModeWhenException();
                    throw new DeleteTemplateAndDatabaseException("DeleteTemplateAndDatabaseAsync is failed");
                }

                Thread.Sleep(waitTime);
                Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0xff});    //Return GA Mode    ESC i a 0xff
                return true;
            });
        }

        /// <summary>
        /// Saves the device's print log to filePath after checking that the file can be opened
        /// exclusively and that logging is enabled on the device. The log length is read first,
        /// then the body is read in blocks, decoded from code page 932, and written to the file. A
        /// disabled log gives SavePrinterLogIsDisableException, any error during the transfer gives
        /// ReadingDataException, and anything else in the try gives FetchPrinterLogException.
        /// </summary>
        public Task<Boolean> FetchPrintLogAsync(String filePath, ModelInfo modelInfo)
        {
            return Task.Run(()=>
            {
    
                // This runs before any device I/O, and because IsFIleLocked opens with
                // OpenOrCreate it also creates an empty file at filePath when none exists.
                if (IsFIleLocked(filePath))
                {
                    throw new Exception("The file is locked");
                }

                StatusRequestCheck(modelInfo);
                CommandGenerator generator = new CommandGenerator();
                try
                {
                    Vacuum();
                    Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0x01});    //Printer To PT Mode  ESC i a 1

                    //Read Setting Commands, SavePrinterPrintLog and check it is Enable/Disable.
                    ISettingCommand settingCmd = generator.SettingCommand("SavePrinterPrintLog");
                    // The SavePrinterPrintLog command is built and parsed with a null ModelInfo,
                    // so it must not need model data.
                    Byte[] data = settingCmd.FetchingCommand(null);

                    Writer.Write(data);
                    Byte[] fetchedData = Reader.ReadBytes(settingCmd.FetchingSize);
                    if (fetchedData.Length != settingCmd.FetchingSize)
                        throw new PrinterIOException("Too short fetcheddata.");
                    // Any parsed value other than the exact string "Enable" stops the call before
                    // the log is requested.
                    if ("Enable" != settingCmd.ParseResponse(fetchedData, null))
                        throw new SavePrinterLogIsDisableException("Invalid Setting");

                    //Save the log file
                    IDataCommand cmd = generator.DataCommand("PrintingHistory");
                    Byte[] command = cmd.ReadingCommand();
                    Writer.Write(command);
                    try
                    {
                        // BitConverter reads the first four bytes in the machine's byte order, so
                        // ReadLengthSize must be at least four, and any bytes past the fourth are
                        // ignored.
                        UInt32 logFileSize = BitConverter.ToUInt32(Reader.ReadBytes(cmd.ReadLengthSize), 0);
                        // The whole log transfer has five seconds. After that the loop stops, and
                        // a log that is not whole by then fails the call.
                        Int32 endTime = Environment.TickCount + 5000;
                        // Example: for a 600-byte log the reads are 256, 256 and 88 bytes, and the
                        // loop breaks once totalRead reaches 600.
                        Int32 readSize = 256;
                        Int32 totalRead = 0;
                        Decoder decoder = Encoding.GetEncoding(932).GetDecoder();

                        // The StreamWriter(String) constructor overwrites the file and writes
                        // UTF-8, so the saved log is code page 932 text re-encoded as UTF-8.
                        using (StreamWriter writer = new StreamWriter(filePath))
                        {
                            while (Environment.TickCount < endTime)
                            {
                                // The uint minus int subtraction is done as long, so Math.Min
                                // yields a long that is cast back to Int32. A read that ends early
                                // adds only the bytes it returned, and the loop keeps trying until
                                // the deadline.
                                Byte[] readData = Reader.ReadBytes((Int32)Math.Min(logFileSize - totalRead, readSize));
                                // One code page 932 decoder reads every block, so a character
                                // split by a block boundary is kept for the next block.
                                Char[] logdata = new Char[decoder.GetCharCount(readData, 0, readData.Length)];
                                decoder.GetChars(readData, 0, readData.Length, logdata, 0);
                                writer.Write(logdata);
                                totalRead += readData.Length;

                                if (totalRead >= logFileSize)
                                    break;
                            }
                            if (totalRead < logFileSize)
                                throw new PrinterIOException("Too short fetcheddata.");
                        }
                    }
                    catch (Exception)
                    {
                        // Every error from the length read, decoding, file writing or a short log
                        // becomes ReadingDataException here, which the matching outer catch
                        // rethrows after restoring GA mode.
                        throw new ReadingDataException("Fetch printer log is failed");
                    }
                }
                catch (SavePrinterLogIsDisableException)
                {
                    ResetModeWhenException();
                    throw new SavePrinterLogIsDisableException("Fetch printer log is failed");
                }
                catch (ReadingDataException)
                {
                    ResetModeWhenException();
                    throw new ReadingDataException("Fetch printer log is failed");
                }
                catch (Exception)
                {
                    ResetModeWhenException();
                    throw new FetchPrinterLogException("Fetch printer log is failed");
                }
                Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0xff});    //Return GA Mode    ESC i a 0xff
                return true;
            });
        }
        /// <summary>
        /// Sends the PrintUnitSettings function command and returns to GA mode right away, with no
        /// wait and no reply read.
        /// </summary>
        public Task<bool> PrintUnitSettingsAsync(ModelInfo modelInfo)
        {
            return Task.Run(()=>
            {
                StatusRequestCheck(modelInfo);
                CommandGenerator generator = new CommandGenerator();
                try
                {
                    Vacuum();
                    Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0x01});    //Printer To PT Mode  ESC i a 1
                    Byte[] cmd = generator.FunctionCommand("PrintUnitSettings").InvokeCommand();
                    Writer.Write(cmd);
                }
                catch (Exception)
                {
                    ResetModeWhenException();
                    throw new PrintUnitSettingsException("PrintUnitSettingsAsync is failed");
                }
                Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0xff});    //Return GA Mode    ESC i a 0xff
                return true;
            });
        }

        /// <summary>
        /// Prints the length-adjustment test pattern with the requested offset, from "-4" to "+4".
        /// The offset string is mapped to one character, which overwrites byte 9 of the function
        /// command before it is sent.
        /// </summary>
        public Task<bool> TestPrintForLengthAdjustmentAsync(ModelInfo modelInfo, KeyValuePair<String, Value> adjustKeyValuePair)
        {
            return Task.Run(()=>
            {
                StatusRequestCheck(modelInfo);
                CommandGenerator generator = new CommandGenerator();
                
                try
                {
                    Vacuum();
                    Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0x01});    //Printer To PT Mode  ESC i a 1
                    // Auto Recovery Mode is set after PT mode and before the test-print command,
                    // in the same order as the two cut-adjustment tests.
                    Writer.Write(new byte[]{0x1b, 0x69, 0x21, 0x01});    //Into Auto Recovery Mode
                    IFunctionCommand cmd = generator.FunctionCommand("TestPrintForLengthAdjustment");
                    // If the requested value is not in the table, this stays '\0', and byte 9 of
                    // the command is sent as zero.
                    Char adjust = '\0';//This value is a reserve one. For extending the clause.
                    Dictionary<Char, String> mapping = new Dictionary<Char, String>{
                        {'x'   , "-4"},
                        {'z',    "-3"},
                        {'|',    "-2"},
                        {'~',    "-1"},
                        {'\x80', "0"},
                        {'\x82', "+1"},
                        {'\x84', "+2"},
                        {'\x86', "+3"},
                        {'\x88', "+4"},
                        };
                    // Membership is tested on the string form, but the key is picked by comparing
                    // Value objects. Example: "+1" is found, First returns '\x82', and byte 9
                    // becomes 0x82.
                    if (mapping.ContainsValue(adjustKeyValuePair.Value.ToString()))
                        adjust = mapping.First(x=>(Value)x.Value == adjustKeyValuePair.Value).Key;
                    Byte[] cmdAdjust = cmd.InvokeCommand();
                    // InvokeCommand must return at least ten bytes, or this assignment throws and
                    // the call ends in the test-print exception.
                    cmdAdjust[9] = (Byte)adjust;
                    Writer.Write(cmdAdjust);
                }
                catch (Exception)
                {
                    ResetModeWhenException();
                    throw new TestPrintForLengthAdjustmentExpection("TestPrintForLengthAdjustmentAsync is failed");
                }
                Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0xff});    //Return GA Mode    ESC i a 0xff
                return true;
            });
        }
        /// <summary>
        /// Same sequence as the length adjustment, with a five-entry table from "-2" to "+2" for
        /// the full-cut test command.
        /// </summary>
        public Task<bool> TestPrintForFullCutAdjustmentAsync(ModelInfo modelInfo, KeyValuePair<String, Value> adjustKeyValuePair)
        {
            return Task.Run(()=>
            {
                StatusRequestCheck(modelInfo);
                CommandGenerator generator = new CommandGenerator();
                
                try
                {
                    Vacuum();
                    Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0x01});    //Printer To PT Mode  ESC i a 1
                    Writer.Write(new byte[]{0x1b, 0x69, 0x21, 0x01});  //Into Auto Recovery Mode
                    IFunctionCommand cmd = generator.FunctionCommand("TestPrintForFullCutAdjustment");
                    Char adjust = '\0';//This value is a reserve one. For extending the clause.
                    // For example, "+2" maps to '\x8e', so 0x8E is written at byte 9. Any other
                    // value leaves byte 9 at zero.
                    Dictionary<Char, String> mapping = new Dictionary<Char, String>{
                        {'r', "-2"},
                        {'y', "-1"},
                        {'\x80', "0"},
                        {'\x87', "+1"},
                        {'\x8e', "+2"},
                        };
                    if (mapping.ContainsValue(adjustKeyValuePair.Value.ToString()))
                        adjust = mapping.First(x=>(Value)x.Value == adjustKeyValuePair.Value).Key;
                    Byte[] cmdAdjust = cmd.InvokeCommand();
                    cmdAdjust[9] = (Byte)adjust;
                    Writer.Write(cmdAdjust);
                }
                catch (Exception)
                {
                    ResetModeWhenException();
                    throw new TestPrintForFullCutAdjustmentExpection("TestPrintForFullCutAdjustmentExpection is failed");
                }
                Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0xff});    //Return GA Mode    ESC i a 0xff
                return true;
            });
        }
        /// <summary>
        /// Same sequence and the same five-entry table as the full-cut adjustment, applied to the
        /// half-cut test command.
        /// </summary>
        public Task<bool> TestPrintForHalfCutAdjustmentAsync(ModelInfo modelInfo, KeyValuePair<String, Value> adjustKeyValuePair)
        {
            return Task.Run(()=>
            {
                StatusRequestCheck(modelInfo);
                CommandGenerator generator = new CommandGenerator();
                
                try
                {
                    Vacuum();
                    Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0x01});    //Printer To PT Mode  ESC i a 1
                    Writer.Write(new byte[]{0x1b, 0x69, 0x21, 0x01});    //Into Auto Recovery Mode
                    IFunctionCommand cmd = generator.FunctionCommand("TestPrintForHalfCutAdjustment");
                    Char adjust = '\0';//This value is a reserve one. For extending the clause.
                    Dictionary<Char, String> mapping = new Dictionary<Char, String>{
                        {'r', "-2"},
                        {'y', "-1"},
                        {'\x80', "0"},
                        {'\x87', "+1"},
                        {'\x8e', "+2"},
                        };
                    if (mapping.ContainsValue(adjustKeyValuePair.Value.ToString()))
                        adjust = mapping.First(x=>(Value)x.Value == adjustKeyValuePair.Value).Key;
                    Byte[] cmdAdjust = cmd.InvokeCommand();
                    cmdAdjust[9] = (Byte)adjust;
                    Writer.Write(cmdAdjust);
                }
                catch (Exception)
                {
                    ResetModeWhenException();
                    throw new TestPrintForHalfCutAdjustmentExpection("TestPrintForHalfCutAdjustmentExpection is failed");
                }
                Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0xff});    //Return GA Mode    ESC i a 0xff
                return true;
            });
        }

        /// <summary>
        /// Sends the DeletePrintLog function command, waits waitTime (16 seconds) for the device to
        /// finish, then returns to GA mode.
        /// </summary>
        public Task<bool> DeletePrintLogAsync(ModelInfo modelInfo)
        {
            return Task.Run(()=>
            {
                StatusRequestCheck(modelInfo);
                CommandGenerator generator = new CommandGenerator();
                
                try
                {
                    Vacuum();
                    Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0x01});    //Printer To PT Mode  ESC i a 1
                    Byte[] cmd = generator.FunctionCommand("DeletePrintLog").InvokeCommand();
                    Writer.Write(cmd);
                }
                catch (Exception)
                {   
                    ResetModeWhenException();
                    throw new DeletePrintLogException("DeletePrintLogAsync is failed");
                }
                Thread.Sleep(waitTime);
                Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0xff});    //Return GA Mode    ESC i a 0xff
                return true;
            });
        }
        #endregion
        #region Implementations
        /// <summary>
        /// Reads and throws away whatever arrives on VacuumRead for about five seconds, so leftover
        /// bytes are not taken as the reply to the next command. Any read error, including end of
        /// stream, ends the drain early with no error. The deadline is checked only between reads,
        /// so a read that blocks can stretch the drain past five seconds.
        /// </summary>
        private void Vacuum()
        {
            try
            {
                Int32 SeqTermTime = 5000;
                Int32 endTime = Environment.TickCount + SeqTermTime;
                while(Environment.TickCount < endTime)
                {
                    VacuumRead.ReadBytes(statusRequestSize);
                }
            }
            catch(Exception){}
        }
        /// <summary>
        /// Resets the device with ESC @, asks for its status, and checks bytes 3 and 4 of the
        /// 32-byte reply against the expected series and model codes. A reply shorter than five
        /// bytes throws IndexOutOfRangeException from the indexing, not PrinterIOException.
        /// </summary>
        private void StatusRequestCheck(ModelInfo modelInfo)
        {
            Writer.Write(new byte[]{0x1b, 0x40, 0x1b, 0x69, 0x53});    //Initialize and Status Request    ESC @ ESC i S
            Byte[] status = Reader.ReadBytes(statusRequestSize);
            if (status[indexOfSeriesCode] != modelInfo.SeriesCode || status[indexOfModelCode] != modelInfo.ModelCode)
            {
                throw new PrinterIOException("Status Request Error");
            }
        }
        /// <summary>
        /// The write is best effort, and a failure is swallowed so that the caller's own exception
        /// type still reaches its caller.
        /// </summary>
        private void ResetModeWhenException()
        {
            try
            {
                Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0xff});    //Return GA Mode    ESC i a 0xff
            }
            catch (Exception){}
        }
        /// <summary>
        /// Treats the file as locked when it cannot be opened for read and write with no sharing.
        /// Any open failure, such as a missing directory or denied access, also returns true.
        /// </summary>
        private Boolean IsFIleLocked(String path)
        {
            FileStream stream = null;
            try
            {
                // FileShare.None makes the open fail while any other handle, in this or another
                // process, has the file open.
                stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
            }
            catch
            {
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
            return false;
        }
        /// <summary>
        /// Sends the DumpMode updating command, waits one second, reads a FetchingSize reply, and
        /// returns true only when ParseResponse gives null. Any other parsed value gives false, and
        /// a failed read gives SwitchToDumpModeException.
        /// </summary>
        public Task<bool> SwitchToDumpModeAsync(ModelInfo pObjmodelInfo)
        {
            return Task.Run(()=>
            {
                Boolean Result = false;

                StatusRequestCheck(pObjmodelInfo);
                CommandGenerator generator = new CommandGenerator();

                try
                {
                    Vacuum();
                    Writer.Write(new byte[]{0x1b, 0x69, 0x61, 0x01});    //Printer To PT Mode  ESC i a 1

                    ISettingCommand settingCmd = generator.SettingCommand("DumpMode");
                    // The updating command is built with a null Value, so DumpMode needs no value
                    // from the caller.
                    Byte[] data = settingCmd.UpdatingCommand(null, pObjmodelInfo);

                    Writer.Write(data);

                    Thread.Sleep(SLEEPONESECOND);

                    Byte[] fetchedData = Reader.ReadBytes(settingCmd.FetchingSize);
                    if (fetchedData.Length != settingCmd.FetchingSize)
                        throw new PrinterIOException("Too short fetcheddata.");
                    Result = (null == settingCmd.ParseResponse(fetchedData, pObjmodelInfo));
                }
                catch (Exception)
                {
                    ResetModeWhenException();
                    throw new SwitchToDumpModeException("SwitchToDumpModeAsync is failed");
                }

                Writer.Write(new byte[] { 0x1b, 0x69, 0x61, 0xff });    //Return GA Mode    ESC i a 0xff

                return Result;
            });

        }

        /// <summary>
        /// Requests the printer's info text, reads it as ASCII using a two-byte length prefix, and
        /// for each section name returns the text after that name up to the end of its line. No
        /// PT-mode or GA-mode switch is sent here, and any failure reaches the caller as
        /// CheckPrinterInfoException.
        /// </summary>
        public Task<List<KeyValuePair<String,Value>>> CheckPrinterInfoAsync(IEnumerable<String> pStrSections, ModelInfo pObjmodelInfo)
        {
            return Task.Run(()=>
            {
                 StatusRequestCheck(pObjmodelInfo);
                CommandGenerator generator = new CommandGenerator();
                
                try
                {
                    Vacuum();
                    Byte[] ReadParameter = generator.SettingCommand("CheckPrinterInfo").FetchingCommand(pObjmodelInfo);

                    Writer.Write(ReadParameter);
                }
                catch (Exception)
                {
                    // Unlike most operations, this catch writes no GA-mode command before
                    // rethrowing.
                    throw new CheckPrinterInfoException("CheckPrinterInfoAsync is failed");
                }

                Byte[] fetchedData = new byte[READUNCERTAINDATAONECE];

                Int32 pCurReadSize = 0;
                Int32 Result = 0;

                // The length prefix is low byte then high byte. For example, bytes 0xDC and 0x05
                // give 220 + 1280 = 1500, read as 1024 and then 476 bytes.
                Result = Reader.Read(fetchedData, 0, 2);
                Int32 unReadLength = fetchedData[0] + (fetchedData[1] << 8);

                String UIData = "";
                // Stream.Read may return fewer bytes than asked for, so the loop counts what
                // actually arrived and asks again for the rest. A zero-length body makes the first
                // pass request zero bytes, get 0, and throw.
                do
                {
                    Int32 pReadSize = fetchedData.Length;
                    
                    if ((unReadLength - pCurReadSize) < pReadSize)
                        pReadSize = unReadLength - pCurReadSize;

                    Result = Reader.Read(fetchedData, 0, pReadSize);
                    if (0 == Result)
                        throw new CheckPrinterInfoException("CheckPrinterInfoAsync read out data is too short");
                    pCurReadSize += Result;


                    UIData += Encoding.ASCII.GetString(fetchedData, 0, Result);

                } while (unReadLength > pCurReadSize);


                List<KeyValuePair<String,Value>> pmapData = new List<KeyValuePair<String,Value>>();

                foreach (var str in pStrSections)
                {
                    // IndexOf finds only the first occurrence of the name, and the skip below
                    // passes over the name plus one separator character. Example: with "Serial"
                    // and "Serial:ABC \r\n", the value is "ABC".
                    Int32 sIndex = UIData.IndexOf(str);

                    if (-1 == sIndex)
                        throw new CheckPrinterInfoException("CheckPrinterInfoAsync read out data don't have " + str);
                    sIndex += str.Length + 1;

                    Int32 eIndex = UIData.IndexOf("\r\n", sIndex);

                    // A line that ends with "\n" alone is matched only when no "\r\n" follows the
                    // name, and with neither the value runs to the end of the text.
                    if (-1 == eIndex)
                        eIndex = UIData.IndexOf('\n', sIndex);

                    String ExeInfor = (-1 == eIndex) ? UIData.Substring(sIndex) : UIData.Substring(sIndex, (eIndex - sIndex));

                    ExeInfor = ExeInfor.Trim();

                    KeyValuePair<String,Value> data = new KeyValuePair<string, Value>(str, (Value)ExeInfor);

                    pmapData.Add(data);
                }

                
                return pmapData;
            });
        }
        /// <summary>
        /// Returns true only for series '4' model 'G' when a main-program chunk reports a version
        /// above QL600LOT6VERSION, and a second query then answers 0x01 in byte 5. Any other model
        /// returns false before any I/O.
        /// </summary>
        public Task<Boolean> CheckIsLot6ModelAsync(ModelInfo modelInfo)
        {
            return Task.Run(()=>
            {
                // SeriesCode and ModelCode are compared with the characters '4' and 'G', so only
                // that pair reaches the device queries.
                if (modelInfo.SeriesCode != '4' || modelInfo.ModelCode != 'G')
                    return false;
                
                Int32 itemCount;
                Boolean result = false;

                try
                {
                    Vacuum();
                    StatusRequestCheck(modelInfo);
                    Writer.Write(new Byte[]{0x1b, 0x69, 0x61, 0x01}); //PT
                    Writer.Write(new Byte[]{0x1b, 0x69, 0x46, 0x6c, 0x00}); //cmd ESC i F l 0

                    itemCount = 2;
                    Byte[] bResponse = Reader.ReadBytes(itemCount);
                    if (itemCount != bResponse.Length)
                    {
                        Writer.Write(new Byte[]{0x1b,0x69,0x61,0xff}); //GA
                        throw new PrinterIOException("Too short fetcheddata.");
                    }

                    // The chunk count is little-endian. For example, bytes 0x03 and 0x00 give 3,
                    // so 3 × 128 = 384 more bytes are read.
                    Int32 chunkCount = (bResponse[1] * 256) + bResponse[0];

                    List<Byte[]> pchucksList = new List<Byte[]>();
                    for (int i = 0; i < chunkCount; i++) 
                    {
                        itemCount = 128;
                        bResponse = Reader.ReadBytes(itemCount);
                        if (itemCount != bResponse.Length)
                        {
                            Writer.Write(new Byte[]{0x1b,0x69,0x61,0xff}); //GA
                            throw new PrinterIOException("Too short fetcheddata.");
                        }
                        pchucksList.Add(bResponse);
                    }

                    foreach (var chunk in pchucksList)
                    {
                        // Only chunks starting with 0x90 0x80 are examined. The name is taken from
                        // bytes 32–47, the version from 64–68 and the language from 69–71.
                        if(chunk[0] == 0x90 && chunk[1] == 0x80)
                        {
                            Byte[] NameCode = new Byte[16];
                            Byte[] LangCode = new Byte[3];
                            Byte[] VerCode = new Byte[5];

                            Array.Copy(chunk, 32, NameCode, 0, 16);
                            Array.Copy(chunk, 69, LangCode, 0, 3);
                            Array.Copy(chunk, 64, VerCode, 0, 5);

                            string nameSamapleCode = Encoding.ASCII.GetString(NameCode).TrimEnd('\0');
                            string langCode = Encoding.ASCII.GetString(LangCode);
                            // Only the last three version bytes are used, each as an ASCII digit
                            // minus 48. For example, '1', '0', '4' give 104, which passes the >
                            // 103 test.
                            int verCode = (VerCode[2] - 48) * 100 + (VerCode[3] - 48) * 10 + (VerCode[4] - 48);

                            if(nameSamapleCode.Equals(MAINPROGRAMNAME) && langCode.Equals(LANGCODE) && modelInfo.SeriesCode == '4' && modelInfo.ModelCode == 'G' && verCode > QL600LOT6VERSION)
                            {
                                result = true;
                                break;
                            }   
                        }
                    }
                }
                catch (Exception)
                {
                    Writer.Write(new Byte[]{0x1b,0x69,0x61,0xff}); //GA
                    throw new FetchSettingsException("CheckIsLot6Model is failed");
                }

                // When no chunk matches, the second query is not sent, and GA mode is restored
                // before returning false.
                if(!result)
                {
                    Writer.Write(new Byte[]{0x1b,0x69,0x61,0xff}); //GA
                    return false;
                }

                bool pblResult = false;

                try
                {
                    Vacuum();
                    // The second phase drains the input again, which adds another Vacuum delay,
                    // before sending the ID query.
                    Writer.Write(new Byte[]{0x1b,0x69,0x11,0x49,0x44,0x00,0x01,0x00,0x00}); //cmd ESC i 0x11 'ID'

                    itemCount = 6;
                    Byte[] bResponse = Reader.ReadBytes(itemCount);
                    if (itemCount != bResponse.Length)
                    {
                        Writer.Write(new Byte[]{0x1b,0x69,0x61,0xff}); //GA
                        throw new PrinterIOException("Too short fetcheddata.");
                    }
                    // Only byte 5 of the six-byte reply is checked, and any value other than 0x01
                    // gives false.
                    if (bResponse[5] == 0x01)
                        pblResult = true;
                    Writer.Write(new Byte[]{0x1b,0x69,0x61,0xff}); //Return GA
                } catch (Exception)
                {
                    Writer.Write(new Byte[]{0x1b,0x69,0x61,0xff}); //Return GA
                    throw new FetchSettingsException("CheckIsLot6Model is failed");
                }

                return pblResult;
            });
        }

        /// <summary>
        /// Polls until the device answers a status request with the expected series and model
        /// codes, after an initial ten-second sleep. The probes follow each other with no delay
        /// beyond the time each read takes, and after twenty failed probes the method returns
        /// silently, without throwing.
        /// </summary>
        private void WaitUntilGetDeviceStatus(ref ModelInfo pObjModelInfo)
        {
            Thread.Sleep(RESETWAITSECOND);
            Boolean bIsReadOk = true;
            Int32 unStatusCheckLoop = 0;

            do
            {
                try
                {
                    StatusRequestCheck(pObjModelInfo);
                    bIsReadOk = false;
                }
                catch (Exception)
                {
                    unStatusCheckLoop++;
                    // Example: when the first nineteen probes fail, unStatusCheckLoop reaches 19,
                    // and because 20 > 19 a twentieth probe runs. Whether it succeeds or fails,
                    // the loop then stops.
                    bIsReadOk = (RESETCHECKLOOPS > unStatusCheckLoop) ? true : false;
                }
            } while (bIsReadOk);
        }
        #endregion
    }
}
