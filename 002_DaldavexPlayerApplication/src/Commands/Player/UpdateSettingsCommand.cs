/*
 * Stores a new remote settings version in the settings collection and saves it.
 */
using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Domain.AggregateModels.Settings;
using Mediator;

namespace Daldavex.Player.Application.Commands.Player;

public class UpdateSettingsCommand : IRequest
{
  public UpdateSettingsCommand(int settingsVersion)
  {
    SettingsVersion = settingsVersion;
  }

  public int SettingsVersion { get; set; }
}

public class UpdateSettingsCommandHandler : IRequestHandler<UpdateSettingsCommand>
{
  private readonly SettingsCollection _settingsCollection;
  private readonly ISettingsRepository _settingsRepository;

  public UpdateSettingsCommandHandler(ISettingsRepository settingsRepository)
  {
    _settingsRepository = settingsRepository;
    // The collection is loaded once when the handler is built and reused by every Handle call on
    // that instance.
    _settingsCollection = _settingsRepository.Load();
  }

  public async ValueTask<Unit> Handle(UpdateSettingsCommand request, CancellationToken cancellationToken)
  {
    // The integer is stored as given; this handler does not compare it with the current version or
    // reject zero or negative values.
    _settingsCollection.SetRemoteSettingsVersion(request.SettingsVersion);
    _settingsRepository.Update(_settingsCollection);
    await _settingsRepository.SaveChangesAsync(cancellationToken);
    return Unit.Value;
  }
}
