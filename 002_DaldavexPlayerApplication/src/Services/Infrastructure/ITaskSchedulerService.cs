/*
 * Declares enabling and disabling of system scheduled tasks, with separate administrative
 * variants; the administrative disable takes only a name, and every method returns a boolean.
 */
using Daldavex.Player.Application.DTOs;

namespace Daldavex.Player.Application.Services.Infrastructure;

public interface ITaskSchedulerService
{
    bool EnableTask(SystemScheduledTask systemScheduledTask);
    bool DisableTask(SystemScheduledTask systemScheduledTask);
    bool EnableAdministrativeTask(SystemScheduledTask systemScheduledTask);
    bool DisableAdministrativeTask(string name);
}
