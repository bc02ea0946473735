#nullable enable
#pragma warning disable
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Mediator.Internals;

[DebuggerNonUserCode]
[GeneratedCode("Mediator.SourceGenerator", "3.0.0.0")]
[DebuggerStepThrough]
sealed partial class CommandHandlerWrapper<TRequest, TResponse> : ICommandHandlerBase<TResponse>, IMessageHandlerBase where TRequest : ICommand<TResponse>
{
    public ValueTask<TResponse> Handle(global::Mediator.Mediator mediator, ICommand<TResponse> request, CancellationToken cancellationToken)
    {
        return Handle(mediator, (TRequest)request, cancellationToken);
    }

    public async ValueTask<object?> Handle(global::Mediator.Mediator mediator, object request, CancellationToken cancellationToken)
    {
        return await Handle(mediator, (TRequest)request, cancellationToken);
    }
}
