namespace Talvono.Core.Cs;

public static class ThenExtensions
{
    /// <summary>
    /// Pipes the value into f.
    /// </summary>
    public static TResult Then<T, TResult>(this T value, Func<T, TResult> f)
    {
        return f(value);
    }

    public static void Then<T>(this T value, Action<T> f)
    {
        f(value);
    }
}
