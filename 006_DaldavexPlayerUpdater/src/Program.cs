using System.CommandLine;
using System.CommandLine.Builder;
using System.CommandLine.Hosting;
using System.CommandLine.Parsing;
using Daldavex.Player.Updater.Application.Extensions;
using Daldavex.Player.Updater.Infrastructure.Extensions;
using log4net;
using log4net.Config;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using ILogger = log4net.Core.ILogger;

namespace Daldavex.Player.Updater;

internal static class Program
{
    public static int Main(string[] args)
    {
        // Logging is configured before the host is built so that parse errors reported by the
        // middleware below already reach the configured appenders.
        XmlConfigurator.Configure(LogManager.GetRepository(System.Reflection.Assembly.GetEntryAssembly()),
            new FileInfo("Daldavex.Player.Updater.log4net.xml"));

        var parser = Host
            .CreateDefaultBuilder(args)
            .ConfigureServices(services =>
            {
                services.AddInfrastructureServices();
            })
            .AddApplicationServices()
            .AddErrorHandler()
            .UseDefaults()
            .Build();

        return parser.Invoke(args);
    }

    /// <summary>
    /// Parse errors are only logged here; invocation still continues to the next middleware, which
    /// reports them to the console as usual.
    /// </summary>
    private static CommandLineBuilder AddErrorHandler(this CommandLineBuilder commandLineBuilder)
    {
        return commandLineBuilder.AddMiddleware((context, next) =>
        {
            if (context.ParseResult.Errors.Any())
            {
                ILog logger = LogManager.GetLogger(typeof(Program));
                foreach (ParseError error in context.ParseResult.Errors)
                {
                    logger.Error(error.Message);
                }
            }

            return next(context);
        });
    }
}
