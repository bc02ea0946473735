/*
 * Supplies a source-generated regex for 24-hour H:MM or HH:MM times, 0:00 through 23:59.
 */
using System.Text.RegularExpressions;

namespace Daldavex.Player.Application.Tools;

public static partial class RegexCompliance
{
    [GeneratedRegex(@"^([0-1]?[0-9]|2[0-3]):[0-5][0-9]$", RegexOptions.IgnoreCase)]
    public static partial Regex HourMinuteTimeCompliant();
}
