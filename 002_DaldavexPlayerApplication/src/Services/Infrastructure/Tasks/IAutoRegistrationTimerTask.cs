/*
 * Extends the base timer task contract with a read-only auto-registration code.
 */
namespace Daldavex.Player.Application.Services.Infrastructure.Tasks;

public interface IAutoRegistrationTimerTask : IBaseTimerTask
{
    string AutoRegistrationCode { get; }
}
