using Daldavex.Player.Application.Commands.Registration;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Application.Services.Infrastructure.Tasks;
using Daldavex.Player.Infrastructure.SeedWork;
using Mediator;
using Microsoft.Extensions.DependencyInjection;

namespace Daldavex.Player.Infrastructure.Services.Tasks;

/// <summary>
/// Polls the server with the auto-registration code until the registration is confirmed, making a
/// new code whenever the server expires or rejects the current one.
/// </summary>
internal class AutoRegistrationTimerTask : BaseTimerTask, IAutoRegistrationTimerTask
{
    private ILoggerService _loggerService;
    private IServiceProvider _serviceProvider;

    public string AutoRegistrationCode { get; private set; } = string.Empty;

    // The registration service takes this task in its constructor, so it is resolved only when a
    // new code has to be shown.
    public AutoRegistrationTimerTask(ILoggerService loggerService, IMediator mediator, IServiceProvider serviceProvider)
        : base(mediator)
    {
        _loggerService = loggerService;
        _serviceProvider = serviceProvider;
    }

    public override Task InitializeAsync(CancellationToken cancellationToken = default)
    {
        // The code must exist when this returns: the registration service shows it right after.
        AutoRegistrationCode = NewCode();
        Interval = TimeSpan.FromSeconds(10);

        Start();

        return Task.CompletedTask;
    }

    public override async Task Execute(CancellationToken cancellationToken = default)
    {
        // The timer is stopped during the request so polls do not overlap.
        Stop();

        try
        {
            var response = await Mediator.Send(new AutoRegistrationCommand(AutoRegistrationCode), cancellationToken);

            switch (response.RegistrationState)
            {
                // Confirmed: the handler has stored the credentials, polling ends here.
                case 1:
                    return;

                // Requested, or the call failed: the same code is polled again.
                case 0:
                case 3:
                    break;

                // Expired or rejected: a new code is made and shown.
                default:
                    AutoRegistrationCode = NewCode();
                    await _serviceProvider.GetRequiredService<IRegistrationService>()
                        .RequestRegistrationAsync(AutoRegistrationCode);
                    break;
            }
        }
        catch (Exception ex)
        {
            _loggerService.Error("Processing auto registration", ex);
        }

        Start();
    }

    private static string NewCode() => Guid.NewGuid().ToString().Replace("-", "");
}
