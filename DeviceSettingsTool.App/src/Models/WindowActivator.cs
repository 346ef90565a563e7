/*
 * Brings to the front every other running process with the same process name as this one, and
 * skips the current process by its Id.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;


namespace DeviceSettingsTool.App.Models
{
    /// <summary>
    /// ウィンドウのアクティベーション
    /// </summary>
    internal class WindowActivator
    {
        static class NativeMethods
        {
            [DllImport("USER32.DLL")]
            public static extern int ShowWindow(IntPtr hWnd, int nCmdShow);
            [DllImport("USER32.DLL")]
            public static extern bool SetForegroundWindow(IntPtr hWnd);
        }

        /// <summary>
        /// 通常表示
        /// </summary>
        private int SW_NORMAL { get; } = 1;

        /// <summary>
        /// 前の状態に復元
        /// </summary>
        private int SW_RESTORE { get; } = 9;


        /// <summary>
        /// アクティベーション
        /// </summary>
        public void ActivateMainWindowOfOtherProcess()
        {
            // ProcessName carries no file extension, so any process started from an executable
            // with the same file name counts as a match.
            var thisProcess = Process.GetCurrentProcess();

            // 現在動いているものを重複しない様に当アプリのプロセスを一つ一つ取る
            foreach (var p in Process.GetProcessesByName(thisProcess.ProcessName).Where(p => p.Id != thisProcess.Id))
            {
                // ウィンドウ表示
                NativeMethods.ShowWindow(p.MainWindowHandle, SW_NORMAL);
                // A normal show followed by a restore makes a minimized window visible again
                // before SetForegroundWindow raises it.
                NativeMethods.ShowWindow(p.MainWindowHandle, SW_RESTORE);
                // ウィンドウを最前面に表示
                NativeMethods.SetForegroundWindow(p.MainWindowHandle);
            }
        }

    }
}
