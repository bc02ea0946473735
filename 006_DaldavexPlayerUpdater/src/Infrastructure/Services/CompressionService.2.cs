using Daldavex.Player.Updater.Application.Services;
using System.IO.Compression;

namespace Daldavex.Player.Updater.Infrastructure.Services
{
    public class CompressionService : ICompressionService
    {
        /// <summary>
        /// Checks run in argument order, so a missing package is reported before a null target is
        /// looked at.
        /// </summary>
        public void Unzip(string package, string target)
        {
            if (package == null)
                throw new ArgumentNullException("package");

            FileExistsCheck(package);

            if (target == null)
                throw new ArgumentNullException("target");

            DirectoryExistsCheck(target);

            // Extraction overwrites files that already exist in the target, so a folder left by an
            // earlier run does not make the unzip fail.
            ZipFile.ExtractToDirectory(package, target, true);
        }

        private void FileExistsCheck(string package)
        {
            if (!File.Exists(package))
                throw new FileNotFoundException("FileNotFoundException", package);
        }

        private void DirectoryExistsCheck(string target)
        {
            // The target folder is created when it is absent, so callers need not prepare it.
            if (!Directory.Exists(target))
                Directory.CreateDirectory(target);
        }
    }
}
