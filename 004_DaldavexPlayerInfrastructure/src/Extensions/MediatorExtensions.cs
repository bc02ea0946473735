/*
 * Publishes each notification through the mediator in order, awaiting each one before the next; a
 * null collection publishes nothing.
 */
using Mediator;

namespace Daldavex.Player.Infrastructure.Extensions
{
    public static class MediatorExtensions
    {
        public static async Task PublishManyAsync(
            this IMediator mediator,
            IReadOnlyCollection<INotification> notifications,
            CancellationToken cancellationToken)
        {
            if (notifications is null)
            {
                return;
            }

            foreach (var notification in notifications)
            {
                // If a handler throws, the loop stops and the remaining notifications are not
                // published.
                await mediator.Publish(notification, cancellationToken);
            }
        }
    }
}
