/*
 * Validates a possibly null sequence of playlist media resources asynchronously.
 */
using Daldavex.Player.Domain.AggregateModels.Playlists;

namespace Daldavex.Player.Application.Services;

public interface IValidateMultimediaService
{
    Task ValidateAsync(IEnumerable<MediaResource>? multimedia);
}
