/*
 * Applies a changed beat time to the running beat timer task.
 */
using System;
using Daldavex.Player.Application.Services.Infrastructure.Tasks;
using Daldavex.Player.Domain.AggregateModels.Settings.Events;
using Mediator;

namespace Daldavex.Player.Application.DomainEventHandlers.Settings
{
    internal class BeatTimeSettingChangedEventHandler : INotificationHandler<BeatTimeSettingChangedEvent>
    {
        private readonly IBeatTimerTask _beatTask;

        public BeatTimeSettingChangedEventHandler(IBeatTimerTask beatTask)
        {
            _beatTask = beatTask;
        }

        public ValueTask Handle(BeatTimeSettingChangedEvent notification, CancellationToken cancellationToken)
        {
            // BeatTime is read as seconds, so a value of 30 sets a 30-second interval on the
            // timer.
            _beatTask.Interval = TimeSpan.FromSeconds(notification.BeatTime);
            return ValueTask.CompletedTask;
        }
    }
}
