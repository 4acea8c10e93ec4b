namespace Talvono.Core;

/// <summary>
/// Status colours as brush strings.
/// </summary>
public static class Colors
{
    public const string ok = "#3FB950";
    public const string error = "#F85149";
    public const string disabled = "#8B949E";
}
