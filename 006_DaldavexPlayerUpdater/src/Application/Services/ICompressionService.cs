/*
 * Extracts an archive at a package path into a target folder.
 */
namespace Daldavex.Player.Updater.Application.Services
{
    public interface ICompressionService
    {
        void Unzip(string package, string target);
    }
}
