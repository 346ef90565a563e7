/*
 * Each test queues status replies on a FakePrinter and runs one maintenance operation through its
 * DeviceCommunicator. It then checks that the operation returned true and looks for particular
 * bytes in what was sent.
 */
using System.Threading.Tasks;
using Xunit;

namespace DeviceSettingsTool.Command.Tests
{
    // The resets and deletes wait for the printer a fixed 10 to 16 seconds; each class runs
    // beside the others.
    public class FactoryResetTests
    {
        [Fact]
        public async Task ResetFactoryDefault_SendsTheResetAndWaitsForTheStatus()
        {
            // The reset tests queue two status replies back to back in one stream, where the
            // delete tests below queue one.
            var printer = new FakePrinter(FakePrinter.Status(), FakePrinter.Status());

            Assert.True(await printer.Communicator.ResetFactoryDefaultAsync(FakePrinter.Model));
            // HasSent looks for this run of bytes anywhere in the sent stream, not at a fixed
            // position.
            Assert.True(printer.HasSent(0x1b, 0x69, 0x55, 0x69));
        }
    }

    public class ResetDeviceSettingsTests
    {
        [Fact]
        public async Task ResetDeviceSettings_SendsTheResetAndWaitsForTheStatus()
        {
            var printer = new FakePrinter(FakePrinter.Status(), FakePrinter.Status());

            Assert.True(await printer.Communicator.ResetDeviceSettingsAsync(FakePrinter.Model));
            // These are the same four bytes that open the command-file header in
            // SettingCommandTests.
            Assert.True(printer.HasSent(0x1b, 0x69, 0x61, 0x01));
        }
    }

    public class DeleteTemplateAndDatabaseTests
    {
        [Fact]
        public async Task DeleteTemplateAndDatabase_EndsInGaMode()
        {
            var printer = new FakePrinter(FakePrinter.Status());

            Assert.True(await printer.Communicator.DeleteTemplateAndDatabaseAsync(FakePrinter.Model));
            // Only the last four bytes sent are checked, and they must be 0x1b 0x69 0x61 0xff.
            Assert.True(printer.EndsInGaMode());
        }
    }

    public class DeletePrintLogTests
    {
        [Fact]
        public async Task DeletePrintLog_EndsInGaMode()
        {
            var printer = new FakePrinter(FakePrinter.Status());

            Assert.True(await printer.Communicator.DeletePrintLogAsync(FakePrinter.Model));
            Assert.True(printer.EndsInGaMode());
        }
    }
}
