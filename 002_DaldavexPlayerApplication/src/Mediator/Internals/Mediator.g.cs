using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;

namespace Mediator.Internals
{
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.DebuggerStepThroughAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Mediator.SourceGenerator", "3.0.0.0")]
    internal sealed partial class QueryHandlerWrapper<TRequest, TResponse> : IQueryHandlerBase<TResponse>, IMessageHandlerBase where TRequest : IQuery<TResponse>
    {
        public ValueTask<TResponse> Handle(Mediator mediator, IQuery<TResponse> request, CancellationToken cancellationToken) => Handle(mediator, (TRequest)request, cancellationToken);

        public async ValueTask<object> Handle(Mediator mediator, object request, CancellationToken cancellationToken) => await Handle(mediator, (TRequest)request, cancellationToken);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.DebuggerStepThroughAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Mediator.SourceGenerator", "3.0.0.0")]
    internal sealed partial class StreamQueryHandlerWrapper<TRequest, TResponse> : IStreamQueryHandlerBase<TResponse>, IStreamMessageHandlerBase where TRequest : IStreamQuery<TResponse>
    {
        public IAsyncEnumerable<TResponse> Handle(Mediator mediator, IStreamQuery<TResponse> request, CancellationToken cancellationToken) => Handle(mediator, (TRequest)request, cancellationToken);

        public async IAsyncEnumerable<object> Handle(Mediator mediator, object request, [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            await foreach (var current in Handle(mediator, (TRequest)request, cancellationToken))
            {
                yield return current!;
            }
        }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Diagnostics.DebuggerStepThroughAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Mediator.SourceGenerator", "3.0.0.0")]
    internal sealed class NotificationHandlerWrapper<TNotification> : INotificationHandlerBase where TNotification : INotification
    {
        public ValueTask Handle(Mediator mediator, TNotification notification, CancellationToken cancellationToken)
        {
            var handlers = mediator.Services.GetServices<INotificationHandler<TNotification>>();
            var isArray = mediator.ServicesUnderlyingTypeIsArray;

            if (isArray && Unsafe.As<INotificationHandler<TNotification>[]>(handlers).Length is 0)
            {
                return default;
            }

            return mediator.NotificationPublisher.Publish(new NotificationHandlers<TNotification>(handlers, isArray), notification, cancellationToken);
        }

        public ValueTask Handle(Mediator mediator, object notification, CancellationToken cancellationToken) => Handle(mediator, (TNotification)notification, cancellationToken);
    }

    internal sealed class ContainerProbe0 : IContainerProbe
    {
    }

    internal sealed class ContainerProbe1 : IContainerProbe
    {
    }
}
