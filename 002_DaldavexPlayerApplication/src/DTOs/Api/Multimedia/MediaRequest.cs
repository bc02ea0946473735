namespace Daldavex.Player.Application.DTOs.Api.Multimedia;

/// <summary>
/// Describes the request to perform any CRUD operation on a resource.
/// </summary>
public class MediaRequest(Guid id)
{
    /// <summary>
    /// Represents the resource GUID.
    /// </summary>
    public Guid Id { get; set; } = id;
}
