/*
 * Declares the account calls: auto-registration, whose response may be null, account information,
 * license retrieval, and a synchronous update of the device key and password credentials.
 */
using Daldavex.Player.Application.DTOs.Api.Account;
using Daldavex.Player.Application.DTOs.Api.Licensing;

namespace Daldavex.Player.Application.Services.Infrastructure.Api;

public interface IAccountService
{
    Task<AutoRegistrationResponse?> AutoRegistrationAsync(AutoRegistrationRequest request);
    Task<AccountInformationResponse> GetAccountInformationAsync();
    Task<LicenseResponse> GetLicenseAsync();
    void UpdateCredentials(
        string deviceKey,
        string devicePassword);
}
