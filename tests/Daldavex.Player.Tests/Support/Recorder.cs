using System.Collections.Concurrent;
using System.Reflection;

namespace Daldavex.Player.Tests.Support;

/// <summary>
/// A test double for any interface: it records each call and answers with an empty value
/// (default, "", an empty task) unless the test set an answer for that member.
/// </summary>
public class Recorder<T> : DispatchProxy where T : class
{
    public ConcurrentQueue<(string Member, object?[] Args)> Calls { get; } = new();
    public Dictionary<string, Func<object?[], object?>> Answers { get; } = [];

    public static (T Double, Recorder<T> Recorder) Create()
    {
        var proxy = DispatchProxy.Create<T, Recorder<T>>();
        // DispatchProxy.Create returns a generated type that derives from Recorder<T> and
        // implements T. The cast goes through object because the compiler cannot see that.
        return (proxy, (Recorder<T>)(object)proxy);
    }

    public IEnumerable<object?[]> CallsTo(string member) => Calls.Where(call => call.Member == member).Select(call => call.Args);

    protected override object? Invoke(MethodInfo? method, object?[]? args)
    {
        // Property getters are recorded and answered under the bare property name, so Answers["X"]
        // serves getter X. Setters keep their "set_" prefix.
        var name = method!.Name.StartsWith("get_") ? method.Name[4..] : method.Name;
        Calls.Enqueue((name, args ?? []));
        // Answers is a plain Dictionary read without a lock, so set answers before calls can
        // arrive from other threads.
        var answer = Answers.TryGetValue(name, out var answerOf) ? answerOf(args ?? []) : null;
        return Wrap(method.ReturnType, answer);
    }

    private static object? Wrap(Type type, object? answer)
    {
        if (type == typeof(void)) return null;
        if (type == typeof(Task)) return Task.CompletedTask;
        if (type == typeof(ValueTask)) return ValueTask.CompletedTask;
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
        {
            var inner = type.GetGenericArguments()[0];
            // T is only known at run time, hence the reflection. Wrapping the inner type first
            // makes Task<string> yield "" and Task<int> yield 0.
            return typeof(Task).GetMethod(nameof(Task.FromResult))!.MakeGenericMethod(inner).Invoke(null, [Wrap(inner, answer)]);
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ValueTask<>))
        {
            var inner = type.GetGenericArguments()[0];
            return Activator.CreateInstance(type, Wrap(inner, answer));
        }
        // A null answer falls through to the empty value, so a string member answers "" rather
        // than null.
        if (answer != null) return answer;
        if (type == typeof(string)) return string.Empty;
        return type.IsValueType ? Activator.CreateInstance(type) : null;
    }
}
