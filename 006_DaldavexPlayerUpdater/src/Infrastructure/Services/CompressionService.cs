using System.IO.Compression;
using Daldavex.Player.Updater.Application.Services;

namespace Daldavex.Player.Updater.Infrastructure.Services;

internal class CompressionService : ICompressionService
{
    private readonly ILoggerService _loggerService;

    public CompressionService(ILoggerService loggerService)
    {
        _loggerService = loggerService;
    }

    public void Unzip(string package, string target)
    {
        Directory.CreateDirectory(target);

        string targetRoot = Path.GetFullPath(target);
        // The trailing separator keeps a sibling folder such as "target2" from passing the prefix
        // test against "target".
        if (!Path.EndsInDirectorySeparator(targetRoot))
        {
            targetRoot += Path.DirectorySeparatorChar;
        }

        using ZipArchive zipFile = ZipFile.OpenRead(package);
        foreach (ZipArchiveEntry zipEntry in zipFile.Entries)
        {
            // Entry names may contain ".." segments, so the combined path is normalized before the
            // containment check.
            string destinationFilePath = Path.GetFullPath(Path.Combine(targetRoot, zipEntry.FullName));

            if (!destinationFilePath.StartsWith(targetRoot, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException($"Zip entry '{zipEntry.FullName}' would be extracted outside of '{targetRoot}'.");
            }

            // Zip archives mark directory entries with a trailing forward slash and no content to
            // extract.
            if (zipEntry.FullName.EndsWith('/'))
            {
                Directory.CreateDirectory(destinationFilePath);
                continue;
            }

            string? destinationFilePathBase = Path.GetDirectoryName(destinationFilePath);
            if (destinationFilePathBase != null && !Directory.Exists(destinationFilePathBase))
            {
                Directory.CreateDirectory(destinationFilePathBase);
            }

            // Existing files are overwritten, so unpacking over a previous extraction replaces its
            // files.
            zipEntry.ExtractToFile(destinationFilePath, true);
        }

        // The count includes directory entries, not just files.
        _loggerService.Info($"Total files unzipped: {zipFile.Entries.Count}");
    }
}
