/*
 * Fixed set of four trigger kinds with ids 0 to 3, kept in AllTriggerTypes.
 */
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.ProofOfDisplayEvidences;

public class ProofOfDisplayTriggerType : Enumeration<int>
{
    private ProofOfDisplayTriggerType(int id, string name) : base(id, name) { }

    public static List<ProofOfDisplayTriggerType> AllTriggerTypes { get; } =
    [
        AppStartup,
        Interval,
        ChannelVersionChange,
        OnDemand
    ];

    /// <summary>
    /// Each of these properties returns a new instance on every read rather than a shared one.
    /// </summary>
    public static ProofOfDisplayTriggerType AppStartup =>
        new(0, "AppStartup");
    public static ProofOfDisplayTriggerType Interval =>
        new(1, "Interval");
    public static ProofOfDisplayTriggerType ChannelVersionChange =>
        new(2, "ChannelVersionChange");
    public static ProofOfDisplayTriggerType OnDemand =>
        new(3, "OnDemand");

    /// <summary>
    /// Returns the first listed type whose Id equals id; for example, From(2) gives
    /// ChannelVersionChange. Any id outside 0 to 3 makes First throw InvalidOperationException.
    /// </summary>
    public static ProofOfDisplayTriggerType From(int id) =>
        AllTriggerTypes.First(triggerType => triggerType.Id.Equals(id));
}
