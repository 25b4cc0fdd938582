/*
 * Two ints in sequential layout, so X then Y match the native POINT in interop.
 */
using System.Runtime.InteropServices;

#region LYNC_IMPLEMENTATION
[StructLayout(LayoutKind.Sequential)]
internal struct POINT
{
    public int X;
    public int Y;
    public POINT(int x, int y)
    {
        this.X = x;
        this.Y = y;
    }
}
#endregion
