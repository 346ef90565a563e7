/*
 * Serializes named configuration values into a binary command file on a worker thread. It writes a
 * fixed leading sequence, then a block header with the model's series code, the low byte of its
 * model code and the payload's byte length, then the payload built from each writable setting's
 * updating command, then a fixed closing sequence. Each setting is resolved through one
 * CommandGenerator, so an unknown key fails the whole write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace DeviceSettingsTool.Command
{
    public class CommandFileWriter
    {
        public string Path { get; }
        public CommandFileWriter(string path) => Path = path;
        /// <summary>
        /// Any failure inside, including an unknown setting name or an I/O error, is replaced by
        /// WriteCommandFileException, and the file may be left partly written; true is returned
        /// only after the file has been closed.
        /// </summary>
        public Task<bool> WriteCommandFileAsync(IEnumerable<KeyValuePair<string, Value>> configurations, ModelInfo modelInfo) =>
            Task.Run(() =>
            {
                var generator = new CommandGenerator();
                try
                {
                    using (var fs = File.Create(Path))
                    using (var writer = new BinaryWriter(fs))
                    {
                        writer.Write(new byte[] { 0x1B, 0x69, 0x61, 0x01 });
                        // The payload is collected first because its length has to be written
                        // ahead of it.
                        byte[] commandUpdatingPart = new byte[0];

                        foreach (var config in configurations)
                        {
                            if (!IsWriteCommand(config.Key)) continue;
                            var commandBytes = generator.SettingCommand(config.Key).UpdatingCommand(config.Value, modelInfo);
                            commandUpdatingPart = commandUpdatingPart.Concat(commandBytes).ToArray();
                        }

                        writer.Write(new byte[] { 0x1B, 0x69, 0x55, 0x4F, 0x10 });
                        writer.Write(modelInfo.SeriesCode);
                        // Only the low 8 bits are kept, so a model code of 0x1234 is written as
                        // 0x34.
                        writer.Write((byte)(modelInfo.ModelCode & 0xFF));
                        writer.Write(new byte[1]);
                        writer.Write(BitConverter.GetBytes(commandUpdatingPart.Length));
                        writer.Write(new byte[4]);
                        writer.Write(commandUpdatingPart);

                        writer.Write(new byte[] { 0x1B, 0x69, 0x61, 0xFF });
                    }
                }
                catch (Exception)
                {
                    throw new Exceptions.WriteCommandFileException("Writing Command File is failed");
                }

                return true;
            });
        private static bool IsWriteCommand(string key)
        {
            if (key == "SetClock") return false;
            if (key == "LengthAdjustment") return false;
            if (key == "FullCutAdjustment") return false;
            if (key == "HalfCutAdjustment") return false;

            return true;
        }
    }
}
