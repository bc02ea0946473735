using Daldavex.Player.Application.Services;
using Daldavex.Player.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Daldavex.Player;

public class Startup
{
    /// <summary>
    /// WPF requires the UI thread to be a single-threaded apartment.
    /// </summary>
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

        // App is resolved before PlayerWindow so WPF makes that window MainWindow.
        var application = host.Services.GetService<App>()!;

        var window = host.Services.GetService<PlayerWindow>()!;

        application.Run();
    }
}
