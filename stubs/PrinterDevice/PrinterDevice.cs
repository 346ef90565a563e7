/*
 * Stand-in for a printer device: no printer is attached here, so the two stream stand-ins
 * (PtFiloStream, BrBltComStream) talk to this one plain printer, one per printer name, shared by
 * all streams opened on that name. It keeps what is written to it and answers from that:
 * - the status request (ESC i S) with 32 bytes carrying the series and model codes at 3 and 4, taken
 *   from the environment variable STANDIN_PRINTER_CODES (two characters, series then model),
 *   by default "5X", the codes of Config/ExampleLabelPrinter.yml;
 * - a setting read with the value last written for that setting (ESC i X, ESC i U and ESC i 0x11
 *   commands), or, before any write, with the factory value below;
 * - the print head check, the print log and its setting, the printer information and the dump mode.
 * The resets clear what it holds, and each print is added to its print log.
 * Replies wait until read; a read takes what is pending and never blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PrinterStandIn
{
    internal sealed class PrinterDevice
    {
        private static readonly Dictionary<string, PrinterDevice> _devices = new Dictionary<string, PrinterDevice>();

        /// <summary>
        /// Factory values of the settings whose first table value is not a single zero byte, by
        /// command group and the bytes that pick the setting.
        /// </summary>
        private static readonly Dictionary<string, byte[]> _factoryValues = new Dictionary<string, byte[]>
        {
            { "XB 06", new byte[] { 0x03 } }, { "XK ", new byte[] { 0x03 } },                 // AirplaneMode On
            { "X= 00 00", new byte[] { 0x01 } },                                              // BatteryChargeLevel 80
            { "X2 00 1d", new byte[] { 0x01 } }, { "X2 00 41", new byte[] { 0x01 } },         // Beeper, Linerless On
            { "X2 00 1f", Encoding.ASCII.GetBytes("0000") }, { "X2 00 48", new byte[0] },     // password, QR code
            { "XC ", new byte[] { 0x01, 0x00 } },                                             // DefaultPrintNumber 1
            { "X, 20", new byte[] { 0x78 } }, { "X, 22", new byte[] { 0x72 } }, { "X, 24", new byte[] { 0x72 } },
            { "Xe ", new byte[] { 0x7b } }, { "Xg ", new byte[] { 0x01 } },                   // PrintDensity -5, print log Enable
            { "US 00 00", new byte[] { 0x7b } }, { "US 00 10", new byte[] { 0x7b } },         // sensitivities -5
            { "US 00 01", new byte[] { 0x7e } }, { "US 00 11", new byte[] { 0x7e } },         // luminescence -2
            { "\u0011UC ", new byte[] { 0x01 } }, { "\u0011UA ", new byte[] { 0x01 } },       // clock, SNTP On
        };

        private readonly char _seriesCode;
        private readonly char _modelCode;
        private readonly List<KeyValuePair<string, byte[]>> _settings = new List<KeyValuePair<string, byte[]>>();
        private readonly List<string> _printLog = new List<string>();
        private readonly Queue<byte> _pending = new Queue<byte>();
        private int _printCount;

        private PrinterDevice()
        {
            string codes = Environment.GetEnvironmentVariable("STANDIN_PRINTER_CODES");
            if (string.IsNullOrEmpty(codes) || codes.Length != 2)
                codes = "5X";
            _seriesCode = codes[0];
            _modelCode = codes[1];
        }

        public static PrinterDevice For(string printerName)
        {
            lock (_devices)
            {
                if (!_devices.TryGetValue(printerName ?? "", out var device))
                    _devices[printerName ?? ""] = device = new PrinterDevice();
                return device;
            }
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            lock (this)
            {
                int read = 0;
                while (read < count && _pending.Count > 0)
                    buffer[offset + read++] = _pending.Dequeue();
                return read;
            }
        }

        /// <summary>
        /// A write may hold several commands; each starts at ESC i or ESC @.
        /// </summary>
        public void Write(byte[] buffer, int offset, int count)
        {
            lock (this)
            {
                int start = offset;
                for (int i = offset + 1; i <= offset + count; i++)
                {
                    if (i == offset + count || (buffer[i] == 0x1b && i + 1 < offset + count && (buffer[i + 1] == 0x69 || buffer[i + 1] == 0x40)))
                    {
                        Handle(buffer.Skip(start).Take(i - start).ToArray());
                        start = i;
                    }
                }
            }
        }

        private void Handle(byte[] command)
        {
            if (command.Length < 3 || command[0] != 0x1b || command[1] != 0x69)
                return;    // ESC @ (initialize) and what isn't a command
            switch (command[2])
            {
                case 0x53: Reply(Status(0)); break;                          // ESC i S
                case 0x58: if (command.Length >= 4) HandleX(command); break; // ESC i X
                case 0x55: if (command.Length >= 4) HandleU(command); break; // ESC i U
                case 0x11: if (command.Length >= 8) Handle11(command); break;
                case 0x46: Reply(new byte[] { 0x00, 0x00 }); break;          // ESC i F: no firmware parts listed
            }
        }

        /// <summary>
        /// ESC i X c op lo hi data: op '2' writes, '1' reads. A read answers a two-byte length and the
        /// held data less the first two bytes that pick the setting; Bluetooth ('B') answers the bare value.
        /// </summary>
        private void HandleX(byte[] command)
        {
            byte c = command[3];
            byte[] data = command.Skip(7).ToArray();
            string group = "X" + (char)c;
            if (c == 0x47)                                                   // printer information
            {
                byte[] text = Encoding.ASCII.GetBytes(string.Format("Series Code: {0}\r\nModel Code: {1}\r\nPrint Count: {2}\r\nSettings Written: {3}\r\n",
                    _seriesCode, _modelCode, _printCount, _settings.Count));
                Reply(LoHi(text.Length), text);
            }
            else if (c == 0x67 && data.SequenceEqual(new byte[] { 0x00, 0x01 }))
                _printLog.Clear();
            else if (c == 0x67 && data.SequenceEqual(new byte[] { 0x00, 0x02 }))
            {
                byte[] log = Encoding.ASCII.GetBytes(string.Concat(_printLog));
                Reply(BitConverter.GetBytes((uint)log.Length), log);
            }
            else if (command[4] == 0x32)
                _settings.Add(new KeyValuePair<string, byte[]>(group, data));
            else if (command[4] == 0x31)
            {
                byte[] rest = Held(group, data, false).Skip(Math.Min(data.Length, 2)).ToArray();
                if (c == 0x42)
                    Reply(rest);
                else
                    Reply(LoHi(rest.Length), rest);
            }
        }

        /// <summary>
        /// ESC i U c: the function commands, and one-byte settings. Their op byte is 0 for a write and
        /// 1 for a read, the other way round for the sensor settings ('S'). A read answers a two-byte
        /// length and the value; one without a key answers a 32-byte status with the value at 30,
        /// or, for auto sleep ('g'), the bare value.
        /// </summary>
        private void HandleU(byte[] command)
        {
            byte c = command[3];
            switch (c)
            {
                case 0x48: Reply(new byte[] { 0x02, 0x00, 0x00 }); return;  // print head check: good
                case 0x69: _printLog.Clear(); _printCount = 0; _settings.Clear(); return; // factory reset
                case 0x5a: _settings.Clear(); return;                        // reset device settings
                case 0x4e: Print(command); return;                           // print unit settings
                case 0x59: case 0x78: return;                                // delete templates (none held), restart
            }
            if (command.Length < 5)
                return;
            byte[] data = command.Skip(5).ToArray();
            string group = "U" + (char)c;
            if (command[4] == (c == 0x53 ? 0x01 : 0x00))
                _settings.Add(new KeyValuePair<string, byte[]>(group, data));
            else if (data.Length > 0)
                Reply(LoHi(1), Held(group, data, true).Skip(Math.Min(data.Length, 2)).ToArray());
            else if (c == 0x67)                                              // auto sleep
                Reply(Held(group, data, true));
            else
                Reply(Status(Held(group, data, true)[0]));
        }

        /// <summary>
        /// ESC i 0x11 a b op lo hi data: op 1 writes, 0 reads. A read answers a b, a zero result,
        /// the two-byte length and the held data.
        /// </summary>
        private void Handle11(byte[] command)
        {
            byte[] data = command.Skip(8).ToArray();
            string group = "\u0011" + (char)command[3] + (char)command[4];
            if (command[3] == 0x43 && command[4] == 0x42)                    // test print
                Print(command);
            else if (command[3] == 0x43 && command[4] == 0x44)               // dump mode
                Reply(new byte[] { command[3], command[4], 0x00, 0x00, 0x00 });
            else if (command[5] == 0x01)
                _settings.Add(new KeyValuePair<string, byte[]>(group, data));
            else if (command[5] == 0x00)
            {
                byte[] held = Held(group, data, false);
                Reply(new byte[] { command[3], command[4], 0x00 }, LoHi(held.Length), held);
            }
        }

        /// <summary>
        /// The last written data of the group that starts with the key (one byte longer where the
        /// values are one byte), else the key and its factory value.
        /// </summary>
        private byte[] Held(string group, byte[] key, bool oneByte)
        {
            for (int i = _settings.Count - 1; i >= 0; i--)
            {
                byte[] data = _settings[i].Value;
                if (_settings[i].Key == group && data.Length >= key.Length && data.Take(key.Length).SequenceEqual(key) && (!oneByte || data.Length == key.Length + 1))
                    return data;
            }
            string name = group + " " + string.Join(" ", key.Select(x => x.ToString("x2")));
            return key.Concat(_factoryValues.TryGetValue(name, out var value) ? value : new byte[] { 0x00 }).ToArray();
        }

        private void Print(byte[] command)
        {
            _printCount++;
            _printLog.Add(string.Format("{0},{1}\r\n", _printLog.Count + 1, string.Join(" ", command.Select(x => x.ToString("X2")))));
        }

        private byte[] Status(byte lastValue)
        {
            byte[] status = new byte[32];
            status[3] = (byte)_seriesCode;
            status[4] = (byte)_modelCode;
            status[30] = lastValue;
            return status;
        }

        private static byte[] LoHi(int length) => new byte[] { (byte)(length & 0xff), (byte)(length >> 8) };

        private void Reply(params byte[][] parts)
        {
            foreach (byte b in parts.SelectMany(x => x))
                _pending.Enqueue(b);
        }
    }
}
