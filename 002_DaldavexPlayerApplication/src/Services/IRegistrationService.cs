/*
 * Exposes registration state as a flag and its negation, along with calls to initialize, request
 * registration with an optional simplified code, and report completion.
 */
namespace Daldavex.Player.Application.Services;

public interface IRegistrationService
{
    bool IsRegistered { get; }
    bool IsNotRegistered { get; }
    Task InitializeAsync(CancellationToken cancellationToken = default);
    Task RequestRegistrationAsync(string autoRegistrationCode, string? simplifiedCode = null);
    Task NotifyRegistrationCompletedAsync(CancellationToken cancellationToken);
}
