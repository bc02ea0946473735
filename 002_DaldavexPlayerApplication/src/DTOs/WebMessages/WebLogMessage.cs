/*
 * Carries a log line from web content, with Level expected to be one of the four named constants.
 */
namespace Daldavex.Player.Application.DTOs.WebMessages;

public class WebLogMessage
{
    public const string DebugLevel = "Debug";
    public const string InfoLevel = "Info";
    public const string WarnLevel = "Warn";
    public const string ErrorLevel = "Error";

    public string Level { get; set; } = null!;

    public string Message { get; set; } = null!;
}
