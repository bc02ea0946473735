/*
 * Mediator request that carries an auto-registration code and is answered with an
 * AutoRegistrationResponse.
 */
using Mediator;

namespace Daldavex.Player.Application.Commands.Registration;

public class AutoRegistrationCommand(string autoRegistrationCode) : IRequest<AutoRegistrationResponse>
{
    public string AutoRegistrationCode { get; private set; } = autoRegistrationCode;
}
