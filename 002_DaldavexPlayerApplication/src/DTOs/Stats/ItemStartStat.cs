/*
 * Marks the start of a playlist item, with an optional campaign.
 */
using System.Text.Json.Serialization;

namespace Daldavex.Player.Application.DTOs.Stats;

public class ItemStartStat
{
    public required string PlaylistId { get; set; }
    public int ItemId { get; set; }
    public int? CampaignId { get; set; }
}
