using Daldavex.Player.Application.Commands.Player;
using Daldavex.Player.Application.DTOs.Registration;
using Daldavex.Player.Application.Services.Infrastructure.Tasks;
using Daldavex.Player.Application.Services.Presentation;
using Daldavex.Player.Domain.AggregateModels.Settings;
using Daldavex.Player.Tests.Support;

namespace Daldavex.Player.Tests.Jobs;

/// <summary>
/// Player start-up, with the platform timer tasks and navigation replaced by recorded doubles.
/// </summary>
public class PlayerStartTests
{
    [Fact]
    public async Task J1_start_initialises_the_settings_and_an_unregistered_player_asks_for_registration()
    {
        // An unregistered player goes to registration instead of playback.
        await using var host = await PlayerHost.StartAsync(registered: false);
        host.Double<IAutoRegistrationTimerTask>().Answers["AutoRegistrationCode"] = _ => "CODE-1";

        // Initialize comes before Start, as on a real start-up.
        await host.Mediator.Send(new InitializeCommand());
        await host.Mediator.Send(new StartCommand());

        var settings = host.Get<ISettingsRepository>().Load();
        Assert.False(string.IsNullOrEmpty(settings.InstallationId));
        Assert.Single(host.Double<INetworkStateTimerTask>().CallsTo("InitializeAsync"));
        var registration = (RegistrationParameters)host.Double<INavigationService>().CallsTo("ShowRegistrationWindowAsync").Single()[0]!;
        // The code from the auto-registration task reaches the registration window.
        Assert.Equal("CODE-1", registration.AutoRegistrationCode);
    }
}
