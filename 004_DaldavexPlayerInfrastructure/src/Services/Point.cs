/*
 * Two ints in sequential layout, x then y, for native interop.
 */
using System.Runtime.InteropServices;

namespace Daldavex.Player.Infrastructure.Services
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct Point
    {
        // Coordinates
        private int x;

        private int y;
    }
}
