/*
 * Configures log4net from an XML file after publishing the storage log folder as the global
 * LogDirectory property, and shuts log4net down on Stop.
 */
using System.IO;
using Daldavex.Player.Application.Services.Infrastructure;
using log4net;
using log4net.Config;

namespace Daldavex.Player.Infrastructure.Services
{
    /// <summary>
    /// Initialize a LoggerService instance using the injected IFileStorageService and configuration
    /// </summary>
    internal class LoggerFactory : ILoggerFactory
    {
        private readonly IFileStorageService _fileStorageService;

        public LoggerFactory(IFileStorageService fileStorageService)
        {
            _fileStorageService = fileStorageService;
        }

        public void Initialize()
        {
            GlobalContext.Properties["LogDirectory"] = _fileStorageService.GetLogDirectory();
            // LogDirectory is set before this call so the configuration can use it while loading;
            // the relative file name resolves against the process current directory.
            XmlConfigurator.Configure(new FileInfo("Daldavex.Player.log4net.xml"));
        }

        public void Stop()
        {
            LogManager.Shutdown();
        }
    }
}
