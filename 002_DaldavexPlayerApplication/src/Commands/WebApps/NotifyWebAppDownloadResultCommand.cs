/*
 * Request data saying whether the download of one web app, identified by id, succeeded.
 */
using Mediator;

namespace Daldavex.Player.Application.Commands.WebApps
{
    public class NotifyWebAppDownloadResultCommand : IRequest
    {
        public Guid WebAppId { get; set; }

        public bool Success { get; set; }
    }
}
