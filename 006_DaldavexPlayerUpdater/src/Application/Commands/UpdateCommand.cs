/*
 * Defines the "update" subcommand (alias "u") and its string options. Each value arrives as one
 * string, so lists such as processes or exceptions are passed semicolon-separated and split later
 * by the handler.
 */
using System.CommandLine;

namespace Daldavex.Player.Updater.Application.Commands
{
    internal class UpdateCommand : Command
    {
        public UpdateCommand()
            : base("update")
        {
            AddAlias("u");

            // Package, target and apps are required, so parsing fails before the handler runs if
            // any is missing; the other four options are optional and stay null when omitted.
            var package = new Option<string>("--package");
            package.AddAlias("pa");
            package.IsRequired = true;
            AddOption(package);

            var target = new Option<string>("--target");
            target.AddAlias("t");
            target.IsRequired = true;
            AddOption(target);

            var apps = new Option<string>("--apps");
            apps.AddAlias("a");
            apps.IsRequired = true;
            AddOption(apps);

            var processes = new Option<string>("--processes");
            processes.AddAlias("pr");
            AddOption(processes);

            var fileExceptions = new Option<string>("--fileExceptions");
            fileExceptions.AddAlias("fe");
            AddOption(fileExceptions);

            var directoryExceptions = new Option<string>("--directoryExceptions");
            directoryExceptions.AddAlias("de");
            AddOption(directoryExceptions);

            var extensionExceptions = new Option<string>("--extensionExceptions");
            extensionExceptions.AddAlias("ee");
            AddOption(extensionExceptions);
        }
    }
}
