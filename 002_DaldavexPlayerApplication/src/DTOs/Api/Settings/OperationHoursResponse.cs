/*
 * Weekly operating hours as one collection of DaytimeResponse entries per weekday, Monday through
 * Sunday; none is initialized, so a day missing from the payload stays null rather than empty.
 */
namespace Daldavex.Player.Application.DTOs.Api.Settings;

public class OperationHoursResponse
{
    public ICollection<DaytimeResponse> Monday { get; set; }

    public ICollection<DaytimeResponse> Tuesday { get; set; }

    public ICollection<DaytimeResponse> Wednesday { get; set; }

    public ICollection<DaytimeResponse> Thursday { get; set; }

    public ICollection<DaytimeResponse> Friday { get; set; }

    public ICollection<DaytimeResponse> Saturday { get; set; }

    public ICollection<DaytimeResponse> Sunday { get; set; }
}
