/*
 * Stops processes and starts applications, both given as string arrays.
 */
using Daldavex.Player.Updater.Application.Services;

namespace Daldavex.Player.Updater.Application.Services
{
    public interface IProcessService
    {
        void Start(string[] listApps);
        void Stop(string[] processes);
    }
}
