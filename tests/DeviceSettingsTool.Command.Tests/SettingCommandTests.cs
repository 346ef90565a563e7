/*
 * Each test here drives the command layer directly, with no device attached. It builds settings
 * and model descriptions, then checks the bytes, strings or exceptions that come back. Together
 * the tests pin the byte layout of a command file and show how the choice of model changes which
 * table and bytes are used. They also cover how unknown names, values out of range and the 16-bit
 * lo/hi conversion are handled, and when two Value objects count as equal.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DeviceSettingsTool.Command.Exceptions;
using Xunit;

namespace DeviceSettingsTool.Command.Tests
{
    public class SettingCommandTests
    {
        /// <summary>
        /// Builds a model that differs from FakePrinter.Model only in its series, model and
        /// communication codes, so each test can vary just those.
        /// </summary>
        private static ModelInfo Model(char series, char model, CommunicationType communication = CommunicationType.USBOnly) =>
            new ModelInfo("Driver", communication, 300, series, model, null);

        [Fact]
        public async Task CommandFile_HoldsTheUpdatesBehindAHeaderWithModelAndLength()
        {
            var path = Path.GetTempFileName();
            var settings = new[]
            {
                new KeyValuePair<string, Value>("AutoCut", "AutoCut"),
                new KeyValuePair<string, Value>("LengthAdjustment", "+1"),
            };

            Assert.True(await new CommandFileWriter(path).WriteCommandFileAsync(settings, FakePrinter.Model));

            // The header carries the model codes '4' and 'G' and the byte count 8, which matches
            // the single 8-byte update block that follows for the two settings. The file then
            // closes with the same four bytes that FakePrinter.EndsInGaMode checks for.
            var expected = new byte[] { 0x1b, 0x69, 0x61, 0x01, 0x1b, 0x69, 0x55, 0x4f, 0x10, (byte)'4', (byte)'G', 0, 8, 0, 0, 0, 0, 0, 0, 0 }
                .Concat(new byte[] { 0x1b, 0x69, 0x58, 0x63, 0x32, 0x01, 0x00, 0x01 })
                .Concat(new byte[] { 0x1b, 0x69, 0x61, 0xff });
            Assert.Equal(expected, File.ReadAllBytes(path));
            File.Delete(path);
        }

        [Fact]
        public void Generator_NamesTheCommandItCannotFind()
        {
            var generator = new CommandGenerator();

            // The message appends "Command" to the requested name, so "NoSuch" is reported as
            // "NoSuchCommand not found".
            Assert.Equal("NoSuchCommand not found", Assert.Throws<UnknownCommandException>(() => generator.SettingCommand("NoSuch")).Message);
            Assert.Throws<UnknownCommandException>(() => generator.FunctionCommand("NoSuch"));
            // An empty name raises ArgumentException instead of the unknown-command exception.
            Assert.Throws<System.ArgumentException>(() => generator.DataCommand(""));
        }

        [Fact]
        public void AirplaneMode_UpdatesBothLinksOfABluetoothAndWlanModel()
        {
            var command = new CommandGenerator().SettingCommand("AirplaneMode");

            var bytes = command.UpdatingCommand("On", Model('4', 'G', CommunicationType.BTHWLAN));

            // A Bluetooth and WLAN model gets a 17-byte command, with the "On" code 0x03 written
            // at both index 8 and index 16.
            Assert.Equal(17, bytes.Length);
            Assert.Equal(0x03, bytes[8]);
            Assert.Equal(0x03, bytes[16]);
            Assert.Throws<InvalidResponseException>(() => command.FetchingCommand(Model('4', 'G', CommunicationType.NONE)));
        }

        [Fact]
        public void AlignPaperLeadingEdge_UsesTheRefreshTableOnlyForRefreshedModels()
        {
            var command = new CommandGenerator().SettingCommand("AlignPaperLeadingEdge");

            // The model codes are compared case-sensitively, so lowercase 'j' selects the other
            // table and writes 0x03 at index 7, where uppercase 'J' writes 0x00.
            Assert.Equal(0x03, command.UpdatingCommand("DoNotFeed", Model('5', 'j'))[7]);
            Assert.Equal(0x00, command.UpdatingCommand("DoNotFeed", Model('5', 'J'))[7]);
            Assert.Equal("DoNotFeed", command.ParseResponse(new byte[] { 0, 0, 0x07 }, Model('5', 'j')));
            Assert.Throws<InvalidResponseException>(() => command.ParseResponse(new byte[] { 0, 0, 0x07 }, Model('5', 'J')));
        }

        [Fact]
        public void Language_ReadsCode12AsSimplifiedChineseOnlyOnRj3ModelsEAndF()
        {
            var command = new CommandGenerator().SettingCommand("Language");

            // The language code is read from index 2 of the response.
            Assert.Equal("SimplifiedChinese", command.ParseResponse(new byte[] { 0, 0, 12 }, Model('7', 'E')));
            Assert.Equal("Chinese", command.ParseResponse(new byte[] { 0, 0, 12 }, Model('7', 'G')));
            Assert.Throws<InvalidResponseException>(() => command.UpdatingCommand("Chinese", Model('7', 'F')));
        }

        [Theory]
        [InlineData("600", 50)]
        [InlineData("abc", 50)]
        [InlineData("300", 300)]
        public void IntegerUpdate_FallsBackToTheDefaultOutsideTheRange(string text, int written)
        {
            // Reading the arguments as two positions in a two-byte buffer, then 0 and 500 as
            // bounds and 50 as the default: "600" is over the bound and "abc" does not parse, so
            // both write 50.
            var bytes = CommonOptions.UpdatingCommand(text, new[] { 0, 1 }, new byte[2], 0, 500, 50);

            Assert.Equal(written, SettingCommandCalculation.ConvertLoHiIntoInt(bytes[0], bytes[1]));
        }

        [Fact]
        public void LoHi_IsReadAsASigned16BitNumber()
        {
            // The two bytes are read as a signed 16-bit number, so 0xffff comes out as -1 and not
            // 65535.
            Assert.Equal(-1, SettingCommandCalculation.ConvertLoHiIntoInt(0xff, 0xff));
            // Only the low 16 bits are kept: 65836 is 65536 + 300, and it comes out as 0x2c, 0x01,
            // which is 300.
            Assert.Equal(new byte[] { 0x2c, 0x01 }, SettingCommandCalculation.ConvertIntIntoLoHi(65836));
        }

        [Fact]
        public void Value_EqualsOnlyTheSameTypeAndContent()
        {
            Assert.True(new Value("On") == "On");
            // Equality also checks the stored type, so the integer 7 and the float 7 are not
            // equal.
            Assert.False(new Value(7) == new Value(7f));
            // Byte arrays are compared by their content in order, not as a set of bytes.
            Assert.False(new Value(new byte[] { 1, 2 }) == new Value(new byte[] { 2, 1 }));
            Assert.False(Value.Empty == "");
        }
    }
}
