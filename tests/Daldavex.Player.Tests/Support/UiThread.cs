using System.Collections.Concurrent;

namespace Daldavex.Player.Tests.Support;

/// <summary>
/// Runs work the way the program's dispatcher does: on one thread whose synchronization context
/// brings every continuation back to it. Jobs started from a dispatcher timer (beat, push
/// notifications) rely on that; for example LiteDB's shared engine commits a transaction on the
/// thread that began it.
/// </summary>
public sealed class UiThread : SynchronizationContext
{
    private readonly BlockingCollection<(SendOrPostCallback Callback, object? State)> _queue = new();

    public static Task RunAsync(Func<Task> work)
    {
        var done = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        var thread = new Thread(() =>
        {
            var context = new UiThread();
            SetSynchronizationContext(context);
            context.Post(async _ =>
            {
                try
                {
                    await work();
                    done.SetResult();
                }
                catch (Exception exception)
                {
                    done.SetException(exception);
                }
                finally
                {
                    context._queue.CompleteAdding();
                }
            }, null);
            foreach (var (callback, state) in context._queue.GetConsumingEnumerable()) callback(state);
        }) { IsBackground = true };
        thread.Start();
        return done.Task;
    }

    public override void Post(SendOrPostCallback d, object? state)
    {
        // What comes after the work has ended runs on the thread pool.
        try
        {
            _queue.Add((d, state));
        }
        catch (InvalidOperationException)
        {
            ThreadPool.QueueUserWorkItem(_ => d(state));
        }
    }
}
