/*
 * Checks every HTTP response for a 401 Unauthorized status on a registered device. When the error
 * body reports wrong API credentials, it clears the stored license by sending ClearLicenseCommand
 * through the mediator. All other responses pass through untouched.
 */
using System.Net;
using Daldavex.Player.Application.Commands.Settings;
using Daldavex.Player.Application.DTOs.Api;
using Daldavex.Player.Application.Extensions;
using Daldavex.Player.Application.Services;
using Mediator;
using RestSharp.Interceptors;

namespace Daldavex.Player.Infrastructure.Services.Api;

public class AuthorizationExceptionInterceptor(
    ISettingsProviderService settingsProviderService,
    IMediator mediator)
    : Interceptor
{
    public override async ValueTask AfterHttpRequest(HttpResponseMessage responseMessage, CancellationToken cancellationToken)
    {
        if (responseMessage.StatusCode == HttpStatusCode.Unauthorized)
        {
            // On an unregistered device, a 401 ends here and the body is never read.
            if (!settingsProviderService.PrivateSettings.IsRegistered)
            {
                return;
            }
            
            var responseContent = await responseMessage.Content.ReadAsStringAsync(cancellationToken);
            var errorResponse = responseContent.DeserializeJson<ErrorResponse>();
            // If the body yields no ErrorResponse, the null-conditional result is null and nothing
            // is cleared.
            if (errorResponse?.Message == "WrongApiCredentials")
            {
                var command = new ClearLicenseCommand();
                await mediator.Send(command, cancellationToken);
            }
        }
    }
}
