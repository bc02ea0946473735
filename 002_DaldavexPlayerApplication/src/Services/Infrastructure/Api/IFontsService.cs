/*
 * Declares a batch call that turns a list of font requests into signed font resource responses.
 */
using Daldavex.Player.Application.DTOs.Api.Fonts;

namespace Daldavex.Player.Application.Services.Infrastructure.Api;

public interface IFontsService
{
    Task<List<SignedFontResourceResponse>> GetFontResourcesAsync(
        List<FontRequest> request);
}
