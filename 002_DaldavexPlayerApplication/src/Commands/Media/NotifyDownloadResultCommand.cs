using System.Threading;
using System.Threading.Tasks;
using Daldavex.Player.Application.DTOs.Api.Fonts;
using Daldavex.Player.Application.Services.Infrastructure;
using Daldavex.Player.Domain.AggregateModels.Media;
using Mediator;

namespace Daldavex.Player.Application.Commands.Media;

public class NotifyDownloadResultCommand : IRequest
{
  public System.Guid MultimediaId { get; set; }
  public bool Success { get; set; }
}

public class NotifyDownloadResultCommandHandler : IRequestHandler<NotifyDownloadResultCommand>
{
  private readonly IMultimediaRepository _multimediaRepository;
  private readonly IFileStorageService _fileStorageService;
  private readonly ISystemService _systemService;

  public NotifyDownloadResultCommandHandler(IMultimediaRepository multimediaRepository, IFileStorageService fileStorageService, ISystemService systemService)
  {
    _multimediaRepository = multimediaRepository;
    _fileStorageService = fileStorageService;
    _systemService = systemService;
  }

  /// <summary>
  /// Marks a media download as Downloaded or Failed. After a successful download of a font type, it
  /// also installs the font from the media directory; the file of a failed download is removed.
  /// </summary>
  public ValueTask<Unit> Handle(NotifyDownloadResultCommand request, CancellationToken cancellationToken)
  {
    // Update state
    var multimedia = _multimediaRepository.GetSingleById(request.MultimediaId);

    // An unknown id is ignored without error.
    if (multimedia == null)
    {
      return new ValueTask<Unit>(Unit.Value);
    }

    multimedia.SetDownloadState(request.Success ? DownloadStates.Downloaded : DownloadStates.Failed);

    _multimediaRepository.Update(multimedia);
    _multimediaRepository.UnitOfWork.SaveChanges();

    // A rejected file (for example a checksum that does not match) is removed, so no later check
    // by length takes it for a complete download.
    if (!request.Success)
    {
      _fileStorageService.DeleteFile(System.IO.Path.Combine(_fileStorageService.GetMediaDirectory(), multimedia.FullName));
    }

    // Install font
    if (!request.Success || !multimedia.MediaType.Contains("font"))
    {
      return new ValueTask<Unit>(Unit.Value);
    }

    // The file name is the multimedia id followed by the stored extension, for example "<id>.ttf"
    // when the extension is ".ttf".
    var path = System.IO.Path.Combine(_fileStorageService.GetMediaDirectory(), $"{multimedia.MultimediaId}{multimedia.Extension}");
    _systemService.InstallFont(new FontResource(multimedia.Name, path));

    return new ValueTask<Unit>(Unit.Value);
  }
}
