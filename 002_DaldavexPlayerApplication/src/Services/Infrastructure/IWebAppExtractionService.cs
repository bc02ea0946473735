/*
 * Declares extracting a web app by its id, which yields a string, and deleting it.
 */
namespace Daldavex.Player.Application.Services.Infrastructure;

public interface IWebAppExtractionService
{
    Task<string> ExtractAsync(Guid webAppId);
    Task DeleteAsync(Guid webAppId);
}
