/*
 * Wraps the account endpoints under the "v2/account/" base path. Registration is a POST and
 * account information and license are GETs, all going through the shared ApiRestClientService
 * helpers, which return the deserialized response or throw ApiException. Credential updates skip
 * those helpers and go straight to the injected client.
 */
using Daldavex.Player.Application.DTOs.Api.Account;
using Daldavex.Player.Application.DTOs.Api.Licensing;
using Daldavex.Player.Application.Services.Infrastructure.Api;

namespace Daldavex.Player.Infrastructure.Services.Api;

internal class AccountService : ApiRestClientService, IAccountService
{
    /// <summary>
    /// Kept here because the base class holds its client privately; only UpdateCredentials needs
    /// it.
    /// </summary>
    private readonly IApiRestClient _apiRestClient;

    public AccountService(IApiRestClient apiRestClient) : base(apiRestClient, "v2/account/")
    {
        _apiRestClient = apiRestClient;
    }

    public Task<AutoRegistrationResponse> AutoRegistrationAsync(AutoRegistrationRequest request)
    {
        return ExecutePostAsync<AutoRegistrationRequest, AutoRegistrationResponse>("autoRegistration", request);
    }

    public Task<AccountInformationResponse> GetAccountInformationAsync()
    {
        return ExecuteGetAsync<AccountInformationResponse>();
    }

    public Task<LicenseResponse> GetLicenseAsync()
    {
        return ExecuteGetAsync<LicenseResponse>("license");
    }

    public void UpdateCredentials(string deviceKey, string devicePassword)
    {
        _apiRestClient.UpdateCredentials(deviceKey, devicePassword);
    }
}
