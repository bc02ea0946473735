/*
 * Carries a server URL and an authentication key, either of which may be null.
 */
namespace Daldavex.Player.Application.DTOs.Api.Settings;

public class CdnServerResponse
{
    public string? AuthenticationKey { get; set; }

    public string? ServerUrl { get; set; }
}
