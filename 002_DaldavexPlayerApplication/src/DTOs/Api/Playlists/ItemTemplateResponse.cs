/*
 * Template used for a playlist's menu or parent view: its size, name, an optional media identifier
 * and the control tree with interactions it renders.
 */
using Daldavex.Player.Application.DTOs.Api.Templates.Controls;

namespace Daldavex.Player.Application.DTOs.Api.Playlists;

public class ItemTemplateResponse
{
    public bool Custom { get; set; }

    public List<InteractionResponse>? Interactions { get; set; }

    public TemplateRoot? Controls { get; set; }

    public int Height { get; set; }

    /// <summary>
    /// Nullable, so a template may reference no media at all.
    /// </summary>
    public Guid? MultimediaId { get; set; }

    public string? Name { get; set; }

    public int TemplateId { get; set; }

    public int Width { get; set; }
}
