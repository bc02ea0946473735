/*
 * Notification aggregate holding an event id, an event date string and an optional parameter map.
 * Each construction gets a fresh Guid string as its Id, and EventParams stays null until it is
 * set.
 */
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.Notifications;

public partial class Notification : Entity, IAggregateRoot
{
    /// <summary>
    /// Chains to the main constructor, so this path also gets a new Id.
    /// </summary>
    public Notification() : this(string.Empty, string.Empty)
    {
    }

    public Notification(string eventId, string eventDate)
    {
        Id = Guid.NewGuid().ToString();
        EventId = eventId;
        EventDate = eventDate;
    }

    public string Id { get; private set; }
    public string EventId { get; private set; }
    public string EventDate { get; private set; }

    public Dictionary<string, string> EventParams { get; set; }

    public void SetParameters(Dictionary<string, string> eventParams)
    {
        EventParams = eventParams;
    }
}
