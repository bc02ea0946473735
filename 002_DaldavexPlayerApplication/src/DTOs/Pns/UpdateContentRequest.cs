/*
 * Request carrying a single content version string, empty by default.
 */
namespace Daldavex.Player.Application.DTOs.Pns;

public class UpdateContentRequest
{
    public string ContentVersion { get; set; } = string.Empty;
}
