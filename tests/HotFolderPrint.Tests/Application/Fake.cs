using System.Reflection;

namespace HotFolderPrint.Tests.Application;

// Test double for an adapter interface: records calls, answers through On or with defaults.
public class Fake<T> : DispatchProxy where T : class
{
    public List<string> Calls { get; } = [];
    public Func<MethodInfo, object?[], object?>? On { get; set; }

    public static (T Proxy, Fake<T> Fake) Make(Func<MethodInfo, object?[], object?>? on = null)
    {
        var proxy = Create<T, Fake<T>>();
        var fake = (Fake<T>)(object)proxy;
        fake.On = on;
        return (proxy, fake);
    }

    protected override object? Invoke(MethodInfo? method, object?[]? args)
    {
        Calls.Add(method!.Name);
        var result = On?.Invoke(method, args ?? []);
        var type = method.ReturnType;
        if (type == typeof(Task)) return Task.CompletedTask;
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
            return typeof(Task).GetMethod(nameof(Task.FromResult))!.MakeGenericMethod(type.GenericTypeArguments[0]).Invoke(null, [result]);
        return result;
    }
}
