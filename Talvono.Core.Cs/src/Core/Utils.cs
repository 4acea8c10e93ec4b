using Microsoft.FSharp.Core;
using Newtonsoft.Json;

namespace Talvono.Core;

public static class Utils
{
    /// <summary>
    /// A folder name based on baseName that is free in parentDir: "MyTests", then "MyTests1", "MyTests2" ...
    /// </summary>
    public static string getAvailableFolderName(string parentDir, string baseName)
    {
        var name = baseName;
        for (var i = 1; Exists(Path.Combine(parentDir, name)); i++)
            name = baseName + i;
        return name;
    }

    public static string printTimeSpan(TimeSpan span)
    {
        if (span.TotalSeconds < 1) return $"{span.TotalMilliseconds:0} ms";
        if (span.TotalMinutes < 1) return $"{span.TotalSeconds:0.##} s";
        return $"{(int)span.TotalMinutes} min {span.Seconds} s";
    }

    /// <summary>
    /// Tells whether a value lies outside the Tukey fences (1.5 IQR beyond the quartiles) of values.
    /// </summary>
    public static Func<double, bool> isOutlier(double[] values)
    {
        if (values.Length < 4) return _ => false;
        var sorted = values.Order().ToArray();
        var q1 = Quantile(sorted, 0.25);
        var q3 = Quantile(sorted, 0.75);
        var fence = 1.5 * (q3 - q1);
        return v => v < q1 - fence || v > q3 + fence;
    }

    public static string jsonSerialize(this object value) => JsonConvert.SerializeObject(value, Formatting.Indented);

    /// <summary>
    /// The value, or null for None.
    /// </summary>
    public static T? readOption<T>(this FSharpOption<T>? option) where T : class =>
        FSharpOption<T>.get_IsSome(option) ? option!.Value : null;

    private static bool Exists(string path) => Directory.Exists(path) || File.Exists(path);

    private static double Quantile(double[] sorted, double q)
    {
        var pos = (sorted.Length - 1) * q;
        var lower = (int)Math.Floor(pos);
        var upper = (int)Math.Ceiling(pos);
        return sorted[lower] + (sorted[upper] - sorted[lower]) * (pos - lower);
    }
}
