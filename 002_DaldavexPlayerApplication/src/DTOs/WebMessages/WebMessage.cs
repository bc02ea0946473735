/*
 * Pairs a message type name with an untyped, dynamically accessed payload.
 */
namespace Daldavex.Player.Application.DTOs.WebMessages;

public class WebMessage
{
    public string Type { get; set; } = null!;

    public dynamic Message { get; set; } = null!;
}
