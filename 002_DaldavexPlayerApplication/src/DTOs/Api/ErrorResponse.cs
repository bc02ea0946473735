/*
 * Holds an error's exception type name, message and list of detail strings, all three nullable.
 */
namespace Daldavex.Player.Application.DTOs.Api;

public class ErrorResponse
{
    public string? ExceptionType { get; set; }
    public string? Message { get; set; }
    public IEnumerable<string>? Details { get; set; }
}
