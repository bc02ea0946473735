/*
 * A RestSharp client whose device key and password can be replaced.
 */
using RestSharp;

namespace Daldavex.Player.Infrastructure.Services.Api
{
    public interface IApiRestClient : IRestClient
    {
        void UpdateCredentials(string deviceKey, string devicePassword);
    }
}
