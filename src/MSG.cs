/*
 * Managed layout of a Win32 window message, filled by PeekMessage and GetMessage.
 */
using System;
using OutlookPresenceGw;

internal struct MSG
{
    public IntPtr hWnd;
    public uint message;
    public IntPtr wParam;
    public IntPtr lParam;
    public uint time;
    public POINT pt;
}
