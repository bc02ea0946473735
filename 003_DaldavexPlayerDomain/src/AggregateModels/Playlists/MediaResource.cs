/*
 * Describes one media file: its GUID, extension, size, type, checksum, pixel dimensions and
 * sharing flags.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Daldavex.Player.Domain.AggregateModels.Playlists;

public class MediaResource
{
    protected MediaResource ()
    {
    }

    public MediaResource (Guid multimediaId, string extension, int length, string mediaType, string name, string properties, string md5, int width, int height, bool shared, int internalId, int? parentId)
    {
        MultimediaId = multimediaId;
        Extension = extension;
        Length = length;
        MediaType = mediaType;
        Name = name;
        Properties = properties;
        Md5 = md5;
        Width = width;
        Height = height;
        Shared = shared;
        InternalId = internalId;
        ParentId = parentId;
    }

    /// <summary>
    /// MultimediaId and Extension have no setter, so after construction only the constructor has
    /// ever given them values.
    /// </summary>
    public Guid MultimediaId { get; }
    public string Extension { get; }
    public int Length { get; private set; }
    public string MediaType { get; private set; }
    public string Name { get; private set; }
    public string Properties { get; private set; }
    public string Md5 { get; private set; }
    public int Width { get; private set; }
    public int Height { get; private set; }
    public bool Shared { get; private set; }
    public int InternalId { get; private set; }
    public int? ParentId { get; private set; }

    /// <summary>
    /// NotMapped keeps this computed name out of storage. It joins the GUID and extension with
    /// nothing between them, so a file ending ".mp4" gives "&lt;guid&gt;.mp4" only when Extension
    /// carries its own dot.
    /// </summary>
    [NotMapped]
    public string FullName => $"{MultimediaId}{Extension}";
}
