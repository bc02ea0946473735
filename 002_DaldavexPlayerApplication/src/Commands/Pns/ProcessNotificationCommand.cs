using Daldavex.Player.Application.DTOs.Pns;

namespace Daldavex.Player.Application.Commands.Pns;

/// <summary>
/// Carries one message received from the push notification service.
/// </summary>
public class ProcessNotificationCommand(Notification notification) : IRequest
{
    public Notification Notification { get; } = notification;
}
