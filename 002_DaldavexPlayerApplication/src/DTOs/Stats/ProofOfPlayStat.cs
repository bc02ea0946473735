/*
 * Proof-of-play record for a playlist item, with its duration and an optional campaign.
 */
using System.Text.Json.Serialization;

namespace Daldavex.Player.Application.DTOs.Stats;

public class ProofOfPlayStat
{
    public required string PlaylistId { get; set; }
    public int ItemId { get; set; }
    public int Duration { get; set; }
    public int? CampaignId { get; set; }
}

/// <summary>
/// Adds a Date string to the base record, and only this request form carries a timestamp.
/// </summary>
public class ProofOfPlayStatRequest : ProofOfPlayStat
{
    public string? Date { get; set; }
}
