/*
 * Declares a batch call that turns a list of media requests into signed media resource responses.
 */
using Daldavex.Player.Application.DTOs.Api.Multimedia;

namespace Daldavex.Player.Application.Services.Infrastructure.Api;

public interface IMultimediaService
{
    Task<List<SignedMediaResourceResponse>> GetMediaResourcesAsync(
        List<MediaRequest> request);
}
