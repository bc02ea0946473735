#nullable enable
#pragma warning disable
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Mediator.Internals;

[DebuggerNonUserCode]
[GeneratedCode("Mediator.SourceGenerator", "3.0.0.0")]
[DebuggerStepThrough]
sealed partial class StreamCommandHandlerWrapper<TRequest, TResponse> : IStreamCommandHandlerBase<TResponse>, IStreamMessageHandlerBase where TRequest : IStreamCommand<TResponse>
{
    public IAsyncEnumerable<TResponse> Handle(global::Mediator.Mediator mediator, IStreamCommand<TResponse> request, CancellationToken cancellationToken)
    {
        return Handle(mediator, (TRequest)request, cancellationToken);
    }

    public async IAsyncEnumerable<object?> Handle(global::Mediator.Mediator mediator, object request, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        await foreach (var item in Handle(mediator, (TRequest)request, cancellationToken))
        {
            yield return item;
        }
    }
}
