/*
 * Quartz job that reads the integer "Id" from the merged job data and sends
 * ExecuteScheduledTaskCommand for it; DisallowConcurrentExecution keeps runs of the same job from
 * overlapping.
 */
using Daldavex.Player.Application.Commands.ScheduledTasks;
using Mediator;
using Quartz;

namespace Daldavex.Player.Infrastructure.Services.Jobs;

[DisallowConcurrentExecution]
internal class TaskScheduleJob : IJob
{
    private IMediator _mediator;

    public TaskScheduleJob(IMediator mediator)
    {
        _mediator = mediator;
    }

    public async Task Execute(IJobExecutionContext context)
    {
        var id = context.MergedJobDataMap.GetIntValue("Id");

        await _mediator.Send(new ExecuteScheduledTaskCommand(id));
    }
}
