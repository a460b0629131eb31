/*
 * Sequential layout mirrors the Win32 COPYDATASTRUCT sent with WM_COPYDATA messages.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct COPYDATASTRUCT
{
	public IntPtr dwData;
	public IntPtr cbData;
	public IntPtr lpData;
}
