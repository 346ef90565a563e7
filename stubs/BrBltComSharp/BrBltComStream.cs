/*
 * Stand-in for a printer device: the Bluetooth link of the real device-communication library
 * can't be had here, and no printer is attached. The stream talks to the plain printer stand-in of its
 * printer name (stubs/PrinterDevice/PrinterDevice.cs): what is written goes to that device, and a
 * read takes its pending replies, ending at once when none are pending.
 */
using System;
using System.IO;
using PrinterStandIn;

namespace BrBltComSharp
{
    public class BrBltComStream : Stream
    {
        public BrBltComStream(string printerName, string portName, uint waitTime)
        {
            PrinterName = printerName;
            PortName = portName;
            _device = PrinterDevice.For(printerName);
        }

        private readonly PrinterDevice _device;

        public string PrinterName { get; }
        public string PortName { get; }

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public override int Read(byte[] buffer, int offset, int count) => _device.Read(buffer, offset, count);
        public override void Write(byte[] buffer, int offset, int count) => _device.Write(buffer, offset, count);
        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
