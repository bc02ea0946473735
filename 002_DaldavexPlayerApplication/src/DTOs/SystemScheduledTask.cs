/*
 * Describes an operating-system scheduled task as plain data: a name, a logon type, and lists of
 * actions and triggers, where each trigger may carry a repetition pattern.
 */
namespace Daldavex.Player.Application.DTOs;

public class SystemScheduledTask
{
    /// <summary>
    /// Both lists start empty rather than null, so callers can add actions and triggers straight
    /// after construction.
    /// </summary>
    public SystemScheduledTask(string name, TaskLogonType taskLogonType)
    {
        this.Name = name;
        this.Actions = new List<Action>();
        this.Triggers = new List<Trigger>();
        this.LogonType = taskLogonType;
    }

    public string Name { get; set; }

    public IList<Action> Actions { get; set; }

    public IList<Trigger> Triggers { get; set; }

    public TaskLogonType LogonType { get; set; }

    public class Action
    {
        public Action(string command, string? arguments = null, string? executionDirectory = null)
        {
            this.Command = command;
            this.Arguments = arguments;
            this.ExecutionDirectory = executionDirectory;
        }

        /// <summary>
        /// The command is fixed once built, while the arguments and working directory may be
        /// changed later or left null.
        /// </summary>
        public string Command { get; }

        public string? Arguments { get; set; }

        public string? ExecutionDirectory { get; set; }
    }

    public class Trigger
    {
        public Trigger(
            TriggerType type,
            RepetitionPattern? repetition = null)
        {
            this.Type = type;
            this.Repetition = repetition;
            // Every new trigger defaults to running as the current user; callers must clear the
            // flag after construction to change that.
            this.UseCurrentUser = true;
        }

        public enum TriggerType
        {
            Time,
            Daily,
            Weekly,
            Monthly,
            Once,
            Logon
        }

        public TriggerType Type { get; }

        public RepetitionPattern? Repetition { get; }

        /// <summary>
        /// Left null unless set after construction, since the constructor only takes the type and
        /// repetition.
        /// </summary>
        public DateTime? StartDateTime { get; set; }

        public bool UseCurrentUser { get; set; }

        public class RepetitionPattern
        {
            public TimeSpan Interval { get; set; }

            public TimeSpan Duration { get; set; }

            public bool StopAtDurationEnd { get; set; }
        }
    }

    /// <summary>
    /// The explicit values keep each logon type's integer fixed even if members are reordered.
    /// </summary>
    public enum TaskLogonType
    {
        None = 0,
        Password = 1,
        S4U = 2,
        InteractiveToken = 3,
        Group = 4,
        ServiceAccount = 5,
        InteractiveTokenOrPassword = 6
    }
}
