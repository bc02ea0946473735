/*
 * Carries no data, so each handler reads whatever state it needs.
 */
using Mediator;

namespace Daldavex.Player.Application.Events.Registration;

public class RegistrationCompletedEvent : INotification
{
    public RegistrationCompletedEvent()
    {
    }
}
