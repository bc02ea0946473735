/*
 * Keeps the auto-launch scheduled tasks in line with the AutoLaunch setting. When AutoLaunch is
 * on, it enables a logon task that starts the player. If the launcher executable exists, it also
 * enables a repeating time task that runs the launcher. When AutoLaunch is off, it disables both
 * tasks. Each outcome is logged only when the scheduler service reports success.
 */
using System;
using Daldavex.Player.Application.DTOs;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.Settings.Events;
using Mediator;
using SystemScheduledTask = Daldavex.Player.Application.DTOs.SystemScheduledTask;

namespace Daldavex.Player.Application.DomainEventHandlers.Settings
{
    internal class AutoLaunchSettingChangedEventHandler : INotificationHandler<AutoLaunchSettingChangedEvent>
    {
        private readonly IFileStorageService _fileStorageService;
        private readonly ILoggerService _loggerService;
        private readonly ISettingsProviderService _settingsProviderService;
        private readonly ITaskSchedulerService _taskSchedulerService;

        public AutoLaunchSettingChangedEventHandler(IFileStorageService fileStorageService,
            ILoggerService loggerService, ISettingsProviderService settingsProviderService,
            ITaskSchedulerService taskSchedulerService)
        {
            _fileStorageService = fileStorageService;
            _loggerService = loggerService;
            _settingsProviderService = settingsProviderService;
            _taskSchedulerService = taskSchedulerService;
        }

        public ValueTask Handle(AutoLaunchSettingChangedEvent notification, CancellationToken cancellationToken)
        {
            if (notification.AutoLaunch)
            {
                // The startup task runs the player's own executable from its current directory at
                // every logon. It is enabled before the launcher check, so it stays enabled even
                // when the launcher is missing.
                var startupTaskEnabled = _taskSchedulerService.EnableTask(new SystemScheduledTask("Zenvetra-RunOnStartup",
                    SystemScheduledTask.TaskLogonType.InteractiveToken)
                {
                    Actions =
                    [
                        new SystemScheduledTask.Action(_fileStorageService.GetApplicationExecutionPath(), null,
                            _fileStorageService.GetCurrentExecutionDirectory())
                    ],
                    Triggers =
                    [
                        new SystemScheduledTask.Trigger(SystemScheduledTask.Trigger.TriggerType.Logon)
                    ]
                });

                if (startupTaskEnabled)
                {
                    _loggerService.Info("'Zenvetra-RunOnStartup' scheduled task enabled. ");
                }

                var launcherExecutionPath = _fileStorageService.GetLauncherExecutionPath();
                var launcherApplicationExists = _fileStorageService.FileExist(launcherExecutionPath);

                // If the launcher file is missing, only the auto-launch task is skipped, with a
                // warning, and the handler still completes normally.
                if (!launcherApplicationExists)
                {
                    _loggerService.Warn("'Zenvetra-AutoLaunch' scheduled task couldn't be enabled. Launcher application not found. ");
                    return ValueTask.CompletedTask;
                }

                // IdleTime is divided by 60 and rounded up to whole minutes for the repeat
                // interval. For example, 90 gives 1.5, which becomes 2 minutes, and 120 gives
                // exactly 2 minutes.
                var interval = (int)Math.Ceiling(_settingsProviderService.Settings.IdleTime / 60.0);
                var task = new SystemScheduledTask("Zenvetra-AutoLaunch",
                    SystemScheduledTask.TaskLogonType.InteractiveToken)
                {
                    Actions =
                    [
                        new SystemScheduledTask.Action(launcherExecutionPath, null,
                            _fileStorageService.GetLauncherExecutionDirectory())
                    ],
                    Triggers =
                    [
                        new SystemScheduledTask.Trigger(SystemScheduledTask.Trigger.TriggerType.Time,
                            new SystemScheduledTask.Trigger.RepetitionPattern
                            {
                                Interval = TimeSpan.FromMinutes(interval)
                            })
                    ]
                };

                if (_taskSchedulerService.EnableTask(task))
                {
                    _loggerService.Info("'Zenvetra-AutoLaunch' scheduled task enabled. ");
                }

                return ValueTask.CompletedTask;
            }

            // The two tasks are disabled one after the other, and the second call does not depend
            // on the first one succeeding.
            var taskStatus = _taskSchedulerService.DisableTask(new SystemScheduledTask("Zenvetra-RunOnStartup",
                SystemScheduledTask.TaskLogonType.InteractiveToken));

            if (taskStatus)
            {
                _loggerService.Info("'Zenvetra-RunOnStartup' scheduled task disabled. ");
            }

            var autoLaunchTaskStatus = _taskSchedulerService.DisableTask(new SystemScheduledTask("Zenvetra-AutoLaunch",
                SystemScheduledTask.TaskLogonType.InteractiveToken));

            if (autoLaunchTaskStatus)
            {
                _loggerService.Info("'Zenvetra-AutoLaunch' scheduled task disabled. ");
            }

            return ValueTask.CompletedTask;
        }
    }
}
