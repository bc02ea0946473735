namespace Daldavex.Player.Application.Services.Infrastructure.Tasks;

/// <summary>
/// Adds no members to IBaseTimerTask; only the type tells this task apart.
/// </summary>
public interface INetworkStateTimerTask : IBaseTimerTask
{
}
