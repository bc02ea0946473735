/*
 * One play record: playlist, item, duration and optional campaign.
 */
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.ProofOfPlayStats;

public class ProofOfPlayStat : Entity, IAggregateRoot
{
    // Constructor for code instantiation
    public ProofOfPlayStat (string playlistId, int itemId, int duration, int? campaignId)
    {
        PlaylistId = playlistId;
        ItemId = itemId;
        Duration = duration;
        CampaignId = campaignId;
        // The time is taken in UTC and stored as formatted text with four fractional-second
        // digits, so Date is a string rather than a DateTime.
        Date = DateTime.UtcNow.ToString ("yyyy'-'MM'-'dd'T'HH':'mm':'ss.ffffzzzz");
    }

    public int Id { get; private set; }
    public string PlaylistId { get; private set; }
    public int ItemId { get; private set; }
    public int Duration { get; private set; }
    public int? CampaignId { get; private set; }
    public string Date { get; private set; }
}
