using System.Security.Principal;
using Daldavex.Player.Application.DTOs;
using Daldavex.Player.Application.Services.Infrastructure;
using Microsoft.Win32.TaskScheduler;
using TaskLogonType = Microsoft.Win32.TaskScheduler.TaskLogonType;
using TriggerType = Daldavex.Player.Application.DTOs.SystemScheduledTask.Trigger.TriggerType;

namespace Daldavex.Player.Infrastructure.Services;

/// <summary>
/// Creates and removes tasks in the root folder of the Windows Task Scheduler. Every failure,
/// including missing rights, is logged and reported as false.
/// </summary>
public class TasksSchedulerService : ITaskSchedulerService
{
    private readonly ILoggerService _loggerService;

    public TasksSchedulerService(ILoggerService loggerService)
    {
        _loggerService = loggerService;
    }

    public bool EnableTask(SystemScheduledTask systemScheduledTask)
    {
        return RegisterTask(systemScheduledTask, TaskRunLevel.LUA);
    }

    /// <summary>
    /// Disabling removes the task; a task that is not there counts as disabled.
    /// </summary>
    public bool DisableTask(SystemScheduledTask systemScheduledTask)
    {
        return DeleteTask(systemScheduledTask.Name);
    }

    /// <summary>
    /// Runs with highest privileges, which only an elevated player may register.
    /// </summary>
    public bool EnableAdministrativeTask(SystemScheduledTask systemScheduledTask)
    {
        return RegisterTask(systemScheduledTask, TaskRunLevel.Highest);
    }

    public bool DisableAdministrativeTask(string name)
    {
        return DeleteTask(name);
    }

    private bool RegisterTask(SystemScheduledTask systemScheduledTask, TaskRunLevel runLevel)
    {
        try
        {
            using var taskService = new TaskService();
            var definition = taskService.NewTask();
            using var identity = WindowsIdentity.GetCurrent();
            var userId = identity.Name;

            // The DTO's logon type copies this library's values one to one.
            var logonType = (TaskLogonType)(int)systemScheduledTask.LogonType;
            definition.Principal.UserId = userId;
            definition.Principal.LogonType = logonType;
            definition.Principal.RunLevel = runLevel;

            // The player runs for days on mains or battery: no time limit, no battery rules.
            definition.Settings.ExecutionTimeLimit = TimeSpan.Zero;
            definition.Settings.DisallowStartIfOnBatteries = false;
            definition.Settings.StopIfGoingOnBatteries = false;
            definition.Settings.StartWhenAvailable = true;

            foreach (var action in systemScheduledTask.Actions)
            {
                definition.Actions.Add(new ExecAction(action.Command, action.Arguments, action.ExecutionDirectory));
            }

            foreach (var trigger in systemScheduledTask.Triggers)
            {
                definition.Triggers.Add(CreateTrigger(trigger, userId));
            }

            taskService.RootFolder.RegisterTaskDefinition(systemScheduledTask.Name, definition,
                TaskCreation.CreateOrUpdate, userId, null, logonType);

            return true;
        }
        catch (Exception ex)
        {
            _loggerService.Error($"Registering scheduled task '{systemScheduledTask.Name}'", ex);
            return false;
        }
    }

    private bool DeleteTask(string name)
    {
        try
        {
            using var taskService = new TaskService();
            taskService.RootFolder.DeleteTask(name, false);
            return true;
        }
        catch (Exception ex)
        {
            _loggerService.Error($"Deleting scheduled task '{name}'", ex);
            return false;
        }
    }

    /// <summary>
    /// A trigger without a start time starts now; Daily repeats every day at its start time.
    /// </summary>
    private static Trigger CreateTrigger(SystemScheduledTask.Trigger trigger, string userId)
    {
        var startBoundary = trigger.StartDateTime ?? DateTime.Now;

        Trigger result = trigger.Type switch
        {
            TriggerType.Daily => new DailyTrigger(1),
            TriggerType.Weekly => new WeeklyTrigger(),
            TriggerType.Monthly => new MonthlyTrigger(),
            TriggerType.Logon => new LogonTrigger { UserId = trigger.UseCurrentUser ? userId : null },
            _ => new TimeTrigger()
        };
        result.StartBoundary = startBoundary;

        if (trigger.Repetition != null)
        {
            // A zero duration repeats the task indefinitely.
            result.Repetition.Interval = trigger.Repetition.Interval;
            result.Repetition.Duration = trigger.Repetition.Duration;
            result.Repetition.StopAtDurationEnd = trigger.Repetition.StopAtDurationEnd;
        }

        return result;
    }
}
