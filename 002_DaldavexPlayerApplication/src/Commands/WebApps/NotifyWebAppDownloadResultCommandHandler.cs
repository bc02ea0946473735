/*
 * Applies a web app download result. A failed download, or an extraction that yields no path,
 * marks the web app Failed. Otherwise the extracted path is recorded through SetDownloaded. Every
 * outcome is updated and saved through the repository's unit of work.
 */
using Daldavex.Player.Domain.AggregateModels.Media;
using Daldavex.Player.Domain.AggregateModels.WebApps;
using Mediator;
using Daldavex.Player.Application.Services.Infrastructure;

namespace Daldavex.Player.Application.Commands.WebApps;


public class NotifyWebAppDownloadResultCommandHandler(IWebAppsRepository webAppsRepository,
        IWebAppExtractionService webAppExtractionService) : IRequestHandler<NotifyWebAppDownloadResultCommand>
{
    public async ValueTask<Unit> Handle(NotifyWebAppDownloadResultCommand request, CancellationToken cancellationToken)
    {
        var webApp = webAppsRepository.GetSingleById(request.WebAppId);
        
        // An unknown web app id is ignored silently, with nothing saved.
        if (webApp == null)
        {
            return Unit.Value;
        }

        if (!request.Success)
        {
            webApp.SetDownloadState(DownloadStates.Failed);
            webAppsRepository.Update(webApp);
            webAppsRepository.UnitOfWork.SaveChanges();
            return Unit.Value;
        }
        
        // Extraction runs only after a successful download; a null path is treated the same as a
        // failed download.
        var extractedPath = await webAppExtractionService.ExtractAsync(request.WebAppId);

        if (extractedPath == null)
        {
            webApp.SetDownloadState(DownloadStates.Failed);
            webAppsRepository.Update(webApp);
            webAppsRepository.UnitOfWork.SaveChanges();
            return Unit.Value;
        }
        
        webApp.SetDownloaded(extractedPath);
        webAppsRepository.Update(webApp);
        webAppsRepository.UnitOfWork.SaveChanges();
        
        return Unit.Value;
    }
}
