/*
 * Mediator request that carries one untyped message object and returns no value.
 */
using Mediator;

namespace Daldavex.Player.Application.Commands.Stats;

public record ProcessItemStartedCommand(object Message) : IRequest;
