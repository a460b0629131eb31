/*
 * Copies a string into unmanaged memory and hands it through WM_COPYDATA to each top-level window
 * that belongs to another process, waiting at most a second per window. The buffer stays alive
 * until the enumeration ends and is then freed.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace melsaTor
{
    internal static class Win32Helper
    {
        private const uint WM_COPYDATA = 0x004A;
        private const uint SMTO_ABORTIFHUNG = 0x0002;

        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessageTimeout(IntPtr hWnd, uint msg, IntPtr wParam, ref COPYDATASTRUCT lParam, uint flags, uint timeout, out IntPtr result);

        /// <summary>
        /// Sends the message, as UTF-16 text, to the top-level windows of every other program
        /// with WM_COPYDATA.
        /// </summary>
        internal static void BroadCastTokuandoSDK(string message)
        {
            IntPtr text = Marshal.StringToHGlobalUni(message);
            try
            {
                var data = new COPYDATASTRUCT
                {
                    dwData = IntPtr.Zero,
                    cbData = (IntPtr)((message.Length + 1) * 2),
                    lpData = text
                };
                uint ownProcessId = (uint)Process.GetCurrentProcess().Id;
                EnumWindows((hWnd, lParam) =>
                {
                    GetWindowThreadProcessId(hWnd, out uint processId);
                    // Windows of this process are skipped, so the program never receives its own
                    // broadcast.
                    if (processId != ownProcessId)
                    {
                        SendMessageTimeout(hWnd, WM_COPYDATA, IntPtr.Zero, ref data, SMTO_ABORTIFHUNG, 1000, out _);
                    }
                    // Returning true keeps EnumWindows going through every window.
                    return true;
                }, IntPtr.Zero);
            }
            finally
            {
                // Freed only after EnumWindows returns, when every synchronous send that read the
                // buffer has finished.
                Marshal.FreeHGlobal(text);
            }
        }
    }
}
