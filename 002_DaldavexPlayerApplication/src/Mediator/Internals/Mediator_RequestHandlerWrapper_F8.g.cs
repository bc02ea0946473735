#nullable enable
#pragma warning disable
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;

namespace Mediator.Internals;

[DebuggerNonUserCode]
[GeneratedCode("Mediator.SourceGenerator", "3.0.0.0")]
[DebuggerStepThrough]
sealed class RequestHandlerWrapper<TRequest, TResponse> : IRequestHandlerBase<TResponse>, IMessageHandlerBase where TRequest : IRequest<TResponse>
{
    public ValueTask<TResponse> Handle(global::Mediator.Mediator mediator, TRequest request, CancellationToken cancellationToken)
    {
        var handler = mediator.Services.GetRequiredService<IRequestHandler<TRequest, TResponse>>();
        var pipelines = mediator.Services.GetServices<IPipelineBehavior<TRequest, TResponse>>();

        MessageHandlerDelegate<TRequest, TResponse> result = handler.Handle;
        if (mediator.ServicesUnderlyingTypeIsArray)
        {
            var pipelinesArray = Unsafe.As<IPipelineBehavior<TRequest, TResponse>[]>(pipelines);
            for (var i = (int)pipelinesArray.Length - 1; i >= 0; i--)
            {
                var pipelineCopy = pipelinesArray[i];
                var handlerCopy = result;

                result = (message, cancellationToken) => pipelineCopy.Handle(message, handlerCopy, cancellationToken);
            }
        }
        else
        {
            foreach (var pipeline in pipelines.Reverse())
            {
                var pipelineCopy = pipeline;
                var handlerCopy = result;

                result = (message, cancellationToken) => pipelineCopy.Handle(message, handlerCopy, cancellationToken);
            }
        }

        return result(request, cancellationToken);
    }

    public ValueTask<TResponse> Handle(global::Mediator.Mediator mediator, IRequest<TResponse> request, CancellationToken cancellationToken)
    {
        return Handle(mediator, (TRequest)request, cancellationToken);
    }

    public async ValueTask<object?> Handle(global::Mediator.Mediator mediator, object request, CancellationToken cancellationToken)
    {
        return await Handle(mediator, (TRequest)request, cancellationToken);
    }
}
