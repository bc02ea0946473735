using Daldavex.Player.Updater.Application.Services;
using Daldavex.Player.Updater.Infrastructure.Services;
using Microsoft.Extensions.DependencyInjection;
using System.Diagnostics.CodeAnalysis;

namespace Daldavex.Player.Updater.Infrastructure.Extensions
{
    [ExcludeFromCodeCoverage]
    public static class DependencyInjectionExtensions
    {
        /// <summary>
        /// All services are singletons, created once for the whole process; settings are still read
        /// from the registry on each call.
        /// </summary>
        public static IServiceCollection AddInfrastructureServices(this IServiceCollection services)
        {
            services.AddSingleton<ICompressionService, CompressionService>();
            services.AddSingleton<IFileService, FileService>();
            services.AddSingleton<IProcessService, ProcessService>();
            services.AddSingleton<ILoggerService, LoggerService>();
            services.AddSingleton<ISettingsProviderService, SettingsProviderService>();
            services.AddSingleton<IWindowsUpdateService, WindowsUpdateService>();

            return services;
        }
    }
}
