namespace Daldavex.Player.Application.DTOs.Logging;

/// <summary>
/// A log entry from the web page or the views; Level is "Debug", "Info", "Warn", "Error" or "Fatal".
/// </summary>
public class LogEvent
{
    public string? Level { get; set; }
    public string? Message { get; set; }
    public Exception? Exception { get; set; }
}
