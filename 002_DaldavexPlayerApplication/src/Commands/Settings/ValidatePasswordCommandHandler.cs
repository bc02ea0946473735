/*
 * Answers whether the given password exactly equals the lock password currently held by the
 * settings provider, using case-sensitive ordinal string equality.
 */
using Daldavex.Player.Application.Services;
using Mediator;

namespace Daldavex.Player.Application.Commands.Settings;

internal class ValidatePasswordCommandHandler(ISettingsProviderService settingsProviderService) : IRequestHandler<ValidatePasswordCommand, bool>
{
    public ValueTask<bool> Handle(ValidatePasswordCommand request, CancellationToken cancellationToken)
    {
        return ValueTask.FromResult(settingsProviderService.Settings.LockPassword == request.Password);
    }
}
