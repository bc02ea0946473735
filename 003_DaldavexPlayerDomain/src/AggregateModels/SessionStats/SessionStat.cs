/*
 * One session summary: a date string, a duration and an interaction count, plus its detail
 * entries.
 */
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.SessionStats;

public class SessionStat : Entity, IAggregateRoot
{
    // Constructor for code instantiation
    public SessionStat (string date, int duration, int daldavexInteractions)
    {
        // A fresh GUID per instance, and Details starts empty rather than null.
        Id = Guid.NewGuid ();
        Date = date;
        Duration = duration;
        DaldavexInteractions = daldavexInteractions;
        Details = [];
    }

    public Guid Id { get; private set; }
    public string Date { get; private set; }
    public int Duration { get; private set; }
    public int DaldavexInteractions { get; private set; }
    /// <summary>
    /// A public setter sits beside SetDetails; both simply replace the sequence.
    /// </summary>
    public IEnumerable<SessionStatDetail> Details { get; set; }
    
    public void SetDetails (IEnumerable<SessionStatDetail> details)
    {
        Details = details;
    }
}
