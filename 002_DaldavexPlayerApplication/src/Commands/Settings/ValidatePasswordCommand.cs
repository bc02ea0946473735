/*
 * Mediator request that carries a password to be checked against the settings' lock password.
 */
using Mediator;

namespace Daldavex.Player.Application.Commands.Settings;

public class ValidatePasswordCommand(string password) : IRequest<bool>
{
    public string Password { get; set; } = password;
}
