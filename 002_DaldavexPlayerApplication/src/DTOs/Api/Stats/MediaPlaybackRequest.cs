/*
 * An immutable playback record whose values are all set by the primary constructor and serialized
 * with snake_case keys through Newtonsoft attributes.
 */
using Newtonsoft.Json;

namespace Daldavex.Player.Application.DTOs.Api.Stats;

public class MediaPlaybackRequest(
    string installationId,
    string campaignId,
    string campaignName,
    string playlistId,
    string playlistName,
    string mediaId,
    string mediaName)
{
    /// <summary>
    /// These attribute strings set the JSON keys, so renaming a C# property leaves the payload
    /// unchanged, but editing one of these strings changes it.
    /// </summary>
    [JsonProperty("installation_id")]
    public string InstallationId { get; } = installationId;

    /// <summary>
    /// Only InstallationId is declared non-nullable; this and the other five are nullable strings.
    /// </summary>
    [JsonProperty("campaign_id")]
    public string? CampaignId { get; } = campaignId;

    [JsonProperty("campaign_name")]
    public string? CampaignName { get; } = campaignName;

    [JsonProperty("playlist_id")]
    public string? PlaylistId { get; } = playlistId;

    [JsonProperty("playlist_name")]
    public string? PlaylistName { get; } = playlistName;

    [JsonProperty("media_id")]
    public string? MediaId { get; } = mediaId;

    [JsonProperty("media_name")]
    public string? MediaName { get; } = mediaName;
}
