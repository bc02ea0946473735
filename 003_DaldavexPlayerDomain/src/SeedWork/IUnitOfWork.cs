/*
 * Transaction contract: begin, queue Mediator domain events, save synchronously or asynchronously,
 * and roll back.
 */
using Mediator;

namespace Daldavex.Player.Domain.SeedWork;

public interface IUnitOfWork 
{
    bool BeginTransaction();
    void AddDomainEvents(List<INotification> domainEvents);
    bool SaveChanges();
    Task<bool> SaveEntitiesAsync(CancellationToken cancellationToken = default);
    bool Rollback();
}
