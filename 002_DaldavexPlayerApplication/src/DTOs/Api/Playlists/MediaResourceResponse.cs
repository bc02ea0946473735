namespace Daldavex.Player.Application.DTOs.Api.Playlists;

/// <summary>
/// A media file as the server describes it; a record, so equal descriptions count as duplicates.
/// </summary>
public record MediaResourceResponse(Guid MultimediaId, string Extension, int Length, string MediaType, string Name,
    string Properties, string Md5, int Width, int Height, bool Shared, int InternalId, int? ParentId);
