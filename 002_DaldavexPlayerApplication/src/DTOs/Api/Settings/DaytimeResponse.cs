/*
 * Carries a start time and a stop time as unparsed strings, either of which may be null.
 */
namespace Daldavex.Player.Application.DTOs.Api.Settings;

public class DaytimeResponse
{
    public string? StartTime { get; set; }
    public string? StopTime { get; set; }
}
