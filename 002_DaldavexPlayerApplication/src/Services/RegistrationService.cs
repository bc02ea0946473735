/*
 * Decides at startup whether the player is registered and, if not, shows the registration window
 * with an auto-registration code, URL and QR image. When settings report the player as registered,
 * InitializeAsync publishes RegistrationCompletedEvent straight away. Otherwise it initialises the
 * auto-registration timer task and requests registration with that task's code.
 * NotifyRegistrationCompletedAsync closes the window and publishes the same event, so subscribers
 * see a single completion event on both paths.
 */
using System.Drawing;
using Daldavex.Player.Application.DTOs.Registration;
using Daldavex.Player.Application.Events.Registration;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Tasks;
using Daldavex.Player.Application.Services.Presentation;

namespace Daldavex.Player.Application.Services;

public class RegistrationService(
    IAutoRegistrationTimerTask autoRegistrationTimerTask,
    ILoggerService loggerService,
    Mediator.IMediator mediator,
    INavigationService navigationService,
    IQRGeneratorService qrGeneratorService,
    ISettingsProviderService settingsProviderService,
    ISystemService systemService)
    : IRegistrationService
{
    /// <summary>
    /// Read through the settings provider on every access, so it follows the most recently loaded
    /// private settings.
    /// </summary>
    public bool IsRegistered => settingsProviderService.IsRegistered;

    public bool IsNotRegistered => !IsRegistered;

    public async Task InitializeAsync(CancellationToken cancellationToken = default)
    {
        if (IsRegistered)
        {
            await mediator.Publish(new RegistrationCompletedEvent(), cancellationToken);
        }
        else
        {
            loggerService.Warn("Player not registered!");
            // The timer task is initialised first because its AutoRegistrationCode is read right
            // after.
            await autoRegistrationTimerTask.InitializeAsync(cancellationToken);
            await RequestRegistrationAsync(autoRegistrationTimerTask.AutoRegistrationCode);
        }
    }

    /// <summary>
    /// Request registration based on the provided auto registration code
    /// </summary>
    public async Task RequestRegistrationAsync(string? autoRegistrationCode, string? simplifiedCode = null)
    {
        var endpoint = "https://www.vendor.example";
        // With a simplified code, the URL becomes a login page that carries the code as its sc
        // query value. Its domain is one of two, chosen by whether the configured web host
        // contains either of two host fragments.
        if (simplifiedCode is not null)
        {
            var domain = settingsProviderService.Settings.WebHost.Contains("product.example") || settingsProviderService.Settings.WebHost.Contains("vendor.example") ? "vendor.example" : "staging.example";
            endpoint = $"https://login.{domain}/login?sc={simplifiedCode}";
        }

        // The QR image encodes the same endpoint that is shown as the registration URL.
        var registrationParameters = new RegistrationParameters
        {
            ApplicationInformation = systemService.ApplicationInformation,
            AutoRegistrationCode = autoRegistrationCode,
            RegistrationUrl = endpoint,
            RegistrationQr = qrGeneratorService.GenerateQRCode(endpoint, 20, Color.FromArgb(255, 0, 0, 0), Color.White),
            SimplifiedCode = simplifiedCode,
        };
        await navigationService.ShowRegistrationWindowAsync(registrationParameters);
    }

    public async Task NotifyRegistrationCompletedAsync(CancellationToken cancellationToken)
    {
        // The window is closed before the event is published, so handlers run after it has gone.
        navigationService.CloseRegistrationWindow();
        await mediator.Publish(new RegistrationCompletedEvent(), cancellationToken);
    }
}
