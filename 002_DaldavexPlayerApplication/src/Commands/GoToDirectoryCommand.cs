/*
 * Defines a mediator request that carries a directory path, and its handler, which hands that path
 * to the system service's OpenFolder.
 */
using Daldavex.Player.Application.Services.Infrastructure;
using Mediator;

namespace Daldavex.Player.Application.Commands
{
    public class GoToDirectoryCommand(string directoryPath) : IRequest
    {
        public string DirectoryPath { get; set; } = directoryPath;
    }

    internal class GoToDirectoryCommandHandler(ISystemService systemService) : IRequestHandler<GoToDirectoryCommand>
    {
        private readonly ISystemService _systemService = systemService;

        public ValueTask<Unit> Handle(GoToDirectoryCommand request, CancellationToken cancellationToken)
        {
            _systemService.OpenFolder(request.DirectoryPath);
            // Returns an already completed unit result, since the folder call runs synchronously
            // before the handler returns.
            return Unit.ValueTask;
        }
    }
}
