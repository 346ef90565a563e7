/*
 * Checks through winspool whether the current user may administer a named printer; Printer holds a
 * printer's name, driver name and that admin flag as values that do not change after construction.
 */
using System;
using System.Printing;
using System.Runtime.InteropServices;

namespace DeviceSettingsTool.App.Models
{
    /// <summary>
    /// USBプリンタ情報
    /// </summary>
    public class PrinterInformation
    {
        static class NativeMethods
        {
            /// <summary>
            ///印刷プロセスサーバーハンドル取得API
            /// </summary>
            [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern bool OpenPrinter(
            string pPrinterName, out IntPtr hPrinter, IntPtr pDefault);


            [DllImport("winspool.drv", SetLastError = true)]
            public static extern bool ClosePrinter(IntPtr hPrinter);

        }

        /// <summary>
        /// OpenPrinter関数引数
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct PRINTER_DEFAULTS
        {
            /// <summary>
            /// pDatatype and pDevMode stay zero, so only the requested access is passed to
            /// OpenPrinter.
            /// </summary>
            public IntPtr pDatatype;
            public IntPtr pDevMode;
            public uint DesiredAccess;
        }

        /// <summary>
        /// プリンタの管理権限を確認
        /// </summary>
        /// <param name="printerName"></param>
        /// <returns></returns>
        public static bool IsPrinterManagement(string printerName)
        {

            IntPtr hPrinter;
            PRINTER_DEFAULTS def = new PRINTER_DEFAULTS();
            // OpenPrinter takes a pointer, so the struct is copied into unmanaged memory, which
            // must stay allocated until after the call and is freed only at the end.
            IntPtr parg = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(def));
            def.DesiredAccess = 0x00000004; //管理者必要
            Marshal.StructureToPtr(def, parg, true);

            var success = NativeMethods.OpenPrinter(printerName, out hPrinter, parg);
            NativeMethods.ClosePrinter(hPrinter);
            Marshal.FreeHGlobal(parg);

            // True only when the printer opened with the requested admin access; a refusal and any
            // other OpenPrinter failure both give false.
            return success;
        }

    }


    /// <summary>
    /// USBプリンタ
    /// </summary>
    public class Printer
    {
        /// <summary>
        /// The values are set once here and read back through get-only properties.
        /// </summary>
        public Printer(string name,string driverName,  bool isAdminister)
        {
            Name = name;
            DriverName = driverName;
            IsAdminister = isAdminister;
        }

        public string Name { get; }
        public string DriverName { get; }
        public bool IsAdminister { get; }
    }

}
