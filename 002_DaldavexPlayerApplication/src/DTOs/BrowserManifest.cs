/*
 * Binds a manifest JSON object to properties through Newtonsoft key attributes; Name, ShortName
 * and Version are required in object initialisers, and a missing manifest_version reads as 0.
 */
using Newtonsoft.Json;

namespace Daldavex.Player.Application.DTOs;

public class BrowserManifest
{
    [JsonProperty("name")]
    public required string Name { get; set; }

    [JsonProperty("short_name")]
    public required string ShortName { get; set; }

    [JsonProperty("manifest_version")]
    public int ManifestVersion { get; set; }

    [JsonProperty("description")]
    public string? Description { get; set; }

    [JsonProperty("version")]
    public required string Version { get; set; }
}
