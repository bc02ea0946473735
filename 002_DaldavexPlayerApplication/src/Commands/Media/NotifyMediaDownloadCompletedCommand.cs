using System;
using System.Collections.Generic;
using Mediator;

namespace Daldavex.Player.Application.Commands.Media;

public class NotifyMediaDownloadCompletedCommand : IRequest
{
  public NotifyMediaDownloadCompletedCommand(List<Guid> downloadedMediaIds, List<Guid> downloadedWebAppIds = null)
  {
    DownloadedMediaIds = downloadedMediaIds;
    // A null web app list becomes an empty list, so readers never receive null for that property.
    DownloadedWebAppIds = downloadedWebAppIds ?? new List<Guid>();
  }

  public List<Guid> DownloadedMediaIds { get; set; }
  public List<Guid> DownloadedWebAppIds { get; set; }
}
