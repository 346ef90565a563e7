/*
 * Stand-in for a printer device: the Bluetooth link of the real device-communication library
 * can't be had here, and no printer is attached. What the program writes is kept in Written;
 * nothing is ever read back, so each read ends at once with no bytes, as a silent device would.
 */
using System;
using System.IO;

namespace BrBltComSharp
{
    public class BrBltComStream : Stream
    {
        public BrBltComStream(string printerName, string portName, uint waitTime)
        {
            PrinterName = printerName;
            PortName = portName;
        }

        public string PrinterName { get; }
        public string PortName { get; }
        public MemoryStream Written { get; } = new MemoryStream();

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public override int Read(byte[] buffer, int offset, int count) => 0;
        public override void Write(byte[] buffer, int offset, int count) => Written.Write(buffer, offset, count);
        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
