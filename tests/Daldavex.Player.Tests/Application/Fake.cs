using System.Reflection;

namespace Daldavex.Player.Tests.Application;

/// <summary>
/// A test double of interface T: every call goes to one function; a null answer becomes the
/// return type's default.
/// </summary>
public class Fake<T> : DispatchProxy where T : class
{
    private Func<MethodInfo, object?[], object?> _answer = (_, _) => null;

    public static T Of(Func<MethodInfo, object?[], object?> answer)
    {
        var proxy = Create<T, Fake<T>>();
        ((Fake<T>)(object)proxy)._answer = answer;
        return proxy;
    }

    protected override object? Invoke(MethodInfo? method, object?[]? args) =>
        _answer(method!, args ?? []) ?? (method!.ReturnType.IsValueType && method.ReturnType != typeof(void)
            ? Activator.CreateInstance(method.ReturnType) : null);
}
