namespace Daldavex.Player.Application.DTOs.Api.Settings;

/// <summary>
/// A timed download schedule; the player reads none of its fields.
/// </summary>
public class DownloadScheduleResponse
{
}
