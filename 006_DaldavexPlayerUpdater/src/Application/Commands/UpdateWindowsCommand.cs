/*
 * Declares the "update-windows" subcommand, alias "uw", which takes no options.
 */
using System.CommandLine;

namespace Daldavex.Player.Updater.Application.Commands
{
    public class UpdateWindowsCommand : Command
    {
        public UpdateWindowsCommand()
            : base("update-windows")
        {
            AddAlias("uw");
        }
    }
}
