using Daldavex.Player.Application.Extensions;
using Daldavex.Player.Application.Services.Presentation;
using Daldavex.Player.Helpers;
using Daldavex.Player.Infrastructure.Extensions;
using Daldavex.Player.Services;
using Daldavex.Player.ViewModel;
using Daldavex.Player.Views;
using Microsoft.Extensions.DependencyInjection;

namespace Daldavex.Player.Extensions;

public static class DependencyInjectionExtensions
{
    /// <summary>
    /// The composition root: the application and infrastructure services, then the presentation
    /// services, the windows and their view models.
    /// </summary>
    public static IServiceCollection ConfigureServices(this IServiceCollection serviceCollection)
    {
        serviceCollection
            .AddApplicationServices()
            .AddInfrastructureServices();

        // The navigation service tracks the open windows, and the web view and licence state
        // services are event relays shared by the handlers and the player control, so each exists
        // once. Every view model gets its own timer.
        serviceCollection
            .AddSingleton<INavigationService, NavigationService>()
            .AddSingleton<IWebViewService, WebViewService>()
            .AddSingleton<ILicenseStateService, LicenseStateService>()
            .AddTransient<IMediaPlayerService, MediaPlayerService>()
            .AddTransient<IDrawingService, DrawingService>()
            .AddTransient<IFormsService, FormsService>()
            .AddTransient<IMessageBox, MessageBoxWrapper>()
            .AddTransient<IDispatcherTimer, DispatcherTimerWrapper>();

        // The player window and its view models live as long as the app; the player control's view
        // model is also the one the native web view windows report to.
        serviceCollection
            .AddSingleton<App>()
            .AddSingleton<PlayerWindow>()
            .AddSingleton<PlayerWindowViewModel>()
            .AddSingleton<PlayerControlViewModel>()
            .AddSingleton<AudioPlayerControlViewModel>();

        // The other windows are new each time they open, each with a new view model from its XAML.
        serviceCollection
            .AddTransient<AboutWindow>()
            .AddTransient<LicensesWindow>()
            .AddTransient<SettingsWindow>()
            .AddTransient<PasswordPromptWindow>()
            .AddTransient<CameraSettingsWindow>()
            .AddTransient<LandscapeRegistrationWindow>()
            .AddTransient<PortraitRegistrationWindow>()
            .AddTransient<WebViewNotFoundWindow>()
            .AddTransient<AboutWindowViewModel>()
            .AddTransient<LicensesWindowViewModel>()
            .AddTransient<SettingsWindowViewModel>()
            .AddTransient<PasswordPromptWindowViewModel>()
            .AddTransient<CameraSettingsViewModel>()
            .AddTransient<RegistrationWindowViewModel>()
            .AddTransient<NativeWebViewWindowViewModel>()
            .AddTransient<WebViewNotFoundWindowViewModel>();

        return serviceCollection;
    }
}
