/*
 * Carries a tenant name and a URL for an account; neither property has a default value, so either
 * stays null when not set.
 */
namespace Daldavex.Player.Application.DTOs.Api.Account;

public class AccountInformationResponse
{
    public string TenantName { get; set; }

    public string Url { get; set; }
}
