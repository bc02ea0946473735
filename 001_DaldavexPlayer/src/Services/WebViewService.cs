using Daldavex.Player.Application.Services.Presentation;

namespace Daldavex.Player.Services;

/// <summary>
/// Relays clear-cache requests from the application layer to the player's web view.
/// </summary>
public class WebViewService : IWebViewService
{
    public event EventHandler? ClearCacheExecuted;

    public void RaiseClearCacheExecutedEvent(object sender)
    {
        ClearCacheExecuted?.Invoke(sender, EventArgs.Empty);
    }
}
