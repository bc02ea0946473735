/*
 * Fills in device-local URLs on a playlist DTO, using its domain model as the source. Media ids
 * become paths under the storage media directory. Label font families become font file paths. Web
 * app ids become entry-point URLs with item parameters appended. ::token:: placeholders in
 * explicit URLs and label text become device values. Resolve gathers the control trees of every
 * item plus the parent and menu templates, then runs three passes that change the destination in
 * place. Media and font lookups are linear searches over the source's multimedia list, and the
 * repository is queried once for each web app control with a valid id.
 */
using System.Text.RegularExpressions;
using Daldavex.Player.Application.DTOs.Api.Templates.Controls;
using Daldavex.Player.Application.DTOs.Playlists;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.Media;
using Daldavex.Player.Domain.AggregateModels.WebApps;
using Label = Daldavex.Player.Application.DTOs.Api.Templates.Controls.Label;
using MediaResource = Daldavex.Player.Domain.AggregateModels.Playlists.MediaResource;
using PlaylistItem = Daldavex.Player.Application.DTOs.Playlists.Item;
using ModelPlaylistItem = Daldavex.Player.Domain.AggregateModels.Playlists.Item;
using ModelPlaylist = Daldavex.Player.Domain.AggregateModels.Playlists.Playlist;

namespace Daldavex.Player.Application.Services;

internal sealed class PlaylistMediaUrlResolutionService(
    IFileStorageService fileStorageService,
    ISystemService systemService, 
    ISettingsProviderService settingsProviderService,
    INetworkService networkService,
    IWebAppsRepository webAppsRepository) : IPlaylistMediaUrlResolutionService
{
    /// <summary>
    /// Only destination is written; source is only read for its multimedia, items and item
    /// parameters.
    /// </summary>
    public void Resolve(ModelPlaylist source, Playlist destination)
    {
        // A null Items list becomes an empty list, so template controls are still processed when a
        // playlist has no items.
        var allControls = destination.Items?.Select(item => item.Controls).ToList() 
                          ?? [];
        
        if (destination.ParentTemplate?.Controls != null)
        {
            allControls.Add(destination.ParentTemplate.Controls);
        }
        
        if (destination.MenuTemplate?.Controls != null)
        {
            allControls.Add(destination.MenuTemplate.Controls);
        }
        
        // The three passes write separate fields: media and font URLs plus label text, then web
        // app URLs, then label EndAdvance.
        UpdateControls(source.Multimedia, allControls);
        UpdateWebAppUrls(source.Items, destination);
        UpdateLabelsWithEndAdvance(destination.Items);
    }

    private void UpdateControls(List<MediaResource> multimedia, IEnumerable<TemplateRoot>? controls)
    {
        // A null multimedia list leaves every media URL, font URL and label value as it was, not
        // cleared.
        if (controls is null || multimedia is null)
        {
            return;
        }

        foreach (var control in controls)
        {
            UpdateBackgroundMediaUrl(multimedia, control);
            UpdateImageMediaUrl(multimedia, control.Images);
            UpdateVideoMediaUrl(multimedia, control.Videos);
            UpdateButtonMediaUrl(multimedia, control.Buttons);
            UpdateMediaSliderMediaUrl(multimedia, control.MediaSliders);
            UpdateLabelFontUrl(multimedia, control.Labels);
        }
    }

    private void UpdateWebAppUrls(List<ModelPlaylistItem> sourceItems, Playlist destination)
    {
        if (destination.Items is not null)
        {
            foreach (var item in destination.Items)
            {
                // Parameters come from the first source item whose ItemId matches. With no match,
                // parameters stay null and the URL gets no query string.
                var parameters = sourceItems?.FirstOrDefault(sourceItem => sourceItem.ItemId == item.ItemId)
                    ?.Parameters;
                UpdateWebAppUrl(item.Controls.WebApps, parameters);
            }
        }

        // Template web apps are never given item parameters.
        if (destination.ParentTemplate?.Controls != null)
            UpdateWebAppUrl(destination.ParentTemplate.Controls.WebApps, null);

        if (destination.MenuTemplate?.Controls != null)
            UpdateWebAppUrl(destination.MenuTemplate.Controls.WebApps, null);
    }

    private void UpdateWebAppUrl(IEnumerable<DTOs.Api.Templates.Controls.WebApp>? webApps,
        List<Dictionary<string, string>>? parameters)
    {
        if (webApps is null)
            return;

        foreach (var webApp in webApps)
        {
            // Ids that are empty or not a Guid are skipped, leaving the control's existing Url
            // unchanged.
            if (string.IsNullOrEmpty(webApp.WebAppId) || !Guid.TryParse(webApp.WebAppId, out var id))
                continue;

            var webAppEntity = webAppsRepository.GetSingleById(id);

            // Only apps that have an entry point and whose download has finished get a URL; any
            // other app keeps its current Url.
            if (webAppEntity?.EntryPointPath is not null && webAppEntity.DownloadState.Equals(DownloadStates.Downloaded))
            {
                var rootUri = new Uri(webAppEntity.EntryPointPath);
                // AbsoluteUri gives the entry point in escaped URI form before parameters are
                // appended.
                var rootUrl = rootUri.AbsoluteUri;
                webApp.Url = BuildUrlWithParameters(rootUrl, parameters);
            }
        }
    }

    // Build a complete url with the parameters as query string, ensuring URI escape.
    private static string BuildUrlWithParameters(string url, List<Dictionary<string, string>>? parameters)
    {
        if (parameters is null || parameters.Count == 0)
            return url;

        // Later dictionaries override earlier ones for the same key, and empty values are dropped.
        // For example, [{a=1,b=""},{a=2}] merges to a=2 and yields url?a=2.
        var combinedParameters = new Dictionary<string, string>();

        foreach (var paramSet in parameters)
        {
            foreach (var (key, value) in paramSet)
            {
                combinedParameters[key] = value;
            }
        }

        var parameterString = string.Join("&", combinedParameters
            .Where(pair => pair.Value != string.Empty)
            .Select(pair => $"{Uri.EscapeDataString(pair.Key)}={Uri.EscapeDataString(pair.Value)}"));

        // When every value is empty there is nothing to append, so no bare separator is added.
        if (parameterString.Length == 0)
            return url;

        // An existing query string is extended with & instead of starting a second ?.
        var separator = url.Contains("?", StringComparison.Ordinal) ? "&" : "?";
        return url + separator + parameterString;
    }
    
    private void UpdateMediaSliderMediaUrl(List<MediaResource> multimedia, IEnumerable<MediaSlider>? mediaSliders)
    {
        if (mediaSliders is not null)
        {
            foreach (var media in mediaSliders.SelectMany(mediaSlider => mediaSlider.Media))
            media.MediaUrl = BuildMediaUrl(multimedia, media.MediaId);
        }
    }

    private void UpdateButtonMediaUrl(List<MediaResource> multimedia, IEnumerable<DTOs.Api.Templates.Controls.Button>? buttons)
    {
        if (buttons is not null)
        {
            foreach (var button in buttons)
            {
                // PressedMediaUrl always comes from the media id; only MediaUrl can be overridden
                // by an explicit Url.
                button.PressedMediaUrl = BuildMediaUrl(multimedia, button.PressedMediaId);
                if (!string.IsNullOrWhiteSpace(button.Url))
                {
                    // A non-blank Url takes precedence over MediaId and has its ::token::
                    // placeholders replaced.
                    button.MediaUrl = ReplaceVariable(button.Url);
                }
                else
                {
                    button.MediaUrl = BuildMediaUrl(multimedia, button.MediaId);
                }
            }
        }
    }

    private void UpdateImageMediaUrl(List<MediaResource> multimedia, IEnumerable<DTOs.Api.Templates.Controls.Image>? images)
    {
        if (images == null)
        {
            return;
        }

        foreach (var image in images)
        {
            if (!string.IsNullOrWhiteSpace(image.Url))
            {
                image.MediaUrl = ReplaceVariable(image.Url);
            }
            else
            {
                image.MediaUrl = BuildMediaUrl(multimedia, image.MediaId);
            }
        }
    }

    private void UpdateVideoMediaUrl(List<MediaResource> multimedia, IEnumerable<Video>? videos)
    {
        if (videos == null)
        {
            return;
        }

        foreach (var video in videos)
        {
            // Videos have no Url override and always resolve from MediaId.
            video.MediaUrl = BuildMediaUrl(multimedia, video.MediaId);
        }
    }

    private void UpdateBackgroundMediaUrl(List<MediaResource> multimedia, TemplateRoot control)
    {
        if (control.Background is not null)
        {
            control.Background.MediaUrl = BuildMediaUrl(multimedia, control.Background.MediaId);
        }
    }

    /// <summary>
    /// Returns the file path for mediaId, or an empty string when the id is empty or unknown, or
    /// when its resource has no FullName. The match compares the string form of MultimediaId to
    /// mediaId exactly, so format and casing must agree.
    /// </summary>
    private string BuildMediaUrl(List<MediaResource> multimedia, string? mediaId)
    {
        if (string.IsNullOrEmpty(mediaId))
        {
            return string.Empty;
        }
        
        var mediaFilename = multimedia.FirstOrDefault(media => media.MultimediaId.ToString() == mediaId)?.FullName;

        if(!string.IsNullOrEmpty(mediaFilename))
        {
            return Path.Combine(fileStorageService.GetMediaDirectory(), mediaFilename);
        }
        return string.Empty;
    }

    private void UpdateLabelFontUrl(List<MediaResource> multimedia, IEnumerable<Label>? labels)
    {
        if (labels is null)
        {
            return;
        }

        foreach (var label in labels)
        {
            // Fonts are matched by Name against FontFamily, limited to resources whose MediaType
            // contains "font"; the first match wins. With no match the file name is empty, and
            // FontUrl is just the media directory.
            var mediaFilename =
                multimedia.FirstOrDefault(media => media.Name == label.FontFamily && media.MediaType.Contains("font"))?.FullName ?? string.Empty;
            // Each backslash in the combined path is replaced with two forward slashes.
            label.FontUrl = Path.Combine(fileStorageService.GetMediaDirectory(), mediaFilename).Replace("\\", "//");
            if (label.Value is not null)
            {
                label.Value = ReplaceVariable(label.Value);
            }
        }
    }

    /// <summary>
    /// Blank input is returned as is. Only the nine listed lower-case tokens wrapped in double
    /// colons are replaced. For example, "w=::width::&amp;x=::foo::" becomes "w=1920&amp;x=::foo::"
    /// when DisplayWidth is 1920. A null device name, IP or MAC becomes an empty string.
    /// </summary>
    private string ReplaceVariable(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return value;
        }

        return Regex.Replace(value, @"::(serial|platform|model|manufacturer|name|width|height|ip|mac)::", match =>
        {
            return match.Value switch
            {
                "::serial::" => systemService.Serial,
                "::platform::" => systemService.Platform,
                "::model::" => systemService.Model,
                "::manufacturer::" => systemService.Manufacturer,
                "::name::" => settingsProviderService.Settings.DeviceName ?? string.Empty,
                "::width::" => systemService.DisplayWidth.ToString(),
                "::height::" => systemService.DisplayHeight.ToString(),
                "::ip::" => networkService.NetworkIp ?? string.Empty,
                "::mac::" => networkService.NetworkMac ?? string.Empty,
                _ => match.Value,
            };
        });
    }
    
    /// <summary>
    /// Turns each positive EndAdvance from an offset before the item's end into a time from its
    /// start. For example, Duration 30 with EndAdvance 5 becomes 25. Labels with zero or negative
    /// EndAdvance are left alone.
    /// </summary>
    private static void UpdateLabelsWithEndAdvance(List<PlaylistItem>? items)
    {
        if (items == null)
        {
            return;
        }
        
        foreach (var item in items.Where(item => item.Controls.Labels != null))
        {
            item.Controls.Labels?.Where(label => label.EndAdvance > 0).ToList().ForEach(label => 
            {
                label.EndAdvance = item.Duration - label.EndAdvance;
            });
        }
    }
}
