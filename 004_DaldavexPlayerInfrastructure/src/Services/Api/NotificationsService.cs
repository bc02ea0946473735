/*
 * Posts notifications to the v2/notifications base path. The reply is read as a bool but
 * discarded, so callers only wait for the request to finish.
 */
using Daldavex.Player.Application.DTOs.Api.Notifications;
using Daldavex.Player.Application.Services.Infrastructure.Api;

namespace Daldavex.Player.Infrastructure.Services.Api;

internal class NotificationsService(IApiRestClient apiRestClient) 
    : ApiRestClientService(apiRestClient, BaseUrl), INotificationsService
{
    private new const string BaseUrl = "v2/notifications";
    
    public async Task SendNotificationsAsync(IEnumerable<NotificationRequest> notifications)
    {
        await ExecutePostAsync<IEnumerable<NotificationRequest>, bool>(notifications);
    }
}
