/*
 * Sequential pair of ints matching the Win32 POINT, the cursor position inside MSG.
 */
using System.Runtime.InteropServices;

namespace OutlookPresenceGw
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct POINT
    {
        public int x;
        public int y;
    }
}
