/*
 * Names rotations clockwise and maps them onto native orientation codes, with the 90 and 270
 * values crossed.
 */
namespace Daldavex.Player.Infrastructure.Services
{
    public enum Orientations
    {
        // ReSharper disable UnusedMember.Global
        DegreesCw0 = NativeMethods.DmdoDefault,

        DegreesCw90 = NativeMethods.Dmdo270,

        DegreesCw180 = NativeMethods.Dmdo180,

        DegreesCw270 = NativeMethods.Dmdo90
    }
}
