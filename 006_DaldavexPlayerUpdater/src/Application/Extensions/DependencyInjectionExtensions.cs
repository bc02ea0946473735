/*
 * Builds the command line with both subcommands and attaches the given host. It switches the host
 * to the "CLI" environment and registers each handler for its command, so the hosting layer
 * creates handlers from the container and binds their properties. Returns the builder for the
 * caller to finish.
 */
using Daldavex.Player.Updater.Application.Commands;
using System.CommandLine;
using System.CommandLine.Builder;
using System.CommandLine.Hosting;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.DependencyInjection;

namespace Daldavex.Player.Updater.Application.Extensions
{
    [ExcludeFromCodeCoverage]
    public static class DependencyInjectionExtensions
    {
        public static CommandLineBuilder AddApplicationServices(this IHostBuilder hostBuilder)
        {
            var commandLineBuilder = BuildCommandLine();

            commandLineBuilder.UseHost(
                _ => hostBuilder,
                builder =>
                {
                    builder
                        .UseEnvironment("CLI")
                        .UseCommandHandler<UpdateCommand, UpdateCommandHandler>()
                        .UseCommandHandler<UpdateWindowsCommand, UpdateWindowsCommandHandler>();
                });

            return commandLineBuilder;
        }

        private static CommandLineBuilder BuildCommandLine()
        {
            // The root carries an empty description and no handler of its own; the two subcommands
            // do the work.
            var rootCommand = new RootCommand("")
            {
                new UpdateCommand(),
                new UpdateWindowsCommand(),
            };

            return new CommandLineBuilder(rootCommand);
        }
    }
}
