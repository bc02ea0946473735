/*
 * Offers a Start that takes a port and a matching Stop.
 */
namespace Daldavex.Player.Application.Services.Infrastructure;

public interface IControlService
{
    void Start(int port);
    void Stop();
}
