/*
 * Starts the stats timer task when either content event logging or user event logging is enabled,
 * and stops it when both are off.
 */
using Daldavex.Player.Application.Services.Infrastructure.Tasks;
using Daldavex.Player.Domain.AggregateModels.Settings.Events;
using Mediator;

namespace Daldavex.Player.Application.DomainEventHandlers.Settings
{
    internal class EnableOrDisableStatsTimerTaskEventHandler : INotificationHandler<StatEventsLoggingChangedEvent>
    {
        private readonly IStatsTimerTask _statsTimerTask;

        public EnableOrDisableStatsTimerTaskEventHandler(IStatsTimerTask statsTimerTask)
        {
            _statsTimerTask = statsTimerTask;
        }

        public async ValueTask Handle(StatEventsLoggingChangedEvent notification, CancellationToken cancellationToken)
        {
            // One enabled flag is enough to initialize the timer. It is stopped only when
            // ContentEventsLoggingEnabled and UserEventsLogging are both false.
            if (notification.ContentEventsLoggingEnabled || notification.UserEventsLogging)
            {
                await _statsTimerTask.InitializeAsync(cancellationToken);
            }
            else
            {
                _statsTimerTask.Stop();
            }
        }
    }
}
