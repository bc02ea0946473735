/*
 * On registration completion, loads the stored license and publishes its expired and laboratory
 * flags as a new license state through the license state service, with this handler as sender.
 */
using Mediator;
using Daldavex.Player.Domain.AggregateModels.License;
using Daldavex.Player.Domain.SeedWork;
using Daldavex.Player.Application.DTOs.Licensing;
using Daldavex.Player.Application.Services.Presentation;

namespace Daldavex.Player.Application.Events.Registration;

internal class ValidateLicenseAfterRegistrationEventHandler : INotificationHandler<RegistrationCompletedEvent>
{
    private readonly ILicenseRepository licenseRepository;
    private readonly ILicenseStateService licenseStateService;

    public ValidateLicenseAfterRegistrationEventHandler(
        ILicenseRepository licenseRepository,
        ILicenseStateService licenseService)
    {
        this.licenseRepository = licenseRepository;
        this.licenseStateService = licenseService;
    }

    public ValueTask Handle(RegistrationCompletedEvent notification, CancellationToken cancellationToken)
    {
        PlayerLicense license = licenseRepository.Load();

        // The state is rebuilt from the stored license each time, so listeners see the flags as
        // saved now; the event is raised synchronously before the completed task returns.
        this.licenseStateService.RaiseLicenseStateChangedEvent(this, new LicenseState(license.IsExpired, license.IsLaboratory));

        return ValueTask.CompletedTask;
    }
}
