using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.Notifications;

/// <summary>
/// Adds nothing to IRepository; notifications are keyed by string.
/// </summary>
public interface INotificationsRepository : IRepository<string, Notification>
{
}
