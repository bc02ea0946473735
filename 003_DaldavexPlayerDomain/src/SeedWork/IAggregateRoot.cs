namespace Daldavex.Player.Domain.SeedWork;

/// <summary>
/// Marks the aggregate roots, the only entities a repository writes.
/// </summary>
public interface IAggregateRoot
{
}
