using System.IO;
using System.Linq;
using DeviceSettingsTool.Command;

namespace DeviceSettingsTool.Command.Tests
{
    /// <summary>
    /// A printer as DeviceCommunicator sees it: the replies are queued up front, what is sent is
    /// kept in Sent, and nothing is left over for the drain before each operation.
    /// </summary>
    internal sealed class FakePrinter
    {
        public static readonly ModelInfo Model = new ModelInfo("Driver", CommunicationType.USBOnly, 300, '4', 'G', null);

        public FakePrinter(params byte[][] replies) : this(new MemoryStream(), replies) { }

        public FakePrinter(MemoryStream sent, params byte[][] replies)
        {
            Sent = sent;
            var reply = new MemoryStream(replies.SelectMany(x => x).ToArray());
            Communicator = new DeviceCommunicator(new BinaryReader(new MemoryStream()), new BinaryReader(reply), new BinaryWriter(Sent));
        }

        public MemoryStream Sent { get; }
        public DeviceCommunicator Communicator { get; }

        /// <summary>The 32-byte status reply, carrying the series and model codes at 3 and 4.</summary>
        public static byte[] Status(char series = '4', char model = 'G')
        {
            var status = new byte[32];
            status[3] = (byte)series;
            status[4] = (byte)model;
            return status;
        }

        public bool HasSent(params byte[] bytes)
        {
            var sent = Sent.ToArray();
            return Enumerable.Range(0, sent.Length - bytes.Length + 1).Any(i => sent.Skip(i).Take(bytes.Length).SequenceEqual(bytes));
        }

        public bool EndsInGaMode() => Sent.ToArray().Skip((int)Sent.Length - 4).SequenceEqual(new byte[] { 0x1b, 0x69, 0x61, 0xff });

        /// <summary>A line that takes the status request and then breaks on the next write.</summary>
        public sealed class BrokenLine : MemoryStream
        {
            private int _writes;

            public override void Write(byte[] buffer, int offset, int count)
            {
                if (++_writes > 1) throw new IOException("line broken");
                base.Write(buffer, offset, count);
            }
        }
    }
}
