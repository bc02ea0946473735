/*
 * Pairs a clear-cache-executed event with a method that raises it for a sender.
 */
namespace Daldavex.Player.Application.Services.Presentation;

public interface IWebViewService
{
    event EventHandler? ClearCacheExecuted;
    void RaiseClearCacheExecutedEvent(object sender);
}
