// Stand-in for the package System.CommandLine.Hosting, which the package registry here does not
// serve. It holds only what the updater calls: UseHost and UseCommandHandler<TCommand, THandler>.
// Binding option values to the handler's properties is left to the served
// System.CommandLine.NamingConventionBinder.
using System.CommandLine.Builder;
using System.CommandLine.Invocation;
using System.CommandLine.NamingConventionBinder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace System.CommandLine.Hosting;

public static class HostingExtensions
{
    /// <summary>
    /// On each invocation the host is built from the factory's builder, started around the rest of
    /// the pipeline and stopped afterwards; handlers reach it through the binding context.
    /// </summary>
    public static CommandLineBuilder UseHost(
        this CommandLineBuilder builder,
        Func<string[], IHostBuilder> hostBuilderFactory,
        Action<IHostBuilder>? configureHost = null)
    {
        return builder.AddMiddleware(async (context, next) =>
        {
            IHostBuilder hostBuilder = hostBuilderFactory(context.ParseResult.UnmatchedTokens.ToArray());
            hostBuilder.Properties[typeof(InvocationContext)] = context;
            configureHost?.Invoke(hostBuilder);

            using IHost host = hostBuilder.Build();
            context.BindingContext.AddService(typeof(IHost), _ => host);

            await host.StartAsync();
            await next(context);
            await host.StopAsync();
        });
    }

    /// <summary>
    /// When the parsed command is a TCommand, its handler becomes a THandler taken from the host's
    /// container, whose InvokeAsync is called once the options are bound to its properties.
    /// </summary>
    public static IHostBuilder UseCommandHandler<TCommand, THandler>(this IHostBuilder builder)
        where TCommand : Command
        where THandler : ICommandHandler
    {
        if (builder.Properties.TryGetValue(typeof(InvocationContext), out object? value)
            && value is InvocationContext context
            && context.ParseResult.CommandResult.Command is TCommand command)
        {
            builder.ConfigureServices((_, services) => services.AddTransient(typeof(THandler)));
            command.Handler = CommandHandler.Create(typeof(THandler).GetMethod(nameof(ICommandHandler.InvokeAsync))!);
            context.BindingContext.AddService(typeof(THandler),
                provider => provider.GetRequiredService<IHost>().Services.GetRequiredService<THandler>());
        }

        return builder;
    }
}
