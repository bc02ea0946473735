namespace Daldavex.Player.Application.Commands.Player;

/// <summary>
/// Sends one heartbeat to the server.
/// </summary>
public class BeatCommand : IRequest;
