/*
 * Smart enumeration of task states with ids 0 to 5. The constructor takes a short that widens to
 * the int key, and From looks the state up in AllTaskStates, throwing InvalidOperationException
 * for an unknown id such as 6.
 */
using System.Collections.Generic;
using System.Linq;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.Tasks;

public class TaskStates : Enumeration<int> {
    private TaskStates(short id, string name) : base(id, name) { }

    /// <summary>
    /// New, id 0, is the state that Task's constructor assigns.
    /// </summary>
    public static TaskStates New => new(0, nameof(New));
    public static TaskStates Done => new(1, nameof(Done));
    public static TaskStates Incomplete => new(2, nameof(Incomplete));
    public static TaskStates Unsupported => new(3, nameof(Unsupported));
    public static TaskStates Expired => new(4, nameof(Expired));
    public static TaskStates InProgress => new(5, nameof(InProgress));

    public static List<TaskStates> AllTaskStates { get; } = [New, Done, Incomplete, Unsupported, Expired, InProgress];

    public static TaskStates From(int id) {
        return AllTaskStates.First(taskState => taskState.Id.Equals(id));
    }
}
