/*
 * Drives the communicator's async operations against FakePrinter, which is given a status reply
 * followed by the replies the operation is expected to read. Each test calls one operation with
 * FakePrinter.Model. It then checks the result or the exception type, the bytes sent through
 * HasSent or Sent, and in several tests that EndsInGaMode holds, including after a failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DeviceSettingsTool.Command.Exceptions;
using Xunit;

namespace DeviceSettingsTool.Command.Tests
{
    public class DeviceCommunicatorTests
    {
        /// <summary>
        /// The string arguments below reach Value through its implicit conversion from string.
        /// </summary>
        private static KeyValuePair<string, Value> Setting(string name, Value value) => new KeyValuePair<string, Value>(name, value);

        [Fact]
        public async Task UpdateSettings_WritesEachSettingAndReadsItBack()
        {
            // The read-back ends in 0x08, the same byte the update writes for CutAtEnd (ESC i X c,
            // op '2', length 1 as low then high byte, then the value), so the comparison succeeds.
            var printer = new FakePrinter(FakePrinter.Status(), new byte[] { 0, 0, 0x08 });

            Assert.True(await printer.Communicator.UpdateSettingsAsync(new[] { Setting("AutoCut", "CutAtEnd") }, FakePrinter.Model));

            Assert.True(printer.HasSent(0x1b, 0x69, 0x58, 0x63, 0x32, 0x01, 0x00, 0x08));
            Assert.True(printer.EndsInGaMode());
        }

        [Fact]
        public async Task UpdateSettings_FailsWhenTheReadBackDiffers()
        {
            // A read-back of 0x01 against the written 0x08 must raise UpdateSettingsException, and
            // EndsInGaMode is then checked on this failure path.
            var printer = new FakePrinter(FakePrinter.Status(), new byte[] { 0, 0, 0x01 });

            await Assert.ThrowsAsync<UpdateSettingsException>(() => printer.Communicator.UpdateSettingsAsync(new[] { Setting("AutoCut", "CutAtEnd") }, FakePrinter.Model));
            Assert.True(printer.EndsInGaMode());
        }

        [Fact]
        public async Task UpdateSettings_SetsTheClockWithoutReadingItBack()
        {
            // Only a status reply is given because the clock is written and not read back; the
            // 0x0e in the template is the length of the 14 ASCII digits that follow it.
            var printer = new FakePrinter(FakePrinter.Status());

            Assert.True(await printer.Communicator.UpdateSettingsAsync(new[] { Setting("SetClock", "20991231235959") }, FakePrinter.Model));

            Assert.True(printer.HasSent(new byte[] { 0x1b, 0x69, 0x11, 0x55, 0x44, 0x01, 0x0e, 0x00 }.Concat(Encoding.ASCII.GetBytes("20991231235959")).ToArray()));
        }

        [Fact]
        public async Task Operations_RefuseAPrinterOfAnotherModel()
        {
            // The status codes '4' and 'H' don't match FakePrinter.Model, so the fetch must fail
            // with FetchSettingsException.
            var printer = new FakePrinter(FakePrinter.Status('4', 'H'), new byte[] { 0, 0, 0x01 });

            await Assert.ThrowsAsync<FetchSettingsException>(() => printer.Communicator.FetchSettingsAsync(new[] { "AutoCut" }, FakePrinter.Model));
        }

        [Fact]
        public async Task FetchSettings_ParsesEachReplyAndSkipsUnreadableKeys()
        {
            // SetClock uses none of the replies and is left out of the result. AutoCut's 0x01
            // parses to "AutoCut", and DisplayQRcode reads a length of 3 and then "ABC", so two
            // pairs come back in request order.
            var printer = new FakePrinter(FakePrinter.Status(), new byte[] { 0, 0, 0x01 }, new byte[] { 3, 0 }, Encoding.ASCII.GetBytes("ABC"));

            var settings = await printer.Communicator.FetchSettingsAsync(new[] { "SetClock", "AutoCut", "DisplayQRcode" }, FakePrinter.Model);

            Assert.Equal(new[] { "AutoCut=AutoCut", "DisplayQRcode=ABC" }, settings.Select(x => x.Key + "=" + x.Value));
        }

        [Fact]
        public async Task CheckPrintHeadStatus_IsGoodOnlyFor020000()
        {
            var printer = new FakePrinter(FakePrinter.Status(), new byte[] { 0x02, 0x00, 0x00 });

            Assert.True(await printer.Communicator.CheckPrintHeadStatusAsync(FakePrinter.Model));
            Assert.True(printer.EndsInGaMode());
        }

        [Theory]
        [InlineData("+1", 0x82)]
        [InlineData("+9", 0x00)]
        public async Task TestPrintForLengthAdjustment_CarriesTheAdjustmentCodeInByte9(string adjustment, byte code)
        {
            // The code for each adjustment text sits at the fifth byte from the end of all sent
            // bytes, after the ESC i ! 0x01 command.
            var printer = new FakePrinter(FakePrinter.Status());

            Assert.True(await printer.Communicator.TestPrintForLengthAdjustmentAsync(FakePrinter.Model, Setting("LengthAdjustment", adjustment)));

            Assert.True(printer.HasSent(0x1b, 0x69, 0x21, 0x01));
            Assert.Equal(code, printer.Sent.ToArray()[printer.Sent.Length - 5]);
        }

        [Fact]
        public async Task TestPrintForHalfCutAdjustment_ReportsItsOwnFailure()
        {
            // With BrokenLine passed ahead of the status reply the operation fails, and that
            // failure must surface as TestPrintForHalfCutAdjustmentExpection.
            var printer = new FakePrinter(new FakePrinter.BrokenLine(), FakePrinter.Status());

            await Assert.ThrowsAsync<TestPrintForHalfCutAdjustmentExpection>(() => printer.Communicator.TestPrintForHalfCutAdjustmentAsync(FakePrinter.Model, Setting("HalfCutAdjustment", "+1")));
        }

        [Fact]
        public async Task PrintUnitSettings_SendsThePrintCommandInPtMode()
        {
            var printer = new FakePrinter(FakePrinter.Status());

            Assert.True(await printer.Communicator.PrintUnitSettingsAsync(FakePrinter.Model));

            // The mode switch ESC i a 0x01 must be followed directly by ESC i U N, with no bytes
            // between them.
            Assert.True(printer.HasSent(0x1b, 0x69, 0x61, 0x01, 0x1b, 0x69, 0x55, 0x4e));
        }

        [Fact]
        public async Task SwitchToDumpMode_SucceedsWhenTheResultByteIsZero()
        {
            var printer = new FakePrinter(FakePrinter.Status(), new byte[] { 0, 0, 0, 0, 0 });

            Assert.True(await printer.Communicator.SwitchToDumpModeAsync(FakePrinter.Model));
            Assert.True(printer.HasSent(0x1b, 0x69, 0x11, 0x43, 0x44, 0x02, 0x01, 0x00, 0x00));
        }

        [Fact]
        public async Task CheckPrinterInfo_ReadsEachSectionUpToTheLineEnd()
        {
            // Sections end at CR LF or at a bare LF, and the CR is not kept in the value; results
            // follow the requested order, not the order of the text.
            var text = Encoding.ASCII.GetBytes("Serial Number: E12345\r\nVersion: 1.04\n");
            var printer = new FakePrinter(FakePrinter.Status(), new byte[] { (byte)text.Length, 0 }, text);

            var info = await printer.Communicator.CheckPrinterInfoAsync(new[] { "Version", "Serial Number" }, FakePrinter.Model);

            Assert.Equal(new[] { "Version=1.04", "Serial Number=E12345" }, info.Select(x => x.Key + "=" + x.Value));
        }

        [Fact]
        public async Task CheckPrinterInfo_FailsWhenASectionIsMissing()
        {
            var text = Encoding.ASCII.GetBytes("Version: 1.04\n");
            var printer = new FakePrinter(FakePrinter.Status(), new byte[] { (byte)text.Length, 0 }, text);

            await Assert.ThrowsAsync<CheckPrinterInfoException>(() => printer.Communicator.CheckPrinterInfoAsync(new[] { "Serial Number" }, FakePrinter.Model));
        }

        [Fact]
        public async Task CheckPrinterInfo_FailsWhenTheTextEndsBeforeItsLength()
        {
            var text = Encoding.ASCII.GetBytes("Version: 1.04\n");
            // The length claims 40 bytes but only 14 arrive; WaitAsync turns a hang into a
            // TimeoutException, which fails the test instead of blocking the run.
            var printer = new FakePrinter(FakePrinter.Status(), new byte[] { 40, 0 }, text);

            await Assert.ThrowsAsync<CheckPrinterInfoException>(() => printer.Communicator.CheckPrinterInfoAsync(new[] { "Version" }, FakePrinter.Model).WaitAsync(TimeSpan.FromSeconds(10)));
        }

        [Fact]
        public async Task FetchPrintLog_SavesTheLogDecodedFromCodePage932()
        {
            var path = Path.GetTempFileName();
            var log = new byte[] { 0x31, 0x2c, 0x88, 0xf3, 0x8d, 0xfc, 0x0d, 0x0a };    // "1,印刷\r\n" in code page 932
            // The replies are the print log setting's three bytes with 0x01 (Enable) in the third,
            // then a four-byte little-endian length, then the log.
            var printer = new FakePrinter(FakePrinter.Status(), new byte[] { 1, 0, 0x01 }, new byte[] { (byte)log.Length, 0, 0, 0 }, log);

            Assert.True(await printer.Communicator.FetchPrintLogAsync(path, FakePrinter.Model));

            // File.ReadAllText decodes as UTF-8 by default, so the file must hold the converted
            // text, not the raw code page 932 bytes.
            Assert.Equal("1,印刷\r\n", File.ReadAllText(path));
            Assert.True(printer.HasSent(0x1b, 0x69, 0x61, 0x01, 0x1b, 0x69, 0x58, 0x67));
            Assert.True(printer.EndsInGaMode());
            File.Delete(path);
        }

        [Fact]
        public async Task FetchPrintLog_KeepsACharacterSplitBetweenTwoBlocks()
        {
            var path = Path.GetTempFileName();
            // Decoding each block on its own would turn the separated lead and trail bytes into
            // replacement characters, so the expected text holds only if the decoder keeps its
            // state across blocks.
            var log = Enumerable.Repeat((byte)0x31, 255).Concat(new byte[] { 0x88, 0xf3, 0x0d, 0x0a }).ToArray();    // "印" at bytes 255 and 256
            var printer = new FakePrinter(FakePrinter.Status(), new byte[] { 1, 0, 0x01 }, BitConverter.GetBytes((uint)log.Length), log);

            Assert.True(await printer.Communicator.FetchPrintLogAsync(path, FakePrinter.Model));

            Assert.Equal(new string('1', 255) + "印\r\n", File.ReadAllText(path));
            File.Delete(path);
        }

        [Fact]
        public async Task FetchPrintLog_FailsWhenTheLogEndsBeforeItsLength()
        {
            var path = Path.GetTempFileName();
            // The length says 20 bytes but only five arrive; the result must be
            // ReadingDataException, and EndsInGaMode still holds afterwards.
            var printer = new FakePrinter(FakePrinter.Status(), new byte[] { 1, 0, 0x01 }, new byte[] { 20, 0, 0, 0 }, Encoding.ASCII.GetBytes("1,2\r\n"));

            await Assert.ThrowsAsync<ReadingDataException>(() => printer.Communicator.FetchPrintLogAsync(path, FakePrinter.Model));
            Assert.True(printer.EndsInGaMode());
            File.Delete(path);
        }

        [Theory]
        [InlineData("00104", true)]
        [InlineData("00103", false)]
        public async Task CheckIsLot6Model_NeedsMainFirmwareAboveVersion103(string version, bool lot6)
        {
            // A 128-byte record with 0x90 0x80 at its start, the name FP-MAIN at 32 and the
            // version digits followed by ALL at 64, sent after the two-byte reply 1, 0.
            var chunk = new byte[128];
            chunk[0] = 0x90;
            chunk[1] = 0x80;
            Encoding.ASCII.GetBytes("FP-MAIN").CopyTo(chunk, 32);
            Encoding.ASCII.GetBytes(version + "ALL").CopyTo(chunk, 64);
            var printer = new FakePrinter(FakePrinter.Status(), new byte[] { 1, 0 }, chunk, new byte[] { 0, 0, 0, 0, 0, 0x01 });

            // 00104 gives true and 00103 gives false, so only a main firmware version above 103
            // counts as Lot6.
            Assert.Equal(lot6, await printer.Communicator.CheckIsLot6ModelAsync(FakePrinter.Model));
            Assert.True(printer.EndsInGaMode());
        }
    }
}
