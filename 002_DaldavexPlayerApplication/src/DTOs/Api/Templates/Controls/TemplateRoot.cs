/*
 * Sits at the top of a template tree, holding the overall width, height and name, an optional
 * background, the data sources and one list per control type. Every list is nullable with no
 * default, so a control type absent from the payload leaves its list null. Code that walks the
 * tree must check each list before iterating it.
 */
namespace Daldavex.Player.Application.DTOs.Api.Templates.Controls;

public class TemplateRoot
{
    public int Width { get; set; }
    public int Height { get; set; }
    public string Name { get; set; }
    public Background? Background { get; set; }
    public List<DataSource>? DataSources { get; set; }
    public List<Label>? Labels { get; set; }
    public List<Image>? Images { get; set; }
    public List<Button>? Buttons { get; set; }
    public List<Video>? Videos { get; set; }
    public List<InputSource>? InputSources { get; set; }
    public List<MediaSlider>? MediaSliders { get; set; }
    public List<YoutubeVideo>? YoutubeVideos { get; set; }
    public List<WebView>? WebViews { get; set; }
    public List<WebApp>? WebApps { get; set; }
    public List<QueueViewer>? QueueViewers { get; set; }
    public List<QueueViewerV2>? QueueViewersV2 { get; set; }
    public List<ChannelContainer>? ChannelContainers { get; set; }
}
