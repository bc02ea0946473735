/*
 * Task aggregate: an operation with string parameters and a TaskId; the constructor always sets
 * State to New, and ChangeState replaces the state without checking transitions.
 */
using System.Collections.Generic;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.Tasks;

public class Task : Entity, IAggregateRoot {
    private readonly Dictionary<string, string> _params;

    protected Task() { }

    public Task(string taskId, TaskOperations operation, Dictionary<string, string> taskParams) {
        TaskId = taskId;
        Operation = operation;
        // The caller's dictionary is stored by reference, so later changes to it show through
        // Params.
        _params = taskParams;
        State = TaskStates.New;
    }

    public string TaskId { get; private set; }

    public TaskOperations Operation { get; private set; }

    public TaskStates State { get; private set; }

    public IReadOnlyDictionary<string, string> Params => _params;

    public void ChangeState(TaskStates state) {
        State = state;
    }
}
