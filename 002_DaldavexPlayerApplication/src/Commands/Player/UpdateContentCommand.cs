/*
 * Stores a new active content version in the status aggregate and saves it.
 */
using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Domain.AggregateModels.Status;
using Mediator;

namespace Daldavex.Player.Application.Commands.Player;

public class UpdateContentCommand : IRequest
{
  public UpdateContentCommand(string contentVersion)
  {
    ContentVersion = contentVersion;
  }
  
  public string ContentVersion { get; set; }
}

public class UpdateContentCommandHandler : IRequestHandler<UpdateContentCommand>
{
  private readonly Status _status;
  private readonly IStatusRepository _statusRepository;

  public UpdateContentCommandHandler(IStatusRepository statusRepository)
  {
    _statusRepository = statusRepository;

    // Status is loaded once when the handler is built; every Handle call changes that same
    // instance and writes the new version over the previous one.
    _status = _statusRepository.Load();
  }
  public async ValueTask<Unit> Handle(UpdateContentCommand request, CancellationToken cancellationToken)
  { 
    // The version string is stored as given; this handler does not check it for null or empty.
    _status.SetActiveContentVersion(request.ContentVersion);
    _statusRepository.Update(_status);
    await _statusRepository.SaveChangesAsync(cancellationToken);
    return Unit.Value;
  }
}
