/*
 * Builds a generic host, registers the player's services, points ViewModelProvider.Resolver at the
 * container and passes the command-line arguments to the environment service before resolving App.
 * A second instance returns before any window exists; otherwise the player window runs, or a
 * substitute window runs when the WebView2 runtime is missing.
 */
using Daldavex.Player.Application.Services;
using Daldavex.Player.Extensions;
using Daldavex.Player.Views;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Web.WebView2.Core;

namespace Daldavex.Player;

public class Startup
{
    [STAThread]
    static void Main(string[] args)
    {
        var host = Host.CreateDefaultBuilder()
            .ConfigureServices(serviceCollection =>
            {
                serviceCollection.ConfigureServices();
            })
            .Build();

        ViewModelProvider.Resolver = type => host.Services.GetService(type)!;

        var environmentService = host.Services.GetService<IEnvironmentService>()!;

        environmentService.Initialize(args);

        var application = host.Services.GetService<App>()!;

        if (application.OtherInstanceRunning)
        {
            return;
        }

        // Without the WebView2 runtime the player cannot show its content; this window offers the
        // download instead.
        if (!IsWebViewRuntimeInstalled())
        {
            application.Run(host.Services.GetService<WebViewNotFoundWindow>()!);
            return;
        }

        // The instance is not used directly: in WPF the first Window created becomes
        // Application.MainWindow, which App.OnStartup then shows when Run starts.
        var window = host.Services.GetService<PlayerWindow>()!;

        application.Run();
    }

    private static bool IsWebViewRuntimeInstalled()
    {
        try
        {
            return CoreWebView2Environment.GetAvailableBrowserVersionString() != null;
        }
        catch (WebView2RuntimeNotFoundException)
        {
            return false;
        }
    }
}
