/*
 * Builds a Task filter from optional criteria: an always-true lambda is ANDed with an Operations
 * membership test and a State test, each added only when its criterion is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.Tasks.Specifications;

public class TaskSpecification : Specification<Task> {
    public IEnumerable<TaskOperations> Operations { get; set; }
    public TaskStates State { get; set; }

    public override Expression<Func<Task, bool>> ToExpression() {
        Expression<Func<Task, bool>> expression = task => true;

        // A null or empty Operations list adds no condition, so every operation matches.
        if (Operations != null && Operations.Any()) {
            expression = expression.And(task => Operations.Contains(task.Operation));
        }

        if (State != null) {
            expression = expression.And(task => task.State == State);
        }

        return expression;
    }
}
