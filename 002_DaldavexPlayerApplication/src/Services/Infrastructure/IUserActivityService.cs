/*
 * Declares one synchronous initialization call that takes no parameters and returns no result.
 */
namespace Daldavex.Player.Application.Services.Infrastructure;

public interface IUserActivityService
{
    void Initialize();
}
