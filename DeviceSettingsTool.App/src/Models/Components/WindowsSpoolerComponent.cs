/*
 * Connects to the local Windows print spooler. It lists the installed print queues as Printer
 * objects and opens a byte stream to a printer, choosing the transport class from the queue's port
 * name. The static lookups create a new LocalPrintServer on each call and query the queue by its
 * printer name.
 */
using System;
using System.Linq;

// for IO streams
using System.IO;
using System.Collections.Generic;
using System.Printing;
using DeviceSettingsTool.App.Models.Services;

using BrBltComSharp;
using PtFiloSharp;

namespace DeviceSettingsTool.App.Models.Components
{
    public class WindowsSpoolerComponent : ISpoolerService
    {
        public IEnumerable<Printer> GetPrinters()
        {
            LocalPrintServer printServer = new LocalPrintServer();
            return printServer.GetPrintQueues().Select(x => new Printer(x.Name, x.QueueDriver.Name,
                PrinterInformation.IsPrinterManagement(x.Name)));
        }

        public Stream CreateStream(Printer printer, bool bVacuum)
        {
            string portName = GetPortName(printer.Name);
            // A port name containing BTH or COM selects BrBltComStream, and anything else gets
            // PtFiloStream; e.g. "COM3" takes the first branch and "USB001" the second.
            if (IsBluetoothPort(portName))
            {
                // Vacuum opens pass 2000 and other opens pass 5000, cast to uint for the stream
                // constructor.
                int waitTime = bVacuum ? 2000 : 5000;
                return new BrBltComStream(printer.Name, portName, (uint)waitTime);
            }
            else
            {
                return new PtFiloStream(printer.Name, portName, 1000);
            }
        }

        public static string GetDriverName(string printerName)
        {
            LocalPrintServer printServer = new LocalPrintServer();
            PrintQueue printQueue = printServer.GetPrintQueue(printerName);
            return printQueue.QueueDriver.Name;
        }

        public static bool IsUSBPort(string portName)
        {
            // The substring test is case-sensitive, so "usb001" does not count as USB.
            return portName.Contains("USB");
        }

        public static bool IsBluetoothPort(string portName)
        {
            return (portName.Contains("BTH") || portName.Contains("COM"));
        }

        public static string GetPortName(string printerName)
        {
            LocalPrintServer printServer = new LocalPrintServer();
            PrintQueue printQueue = printServer.GetPrintQueue(printerName);
            return printQueue.QueuePort.Name;
        }
    }
}
