using Daldavex.Player.Domain.AggregateModels.Tasks;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.ScheduledTasks;

/// <summary>
/// A device task that runs at ExecutionDate and moves through TaskStates.
/// </summary>
public class ScheduledTask : Entity, IAggregateRoot
{
    private readonly Dictionary<string, string> _params;

    /// <summary>
    /// Parameterless constructor; _params stays unset here, so storage builds a task it reads back
    /// with the constructor below.
    /// </summary>
    protected ScheduledTask ()
    {
    }

    public ScheduledTask (TaskOperations operation, DateTime executionDate, Dictionary<string, string> taskParams)
    {
        Operation = operation;
        ExecutionDate = executionDate;
        // Stores the caller's dictionary itself, so later changes made through that reference show
        // in Params.
        _params = taskParams;
        // Every new task starts in the New state.
        State = TaskStates.New;
    }

    public int Id { get; private set; }

    public TaskOperations Operation { get; private set; }

    public IReadOnlyDictionary<string, string> Params => _params;

    public DateTime ExecutionDate { get; private set; }

    public TaskStates State { get; private set; }

    /// <summary>
    /// Any transition is accepted; no order between states is enforced here.
    /// </summary>
    public void ChangeState (TaskStates state)
    {
        State = state;
    }
}
