/*
 * Stores Notification aggregates through the shared AggregateContext, keyed by string. This type
 * adds nothing to BaseRepository.
 */
using Daldavex.Player.Domain.AggregateModels.Notifications;
using Daldavex.Player.Infrastructure.AggregateDataContext;
using Daldavex.Player.Infrastructure.SeedWork;

namespace Daldavex.Player.Infrastructure.AggregateRepositories
{
    internal class NotificationsRepository : BaseRepository<string, Notification>, INotificationsRepository
    {
        public NotificationsRepository(AggregateContext db) : base(db)
        {
        }
    }
}
