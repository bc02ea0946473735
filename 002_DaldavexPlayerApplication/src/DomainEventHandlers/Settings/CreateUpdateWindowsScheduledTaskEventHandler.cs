/*
 * Creates or disables the administrative scheduled task that runs the updater with
 * "update-windows", depending on the AutoUpdateWindows setting. If the scheduler call fails, the
 * setting is restored through RestoreAutoUpdateWindows and the collection is handed back to the
 * repository. The daily run time reuses AutoRestartTime. The auto-restart handler disables its own
 * task while this setting is on.
 */
using System;
using System.IO;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.Settings;
using Daldavex.Player.Domain.AggregateModels.Settings.Events;
using Mediator;
using SystemScheduledTask = Daldavex.Player.Application.DTOs.SystemScheduledTask;

namespace Daldavex.Player.Application.DomainEventHandlers.Settings
{
    internal class CreateUpdateWindowsScheduledTaskEventHandler : INotificationHandler<AutoUpdateWindowsChangedEvent>
    {
        private readonly ITaskSchedulerService _schedulerService;
        private readonly ILoggerService _loggerService;
        private readonly IFileStorageService _fileStorageService;
        private readonly ISettingsRepository _settingsRepository;

        public CreateUpdateWindowsScheduledTaskEventHandler(ITaskSchedulerService schedulerService,
            ILoggerService loggerService, IFileStorageService fileStorageService, ISettingsRepository settingsRepository)
        {
            _schedulerService = schedulerService;
            _loggerService = loggerService;
            _fileStorageService = fileStorageService;
            _settingsRepository = settingsRepository;
        }

        public ValueTask Handle(AutoUpdateWindowsChangedEvent notification, CancellationToken cancellationToken)
        {
            if (notification.SettingsCollection.AutoUpdateWindows)
            {
                // A failed enable restores the setting, so the stored value does not claim a task
                // that the scheduler did not create.
                if (!CreateScheduledTask(notification))
                {
                    notification.SettingsCollection.RestoreAutoUpdateWindows();
                    _settingsRepository.Update(notification.SettingsCollection);
                }

                return ValueTask.CompletedTask;
            }

            // A failed disable also restores the setting, keeping it in line with the task that is
            // still registered.
            if (!DisableScheduledTask())
            {
                notification.SettingsCollection.RestoreAutoUpdateWindows();
                _settingsRepository.Update(notification.SettingsCollection);
            }


            return ValueTask.CompletedTask;
        }

        private bool DisableScheduledTask()
        {
            var taskStatus = _schedulerService.DisableAdministrativeTask("Zenvetra-Adm-AutoUpdateWindows");

            if (taskStatus)
            {
                _loggerService.Info("Auto update windows scheduled task disabled.");
            }

            return taskStatus;
        }

        private bool CreateScheduledTask(AutoUpdateWindowsChangedEvent notification)
        {
            // The update task is scheduled from AutoRestartTime in "hour:minutes" form. For
            // example, "02:15" gives a daily start at 02:15 today. A malformed value throws here.
            var times = notification.SettingsCollection.AutoRestartTime.Split(':');
            var hour = int.Parse(times[0]);
            var minutes = int.Parse(times[1]);

            var updaterExecutionPath = _fileStorageService.GetUpdaterApplicationPath();

            var task = new SystemScheduledTask("Zenvetra-Adm-AutoUpdateWindows",
                SystemScheduledTask.TaskLogonType.InteractiveToken)
            {
                Actions =
                [
                    new SystemScheduledTask.Action(".\\Daldavex.Player.Updater.exe",
                        "update-windows",
                        Path.GetDirectoryName(updaterExecutionPath))
                ],
                Triggers =
                [
                    new SystemScheduledTask.Trigger(SystemScheduledTask.Trigger.TriggerType.Daily)
                    {
                        StartDateTime = DateTime.Today + TimeSpan.FromHours(hour) + TimeSpan.FromMinutes(minutes)
                    }
                ]
            };

            var taskStatus = _schedulerService.EnableAdministrativeTask(task);

            if (taskStatus)
            {
                _loggerService.Info(
                    "AutoUpdateWindows scheduled task enabled. Execution time: " +
                    notification.SettingsCollection.AutoRestartTime + " ");
            }

            return taskStatus;
        }
    }
}
