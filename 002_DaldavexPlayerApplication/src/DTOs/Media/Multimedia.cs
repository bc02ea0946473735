namespace Daldavex.Player.Application.DTOs.Media;

/// <summary>
/// A media file still to download.
/// </summary>
public record Multimedia(Guid MultimediaId, string Name, string MediaType)
{
    public static IEnumerable<Multimedia> MakeMany(IEnumerable<Domain.AggregateModels.Media.Multimedia> multimedia) =>
        multimedia.Select(media => new Multimedia(media.MultimediaId, media.Name, media.MediaType));
}
