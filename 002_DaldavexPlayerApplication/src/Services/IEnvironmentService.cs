/*
 * Initialize receives the startup arguments, and TestModeEnabled reports what was found there.
 */
namespace Daldavex.Player.Application.Services;

public interface IEnvironmentService
{
    bool TestModeEnabled { get; }

    void Initialize(string[] arguments);
}
