/*
 * Applies no filtering: its expression returns true for every notification, so queries using it
 * return all of them.
 */
using System.Linq.Expressions;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.Notifications.Specifications;

public class NotificationSpecification: Specification<Notification>
{
    public override Expression<Func<Notification, bool>> ToExpression()
    {
         Expression<Func<Notification, bool>> specification = notification => true;
         
         return specification;
    }
}
