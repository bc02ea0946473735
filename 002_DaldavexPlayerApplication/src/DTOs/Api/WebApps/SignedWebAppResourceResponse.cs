/*
 * Describes a web app resource by Guid id and version, with a hash string, an integer length and a
 * URL; the strings default to empty.
 */
namespace Daldavex.Player.Application.DTOs.Api.WebApps;

public class SignedWebAppResourceResponse
{
    public Guid Id { get; set; }
    public string Version { get; set; } = string.Empty;
    public string Hash { get; set; } = string.Empty;
    public int Length { get; set; }
    public string Url { get; set; } = string.Empty;
}
