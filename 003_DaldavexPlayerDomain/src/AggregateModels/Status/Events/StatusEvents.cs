/*
 * Mediator notifications raised by Status when a version changes, each carrying that Status; the
 * TaskVersionChangedEvent flag is true for task-version changes and false for software-version
 * ones.
 */
using Mediator;

namespace Daldavex.Player.Domain.AggregateModels.Status.Events;

public record ActiveAudioVersionChangedEvent(Status Status) : INotification;
public record ActiveContentVersionChangedEvent(Status Status) : INotification;
public record ScheduledAudioVersionChangedEvent(Status Status) : INotification;
public record ScheduledContentVersionChangedEvent(Status Status) : INotification;
public record ScheduledTasksVersionChangedEvent(Status Status) : INotification;
public record TaskVersionChangedEvent(Status Status, bool TaskVersionChanged) : INotification;
