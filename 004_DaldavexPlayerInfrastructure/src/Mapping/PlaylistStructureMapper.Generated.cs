/*
 * Converts a domain playlist aggregate into the application's playlist DTO graph, whose types sit
 * in different namespaces from their domain counterparts. The graph covers the parent and menu
 * templates, the items and every kind of template control. Map is the single public entry. It
 * fills the top-level DTO and hands nested parts to private helpers, which call further helpers
 * for templates, control roots, per-kind control lists, interactions, data-source headers and
 * slider media. Every helper creates a new target object and assigns properties one at a time. The
 * class holds no fields, so one instance can serve any number of calls. Null handling depends on
 * the member: nested objects and lists become null when the source is null, while many plain
 * members are assigned only when non-null and otherwise keep the new DTO's starting value.
 */
namespace Daldavex.Player.Infrastructure.Mapping;

/// <summary>
/// Mapper for the whole structure of the Playlist with all items,
/// considering the missmatching of the DTOs namespaces.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Riok.Mapperly", "4.3.1.0")]
internal class PlaylistStructureMapper : IPlaylistStructureMapper
{
    /// <summary>
    /// Reads every member of source without a null check, so the caller must pass a non-null
    /// playlist or a NullReferenceException is thrown on the first property read. The scalar
    /// settings are copied first, then the two optional templates and the item collection are
    /// mapped through helpers.
    /// </summary>
    public global::Daldavex.Player.Application.DTOs.Playlists.Playlist Map(global::Daldavex.Player.Domain.AggregateModels.Playlists.Playlist source)
    {
        // The DTO is created with its parameterless constructor and filled by property assignment,
        // so each property written below must be settable on the DTO type.
        var target = new global::Daldavex.Player.Application.DTOs.Playlists.Playlist();
        target.PlaylistId = source.PlaylistId;
        target.Version = source.Version;
        target.Name = source.Name;
        target.PublicId = source.PublicId;
        target.Height = source.Height;
        target.Width = source.Width;
        target.BackgroundColor = source.BackgroundColor;
        target.Stretch = source.Stretch;
        target.Interactive = source.Interactive;
        target.Volume = source.Volume;
        // Parent and menu templates both go through MapTemplate, so any change to how a template
        // is mapped affects both. A missing template is written as null rather than as an empty
        // template object.
        if (source.ParentTemplate != null)
        {
            target.ParentTemplate = MapTemplate(source.ParentTemplate);
        }
        else
        {
            target.ParentTemplate = null;
        }

        if (source.MenuTemplate != null)
        {
            target.MenuTemplate = MapTemplate(source.MenuTemplate);
        }
        else
        {
            target.MenuTemplate = null;
        }

        // A null Items stays null, while an empty collection becomes an empty list, so consumers
        // can still tell the two cases apart. Item order follows the source's enumeration order
        // because the list helper appends inside a foreach.
        if (source.Items != null)
        {
            target.Items = MapToListOfItem(source.Items);
        }
        else
        {
            target.Items = null;
        }

        return target;
    }

    /// <summary>
    /// Copies the template's identity, size, Custom flag and MultimediaId, then maps its Controls
    /// root. Items do not pass through here; MapToItem calls MapToTemplateRoot directly for its own
    /// controls.
    /// </summary>
    private global::Daldavex.Player.Application.DTOs.Playlists.Templates.Template MapTemplate(global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Template source)
    {
        var target = new global::Daldavex.Player.Application.DTOs.Playlists.Templates.Template();
        target.TemplateId = source.TemplateId;
        target.Name = source.Name;
        target.Height = source.Height;
        target.Width = source.Width;
        target.Custom = source.Custom;
        target.MultimediaId = source.MultimediaId;
        // A template without a controls root yields a DTO whose Controls is null. The root is not
        // replaced with an empty one.
        if (source.Controls != null)
        {
            target.Controls = MapToTemplateRoot(source.Controls);
        }
        else
        {
            target.Controls = null;
        }

        return target;
    }

    /// <summary>
    /// Most label properties are copied unconditionally, including null strings. Only Interaction
    /// goes through a helper and only Id is guarded, so the rest reach the DTO exactly as they are
    /// on the domain label.
    /// </summary>
    private global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Label MapLabel(global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.Label source)
    {
        var target = new global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Label();
        target.BoundValue = source.BoundValue;
        // Each label gets its own Interaction DTO from MapToInteraction. Two labels that share one
        // domain interaction therefore end up with separate DTO instances.
        if (source.Interaction != null)
        {
            target.Interaction = MapToInteraction(source.Interaction);
        }
        else
        {
            target.Interaction = null;
        }

        target.Value = source.Value;
        target.Delay = source.Delay;
        target.EndAdvance = source.EndAdvance;
        target.Reference = source.Reference;
        target.FontSize = source.FontSize;
        target.FontColor = source.FontColor;
        target.FontFamily = source.FontFamily;
        target.Background = source.Background;
        target.Bold = source.Bold;
        target.Italic = source.Italic;
        target.Multiline = source.Multiline;
        target.IsPrice = source.IsPrice;
        target.Roll = source.Roll;
        target.Speed = source.Speed;
        target.RotationDirection = source.RotationDirection;
        target.Loops = source.Loops;
        target.TextAlign = source.TextAlign;
        target.Action = source.Action;
        // When the source Id is null, the assignment is skipped rather than writing null, so the
        // DTO keeps whatever Id its constructor or initializers produce. The same guard appears on
        // Id in each positioned element mapper below.
        if (source.Id != null)
        {
            target.Id = source.Id;
        }

        // Position, size and stacking order are copied last, in the order Left, Top, Width,
        // Height, ZIndex. The same order closes each positioned element mapper in this class.
        target.Left = source.Left;
        target.Top = source.Top;
        target.Width = source.Width;
        target.Height = source.Height;
        target.ZIndex = source.ZIndex;
        return target;
    }

    /// <summary>
    /// Controls is passed straight to MapToTemplateRoot, which reads its members at once. Each item
    /// must therefore carry a non-null controls root, or the mapping throws before the remaining
    /// item properties are set.
    /// </summary>
    private global::Daldavex.Player.Application.DTOs.Playlists.Item MapToItem(global::Daldavex.Player.Domain.AggregateModels.Playlists.Item source)
    {
        var target = new global::Daldavex.Player.Application.DTOs.Playlists.Item()
        {
            Controls = MapToTemplateRoot(source.Controls),
        };
        // The item's own settings, including its PlaylistId, Order and CampaignId, are copied as
        // they are. No renumbering or reordering happens here, so the DTO items keep the domain
        // ordering values.
        target.ItemId = source.ItemId;
        target.PlaylistId = source.PlaylistId;
        target.Description = source.Description;
        target.Duration = source.Duration;
        target.Order = source.Order;
        target.BackgroundColor = source.BackgroundColor;
        target.Stretch = source.Stretch;
        target.Volume = source.Volume;
        target.Play = source.Play;
        target.Home = source.Home;
        target.CampaignId = source.CampaignId;
        target.Transition = source.Transition;
        target.PlayByMovement = source.PlayByMovement;
        target.Custom = source.Custom;
        // Enumerable.ToList builds a new list holding the same tag elements. Changing the DTO list
        // afterwards does not touch the domain collection, and the tags themselves are not
        // converted.
        if (source.Tags != null)
        {
            target.Tags = global::System.Linq.Enumerable.ToList(source.Tags);
        }
        else
        {
            target.Tags = null;
        }

        return target;
    }

    /// <summary>
    /// Sizes the list to source.Count up front so appending never grows it. For example, three
    /// domain items give capacity 3 and three MapToItem calls made in enumeration order. Each
    /// MapToListOf helper in this class has this shape, differing only in element type and
    /// per-element mapper.
    /// </summary>
    private global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Playlists.Item> MapToListOfItem(global::System.Collections.Generic.IReadOnlyCollection<global::Daldavex.Player.Domain.AggregateModels.Playlists.Item> source)
    {
        // A zero Count gives an empty list with capacity 0. The loop body never runs, and the
        // empty list is returned rather than null.
        var target = new global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Playlists.Item>(source.Count);
        foreach (var item in source)
            target.Add(MapToItem(item));
        return target;
    }

    /// <summary>
    /// Maps a controls root. The size and name are copied, then Background and each of the thirteen
    /// per-kind control collections are mapped. Every nested member is checked for null, so any
    /// subset of control kinds may be absent without failing.
    /// </summary>
    private global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.TemplateRoot MapToTemplateRoot(global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.TemplateRoot source)
    {
        var target = new global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.TemplateRoot();
        target.Width = source.Width;
        target.Height = source.Height;
        target.Name = source.Name;
        // This Background is a structured object converted by MapToBackground. The Background
        // members on images, buttons, videos and other controls further down are instead assigned
        // as they stand.
        if (source.Background != null)
        {
            target.Background = MapToBackground(source.Background);
        }
        else
        {
            target.Background = null;
        }

        // Each collection follows the same rule: null stays null, and an empty collection becomes
        // an empty list. The relative order of controls inside each kind is preserved.
        if (source.DataSources != null)
        {
            target.DataSources = MapToListOfDataSource(source.DataSources);
        }
        else
        {
            target.DataSources = null;
        }

        // Labels, images, buttons and videos are the control kinds whose mappers also convert an
        // Interaction. The remaining kinds carry no interaction here.
        if (source.Labels != null)
        {
            target.Labels = MapToListOfLabel(source.Labels);
        }
        else
        {
            target.Labels = null;
        }

        if (source.Images != null)
        {
            target.Images = MapToListOfImage(source.Images);
        }
        else
        {
            target.Images = null;
        }

        if (source.Buttons != null)
        {
            target.Buttons = MapToListOfButton(source.Buttons);
        }
        else
        {
            target.Buttons = null;
        }

        if (source.Videos != null)
        {
            target.Videos = MapToListOfVideo(source.Videos);
        }
        else
        {
            target.Videos = null;
        }

        if (source.InputSources != null)
        {
            target.InputSources = MapToListOfInputSource(source.InputSources);
        }
        else
        {
            target.InputSources = null;
        }

        if (source.MediaSliders != null)
        {
            target.MediaSliders = MapToListOfMediaSlider(source.MediaSliders);
        }
        else
        {
            target.MediaSliders = null;
        }

        if (source.YoutubeVideos != null)
        {
            target.YoutubeVideos = MapToListOfYoutubeVideo(source.YoutubeVideos);
        }
        else
        {
            target.YoutubeVideos = null;
        }

        if (source.WebViews != null)
        {
            target.WebViews = MapToListOfWebView(source.WebViews);
        }
        else
        {
            target.WebViews = null;
        }

        if (source.WebApps != null)
        {
            target.WebApps = MapToListOfWebApp(source.WebApps);
        }
        else
        {
            target.WebApps = null;
        }

        if (source.QueueViewers != null)
        {
            target.QueueViewers = MapToListOfQueueViewer(source.QueueViewers);
        }
        else
        {
            target.QueueViewers = null;
        }

        // The second-generation queue viewers have their own collection and mapper. They share the
        // display settings of the first kind but replace Url and Url2 with connection fields.
        if (source.QueueViewersV2 != null)
        {
            target.QueueViewersV2 = MapToListOfQueueViewerV2(source.QueueViewersV2);
        }
        else
        {
            target.QueueViewersV2 = null;
        }

        // ChannelContainers is the last collection mapped, and the finished root is returned with
        // every present kind filled in.
        if (source.ChannelContainers != null)
        {
            target.ChannelContainers = MapToListOfChannelContainer(source.ChannelContainers);
        }
        else
        {
            target.ChannelContainers = null;
        }

        return target;
    }

    /// <summary>
    /// Builds a fresh interaction DTO from the four values through an object initializer. A new
    /// object is created on every call, so the result is never shared between controls.
    /// </summary>
    private global::Daldavex.Player.Application.DTOs.Playlists.Templates.Interaction MapToInteraction(global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Interaction source)
    {
        var target = new global::Daldavex.Player.Application.DTOs.Playlists.Templates.Interaction()
        {
            Id = source.Id,
            Action = source.Action,
            Param1 = source.Param1,
            Param2 = source.Param2,
        };
        return target;
    }

    /// <summary>
    /// Each of the four members is assigned only when non-null. A domain background whose members
    /// are all null still produces a non-null DTO holding only its starting values.
    /// </summary>
    private global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Background MapToBackground(global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.Background source)
    {
        var target = new global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Background();
        if (source.Id != null)
        {
            target.Id = source.Id;
        }

        if (source.MediaId != null)
        {
            target.MediaId = source.MediaId;
        }

        if (source.MediaUrl != null)
        {
            target.MediaUrl = source.MediaUrl;
        }

        if (source.Color != null)
        {
            target.Color = source.Color;
        }

        return target;
    }

    /// <summary>
    /// Copies the data source's request settings as they are: URL, format, encoding, period, type,
    /// method and body. Only the header list is converted by a helper.
    /// </summary>
    private global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.DataSource MapToDataSource(global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.DataSource source)
    {
        var target = new global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.DataSource();
        target.Id = source.Id;
        target.Name = source.Name;
        target.Url = source.Url;
        target.Format = source.Format;
        target.Encoding = source.Encoding;
        target.Period = source.Period;
        target.Type = source.Type;
        target.DataSourceId = source.DataSourceId;
        target.Method = source.Method;
        target.Body = source.Body;
        // A null header list stays null, while an empty one becomes an empty list. Header order is
        // kept as enumerated.
        if (source.Headers != null)
        {
            target.Headers = MapToListOfHeader(source.Headers);
        }
        else
        {
            target.Headers = null;
        }

        return target;
    }

    private global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.DataSource> MapToListOfDataSource(global::System.Collections.Generic.IReadOnlyCollection<global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.DataSource> source)
    {
        var target = new global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.DataSource>(source.Count);
        foreach (var item in source)
            target.Add(MapToDataSource(item));
        return target;
    }

    private global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Label> MapToListOfLabel(global::System.Collections.Generic.IReadOnlyCollection<global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.Label> source)
    {
        var target = new global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Label>(source.Count);
        foreach (var item in source)
            target.Add(MapLabel(item));
        return target;
    }

    /// <summary>
    /// Nearly every member is guarded by a null check. A null on the domain image therefore leaves
    /// the DTO's starting value in place instead of overwriting it with null.
    /// </summary>
    private global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Image MapToImage(global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.Image source)
    {
        var target = new global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Image();
        // Background is assigned directly here rather than through MapToBackground, so the value
        // reaches the DTO without conversion.
        if (source.Background != null)
        {
            target.Background = source.Background;
        }

        if (source.MediaId != null)
        {
            target.MediaId = source.MediaId;
        }

        if (source.MediaUrl != null)
        {
            target.MediaUrl = source.MediaUrl;
        }

        if (source.Url != null)
        {
            target.Url = source.Url;
        }

        if (source.Stretch != null)
        {
            target.Stretch = source.Stretch;
        }

        if (source.Action != null)
        {
            target.Action = source.Action;
        }

        if (source.BoundUrl != null)
        {
            target.BoundUrl = source.BoundUrl;
        }

        // Unlike the guarded members around it, Interaction is written as null explicitly when the
        // source has none.
        if (source.Interaction != null)
        {
            target.Interaction = MapToInteraction(source.Interaction);
        }
        else
        {
            target.Interaction = null;
        }

        if (source.Id != null)
        {
            target.Id = source.Id;
        }

        target.Left = source.Left;
        target.Top = source.Top;
        target.Width = source.Width;
        target.Height = source.Height;
        target.ZIndex = source.ZIndex;
        return target;
    }

    private global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Image> MapToListOfImage(global::System.Collections.Generic.IReadOnlyCollection<global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.Image> source)
    {
        var target = new global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Image>(source.Count);
        foreach (var item in source)
            target.Add(MapToImage(item));
        return target;
    }

    /// <summary>
    /// Follows the same pattern as MapToImage, with the two pressed-state fields added in front.
    /// </summary>
    private global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Button MapToButton(global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.Button source)
    {
        var target = new global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Button();
        // The pressed-state media fields are assigned without a guard. A null here does replace
        // any starting value on the DTO.
        target.PressedMediaId = source.PressedMediaId;
        target.PressedMediaUrl = source.PressedMediaUrl;
        if (source.Background != null)
        {
            target.Background = source.Background;
        }

        if (source.MediaId != null)
        {
            target.MediaId = source.MediaId;
        }

        if (source.MediaUrl != null)
        {
            target.MediaUrl = source.MediaUrl;
        }

        if (source.Url != null)
        {
            target.Url = source.Url;
        }

        if (source.Stretch != null)
        {
            target.Stretch = source.Stretch;
        }

        if (source.Action != null)
        {
            target.Action = source.Action;
        }

        if (source.BoundUrl != null)
        {
            target.BoundUrl = source.BoundUrl;
        }

        if (source.Interaction != null)
        {
            target.Interaction = MapToInteraction(source.Interaction);
        }
        else
        {
            target.Interaction = null;
        }

        if (source.Id != null)
        {
            target.Id = source.Id;
        }

        target.Left = source.Left;
        target.Top = source.Top;
        target.Width = source.Width;
        target.Height = source.Height;
        target.ZIndex = source.ZIndex;
        return target;
    }

    private global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Button> MapToListOfButton(global::System.Collections.Generic.IReadOnlyCollection<global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.Button> source)
    {
        var target = new global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Button>(source.Count);
        foreach (var item in source)
            target.Add(MapToButton(item));
        return target;
    }

    /// <summary>
    /// Media references, Stretch, Action and Background are guarded, while Volume and Loop sit
    /// between them and are always copied.
    /// </summary>
    private global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Video MapToVideo(global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.Video source)
    {
        var target = new global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Video();
        if (source.MediaId != null)
        {
            target.MediaId = source.MediaId;
        }

        if (source.MediaUrl != null)
        {
            target.MediaUrl = source.MediaUrl;
        }

        if (source.Stretch != null)
        {
            target.Stretch = source.Stretch;
        }

        // Volume and Loop are copied unconditionally, so the DTO always matches the domain video
        // for these two.
        target.Volume = source.Volume;
        target.Loop = source.Loop;
        if (source.Action != null)
        {
            target.Action = source.Action;
        }

        if (source.Background != null)
        {
            target.Background = source.Background;
        }

        if (source.Interaction != null)
        {
            target.Interaction = MapToInteraction(source.Interaction);
        }
        else
        {
            target.Interaction = null;
        }

        if (source.Id != null)
        {
            target.Id = source.Id;
        }

        target.Left = source.Left;
        target.Top = source.Top;
        target.Width = source.Width;
        target.Height = source.Height;
        target.ZIndex = source.ZIndex;
        return target;
    }

    private global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Video> MapToListOfVideo(global::System.Collections.Generic.IReadOnlyCollection<global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.Video> source)
    {
        var target = new global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Video>(source.Count);
        foreach (var item in source)
            target.Add(MapToVideo(item));
        return target;
    }

    /// <summary>
    /// Only Id is guarded in this mapper. Source, Stretch, Volume and Background are copied even
    /// when null.
    /// </summary>
    private global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.InputSource MapToInputSource(global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.InputSource source)
    {
        var target = new global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.InputSource();
        target.Source = source.Source;
        target.Stretch = source.Stretch;
        target.Volume = source.Volume;
        target.Background = source.Background;
        if (source.Id != null)
        {
            target.Id = source.Id;
        }

        target.Left = source.Left;
        target.Top = source.Top;
        target.Width = source.Width;
        target.Height = source.Height;
        target.ZIndex = source.ZIndex;
        return target;
    }

    private global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.InputSource> MapToListOfInputSource(global::System.Collections.Generic.IReadOnlyCollection<global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.InputSource> source)
    {
        var target = new global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.InputSource>(source.Count);
        foreach (var item in source)
            target.Add(MapToInputSource(item));
        return target;
    }

    /// <summary>
    /// Copies the slider's settings and converts its Media list element by element. The order of
    /// media entries follows the source enumeration.
    /// </summary>
    private global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.MediaSlider MapToMediaSlider(global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.MediaSlider source)
    {
        var target = new global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.MediaSlider();
        target.Volume = source.Volume;
        target.Background = source.Background;
        target.Url = source.Url;
        target.Stretch = source.Stretch;
        // No null check precedes this call, and MapToListOfMedia reads source.Count at once. A
        // slider must therefore hold a non-null Media collection, though an empty one maps to an
        // empty list.
        target.Media = MapToListOfMedia(source.Media);
        target.Action = source.Action;
        if (source.Id != null)
        {
            target.Id = source.Id;
        }

        target.Left = source.Left;
        target.Top = source.Top;
        target.Width = source.Width;
        target.Height = source.Height;
        target.ZIndex = source.ZIndex;
        return target;
    }

    private global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.MediaSlider> MapToListOfMediaSlider(global::System.Collections.Generic.IReadOnlyCollection<global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.MediaSlider> source)
    {
        var target = new global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.MediaSlider>(source.Count);
        foreach (var item in source)
            target.Add(MapToMediaSlider(item));
        return target;
    }

    /// <summary>
    /// Url and Id are the guarded members, while Volume and Loop are always copied.
    /// </summary>
    private global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.YoutubeVideo MapToYoutubeVideo(global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.YoutubeVideo source)
    {
        var target = new global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.YoutubeVideo();
        if (source.Url != null)
        {
            target.Url = source.Url;
        }

        target.Volume = source.Volume;
        target.Loop = source.Loop;
        if (source.Id != null)
        {
            target.Id = source.Id;
        }

        target.Left = source.Left;
        target.Top = source.Top;
        target.Width = source.Width;
        target.Height = source.Height;
        target.ZIndex = source.ZIndex;
        return target;
    }

    private global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.YoutubeVideo> MapToListOfYoutubeVideo(global::System.Collections.Generic.IReadOnlyCollection<global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.YoutubeVideo> source)
    {
        var target = new global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.YoutubeVideo>(source.Count);
        foreach (var item in source)
            target.Add(MapToYoutubeVideo(item));
        return target;
    }

    /// <summary>
    /// Url, AfterLoadScript, BoundUrl and Id are guarded. The display and session flags, along with
    /// Zoom, are always copied.
    /// </summary>
    private global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.WebView MapToWebView(global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.WebView source)
    {
        var target = new global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.WebView();
        if (source.Url != null)
        {
            target.Url = source.Url;
        }

        // The flags and zoom values are copied exactly as they are. No range or consistency check
        // is applied here between Zoom and ZoomControl.
        target.IsTransparent = source.IsTransparent;
        target.ZoomControl = source.ZoomControl;
        target.Zoom = source.Zoom;
        target.DesktopVersion = source.DesktopVersion;
        target.ShowKeyboard = source.ShowKeyboard;
        target.PersistSession = source.PersistSession;
        if (source.AfterLoadScript != null)
        {
            target.AfterLoadScript = source.AfterLoadScript;
        }

        if (source.BoundUrl != null)
        {
            target.BoundUrl = source.BoundUrl;
        }

        if (source.Id != null)
        {
            target.Id = source.Id;
        }

        target.Left = source.Left;
        target.Top = source.Top;
        target.Width = source.Width;
        target.Height = source.Height;
        target.ZIndex = source.ZIndex;
        return target;
    }

    private global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.WebView> MapToListOfWebView(global::System.Collections.Generic.IReadOnlyCollection<global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.WebView> source)
    {
        var target = new global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.WebView>(source.Count);
        foreach (var item in source)
            target.Add(MapToWebView(item));
        return target;
    }

    /// <summary>
    /// The identity fields WebAppId, VersionId and Hash are guarded, while Length and Url are
    /// always copied. A null Url therefore does overwrite the DTO's starting value.
    /// </summary>
    private global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.WebApp MapToWebApp(global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.WebApp source)
    {
        var target = new global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.WebApp();
        if (source.WebAppId != null)
        {
            target.WebAppId = source.WebAppId;
        }

        if (source.VersionId != null)
        {
            target.VersionId = source.VersionId;
        }

        if (source.Hash != null)
        {
            target.Hash = source.Hash;
        }

        target.Length = source.Length;
        target.Url = source.Url;
        if (source.Id != null)
        {
            target.Id = source.Id;
        }

        target.Left = source.Left;
        target.Top = source.Top;
        target.Width = source.Width;
        target.Height = source.Height;
        target.ZIndex = source.ZIndex;
        return target;
    }

    private global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.WebApp> MapToListOfWebApp(global::System.Collections.Generic.IReadOnlyCollection<global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.WebApp> source)
    {
        var target = new global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.WebApp>(source.Count);
        foreach (var item in source)
            target.Add(MapToWebApp(item));
        return target;
    }

    /// <summary>
    /// A flat copy with no nested helpers. Modules, Turns and ColumnsOrder are assigned as they
    /// stand, so they reach the DTO without any per-element conversion.
    /// </summary>
    private global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.QueueViewer MapToQueueViewer(global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.QueueViewer source)
    {
        var target = new global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.QueueViewer();
        target.Url = source.Url;
        target.Url2 = source.Url2;
        target.FontSize = source.FontSize;
        target.FontColor = source.FontColor;
        target.FontFamily = source.FontFamily;
        target.Background = source.Background;
        target.Bold = source.Bold;
        target.Italic = source.Italic;
        target.TextAlign = source.TextAlign;
        target.CallOnFullScreen = source.CallOnFullScreen;
        target.UseDaldavexStyles = source.UseDaldavexStyles;
        target.SoundMediaId = source.SoundMediaId;
        target.ShowHeaders = source.ShowHeaders;
        target.ShowModules = source.ShowModules;
        target.ShowTurns = source.ShowTurns;
        target.ShowServices = source.ShowServices;
        target.Modules = source.Modules;
        target.Turns = source.Turns;
        target.ColumnsOrder = source.ColumnsOrder;
        target.DisplayTime = source.DisplayTime;
        target.Theme = source.Theme;
        if (source.Id != null)
        {
            target.Id = source.Id;
        }

        target.Left = source.Left;
        target.Top = source.Top;
        target.Width = source.Width;
        target.Height = source.Height;
        target.ZIndex = source.ZIndex;
        return target;
    }

    private global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.QueueViewer> MapToListOfQueueViewer(global::System.Collections.Generic.IReadOnlyCollection<global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.QueueViewer> source)
    {
        var target = new global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.QueueViewer>(source.Count);
        foreach (var item in source)
            target.Add(MapToQueueViewer(item));
        return target;
    }

    /// <summary>
    /// Carries the same display settings as MapToQueueViewer. Company, Branch, Screen, Username and
    /// Password take the place of Url and Url2, and each is copied unconditionally.
    /// </summary>
    private global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.QueueViewerV2 MapToQueueViewerV2(global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2 source)
    {
        var target = new global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.QueueViewerV2();
        target.Company = source.Company;
        target.Branch = source.Branch;
        target.Screen = source.Screen;
        target.Username = source.Username;
        target.Password = source.Password;
        target.FontSize = source.FontSize;
        target.FontColor = source.FontColor;
        target.FontFamily = source.FontFamily;
        target.Background = source.Background;
        target.Bold = source.Bold;
        target.Italic = source.Italic;
        target.TextAlign = source.TextAlign;
        target.CallOnFullScreen = source.CallOnFullScreen;
        target.UseDaldavexStyles = source.UseDaldavexStyles;
        target.SoundMediaId = source.SoundMediaId;
        target.ShowHeaders = source.ShowHeaders;
        target.ShowModules = source.ShowModules;
        target.ShowTurns = source.ShowTurns;
        target.ShowServices = source.ShowServices;
        target.Modules = source.Modules;
        target.Turns = source.Turns;
        target.ColumnsOrder = source.ColumnsOrder;
        target.DisplayTime = source.DisplayTime;
        target.Theme = source.Theme;
        if (source.Id != null)
        {
            target.Id = source.Id;
        }

        target.Left = source.Left;
        target.Top = source.Top;
        target.Width = source.Width;
        target.Height = source.Height;
        target.ZIndex = source.ZIndex;
        return target;
    }

    private global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.QueueViewerV2> MapToListOfQueueViewerV2(global::System.Collections.Generic.IReadOnlyCollection<global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.QueueViewerV2> source)
    {
        var target = new global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.QueueViewerV2>(source.Count);
        foreach (var item in source)
            target.Add(MapToQueueViewerV2(item));
        return target;
    }

    /// <summary>
    /// Only Stretch, Background and Id are mapped besides geometry. All three are guarded, so nulls
    /// keep the DTO's starting values.
    /// </summary>
    private global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.ChannelContainer MapToChannelContainer(global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.ChannelContainer source)
    {
        var target = new global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.ChannelContainer();
        if (source.Stretch != null)
        {
            target.Stretch = source.Stretch;
        }

        if (source.Background != null)
        {
            target.Background = source.Background;
        }

        if (source.Id != null)
        {
            target.Id = source.Id;
        }

        target.Left = source.Left;
        target.Top = source.Top;
        target.Width = source.Width;
        target.Height = source.Height;
        target.ZIndex = source.ZIndex;
        return target;
    }

    private global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.ChannelContainer> MapToListOfChannelContainer(global::System.Collections.Generic.IReadOnlyCollection<global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.ChannelContainer> source)
    {
        var target = new global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.ChannelContainer>(source.Count);
        foreach (var item in source)
            target.Add(MapToChannelContainer(item));
        return target;
    }

    /// <summary>
    /// Builds a fresh header from its key and value through an object initializer. It is reached
    /// only through MapToListOfHeader from MapToDataSource.
    /// </summary>
    private global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Header MapToHeader(global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.Header source)
    {
        var target = new global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Header()
        {
            Key = source.Key,
            Value = source.Value,
        };
        return target;
    }

    /// <summary>
    /// Duplicate keys pass through unchanged. Each header becomes its own list entry in the
    /// original order, and no merging happens.
    /// </summary>
    private global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Header> MapToListOfHeader(global::System.Collections.Generic.IReadOnlyCollection<global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.Header> source)
    {
        var target = new global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Header>(source.Count);
        foreach (var item in source)
            target.Add(MapToHeader(item));
        return target;
    }

    /// <summary>
    /// Copies a slider media entry, including its timing values Start and Duration. It is reached
    /// only through MapToListOfMedia from MapToMediaSlider, and only Id is guarded.
    /// </summary>
    private global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Media MapToMedia(global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.Media source)
    {
        var target = new global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Media();
        target.MediaId = source.MediaId;
        target.MediaUrl = source.MediaUrl;
        target.Url = source.Url;
        target.Type = source.Type;
        target.Volume = source.Volume;
        target.Effect = source.Effect;
        target.Start = source.Start;
        target.Duration = source.Duration;
        target.Stretch = source.Stretch;
        if (source.Id != null)
        {
            target.Id = source.Id;
        }

        target.Left = source.Left;
        target.Top = source.Top;
        target.Width = source.Width;
        target.Height = source.Height;
        target.ZIndex = source.ZIndex;
        return target;
    }

    /// <summary>
    /// The final list helper. With this one, every domain collection in the graph is turned into a
    /// new List of DTOs sized to the source count.
    /// </summary>
    private global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Media> MapToListOfMedia(global::System.Collections.Generic.IReadOnlyCollection<global::Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls.Media> source)
    {
        var target = new global::System.Collections.Generic.List<global::Daldavex.Player.Application.DTOs.Api.Templates.Controls.Media>(source.Count);
        foreach (var item in source)
            target.Add(MapToMedia(item));
        return target;
    }
}
