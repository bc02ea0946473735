/*
 * Aggregate root for one media file. Its identity, type, size, hash and properties come from the
 * primary constructor. Download progress is stored as a short id that starts at Pending.
 */
namespace Daldavex.Player.Domain.AggregateModels.Media;

using SeedWork;

public class Multimedia(Guid multimediaId, int internalId, string name, string mediaType, string extension, int length, int height, int width, string md5, string properties)
    : Entity, IAggregateRoot
{
    public Guid MultimediaId { get; } = multimediaId;
    public short DownloadStateId { get; private set; } = DownloadStates.Pending.Id;
    public int InternalId { get; private set; } = internalId;
    public string Name { get; private set; } = name;
    public string MediaType { get; private set; } = mediaType;
    public string Extension { get; } = extension;
    public int Length { get; private set; } = length;
    public int Height { get; private set; } = height;
    public int Width { get; private set; } = width;
    public string Md5 { get; private set; } = md5;
    public string Properties { get; private set; } = properties;

    /// <summary>
    /// Looked up on every read through DownloadStates.From, which throws if DownloadStateId holds
    /// an unknown id.
    /// </summary>
    public DownloadStates DownloadState => DownloadStates.From(DownloadStateId);

    /// <summary>
    /// Joins the Guid and the extension with no separator, so an Extension of ".png" gives
    /// "&lt;guid&gt;.png".
    /// </summary>
    public string FullName => $"{MultimediaId}{Extension}";

    public void SetDownloadState(DownloadStates state)
    {
        DownloadStateId = state.Id;
    }

    /// <summary>
    /// Leaves MediaType, Height, Width and the download state unchanged.
    /// </summary>
    public void Update(string name, int length, string md5, string properties)
    {
        Name = name;
        Length = length;
        Md5 = md5;
        Properties = properties;
    }
}
