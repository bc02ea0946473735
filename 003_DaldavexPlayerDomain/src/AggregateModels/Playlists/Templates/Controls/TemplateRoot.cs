/*
 * Root of a screen template: its size, name, background, data sources and one nullable list per
 * control kind. UpdateInteractions attaches interaction settings to labels, images, buttons and
 * videos by Id. GetMediaIds gathers every media id the template refers to. Both methods skip any
 * list that is null.
 */
namespace Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls;

public class TemplateRoot
{
    public int Width { get; set; }
    public int Height { get; set; }
    public string Name { get; set; }
    public Background Background { get; set; }
    public List<DataSource> DataSources { get; set; }
    public List<Label> Labels { get; set; }
    public List<Image> Images { get; set; }
    public List<Button> Buttons { get; set; }
    public List<Video> Videos { get; set; }
    public List<InputSource> InputSources { get; set; }
    public List<MediaSlider> MediaSliders { get; set; }
    public List<YoutubeVideo> YoutubeVideos { get; set; }
    public List<WebView> WebViews { get; set; }
    public List<WebApp> WebApps { get; set; }
    public List<QueueViewer> QueueViewers { get; set; }
    public List<QueueViewerV2> QueueViewersV2 { get; set; }
    public List<ChannelContainer> ChannelContainers { get; set; }

    public void UpdateInteractions(IEnumerable<Interaction> interactions)
    {
        // Each control gets the first interaction with its Id, or null when none matches or
        // interactions is null, so earlier values are overwritten. Each lookup rescans the whole
        // sequence.
        Labels?.ForEach(label => label.Interaction = interactions?.FirstOrDefault(interaction => interaction.Id == label.Id));
        Images?.ForEach(image => image.Interaction = interactions?.FirstOrDefault(interaction => interaction.Id == image.Id));
        Buttons?.ForEach(button => button.Interaction = interactions?.FirstOrDefault(interaction => interaction.Id == button.Id));
        Videos?.ForEach(video => video.Interaction = interactions?.FirstOrDefault(interaction => interaction.Id == video.Id));
    }

    /// <summary>
    /// The order is background, then images, buttons, videos and slider items; blank ids are
    /// skipped and duplicates are kept.
    /// </summary>
    public List<string> GetMediaIds()
    {
        var mediaIds = new List<string>();
        if (!string.IsNullOrWhiteSpace(Background?.MediaId))
        {
            mediaIds.Add(Background.MediaId);
        }
        Images?.ForEach(image =>
        {
            if (!string.IsNullOrWhiteSpace(image.MediaId))
            {
                mediaIds.Add(image.MediaId);
            }
        });
        Buttons?.ForEach(button =>
        {
            // Example: a MediaId of "a" with a whitespace PressedMediaId adds only "a".
            mediaIds.AddRange(new[] { button.MediaId, button.PressedMediaId }.Where(mediaId => !string.IsNullOrWhiteSpace(mediaId)));
        });
        Videos?.ForEach(video =>
        {
            if (!string.IsNullOrWhiteSpace(video.MediaId))
            {
                mediaIds.Add(video.MediaId);
            }
        });
        MediaSliders?.ForEach(mediaSlider =>
        {
            mediaIds.AddRange(mediaSlider.Media.Where(media => !string.IsNullOrWhiteSpace(media.MediaId)).Select(media => media.MediaId));
        });
        return mediaIds;
    }
}
