/*
 * Enables a daily restart task at AutoRestartTime when auto-restart is on and automatic Windows
 * updates are off. In every other case it disables that task. A log line is written only when the
 * scheduler call reports success.
 */
using System;
using Daldavex.Player.Application.DTOs;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.Settings.Events;
using Mediator;
using SystemScheduledTask = Daldavex.Player.Application.DTOs.SystemScheduledTask;

namespace Daldavex.Player.Application.DomainEventHandlers.Settings
{
    internal class AutoRestartSettingChangedEventHandler : INotificationHandler<AutoRestartSettingChangedEvent>
    {
        private readonly ILoggerService _loggerService;
        private readonly ITaskSchedulerService _taskSchedulerService;

        public AutoRestartSettingChangedEventHandler(ILoggerService loggerService,
            ITaskSchedulerService taskSchedulerService)
        {
            _loggerService = loggerService;
            _taskSchedulerService = taskSchedulerService;
        }

        public ValueTask Handle(AutoRestartSettingChangedEvent notification, CancellationToken cancellationToken)
        {
            // With AutoUpdateWindows on, the restart task is disabled even if AutoRestart is true.
            if (notification.SettingsCollection is { AutoRestart: true, AutoUpdateWindows: false })
            {
                // AutoRestartTime is split on ':' into hour and minutes, so "03:30" gives 3 and
                // 30. A value with no ':' or a non-numeric part throws here.
                var times = notification.SettingsCollection.AutoRestartTime.Split(':');
                var hour = int.Parse(times[0]);
                var minutes = int.Parse(times[1]);

                var task = new SystemScheduledTask("Zenvetra-AutoRestart",
                    SystemScheduledTask.TaskLogonType.InteractiveToken)
                {
                    Actions =
                    [
                        new SystemScheduledTask.Action("shutdown", "-f -r -t 0 -d p:2:4", null)
                    ],
                    Triggers =
                    [
                        new SystemScheduledTask.Trigger(SystemScheduledTask.Trigger.TriggerType.Daily)
                        {
                            // The first run is set to today at the parsed time, for example today
                            // plus 3 hours and 30 minutes, and the daily trigger repeats it from
                            // there.
                            StartDateTime = DateTime.Today + TimeSpan.FromHours(hour) + TimeSpan.FromMinutes(minutes)
                        }
                    ]
                };

                if (_taskSchedulerService.EnableTask(task))
                {
                    _loggerService.Info("Auto-restart scheduled task enabled. Execution time: " +
                                        notification.SettingsCollection.AutoRestartTime + " ");
                }

                return ValueTask.CompletedTask;
            }

            var taskStatus = _taskSchedulerService.DisableTask(new SystemScheduledTask("Zenvetra-AutoRestart",
                SystemScheduledTask.TaskLogonType.InteractiveToken));

            if (taskStatus)
            {
                _loggerService.Info("Auto-restart scheduled task disabled.");
            }

            return ValueTask.CompletedTask;
        }
    }
}
