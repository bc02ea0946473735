/*
 * Declares one asynchronous call that sends a sequence of notification requests and returns
 * nothing.
 */
using Daldavex.Player.Application.DTOs.Api.Notifications;

namespace Daldavex.Player.Application.Services.Infrastructure.Api;

public interface INotificationsService
{
    Task SendNotificationsAsync(IEnumerable<NotificationRequest> notifications);
}
