namespace Talvono.Core.Interop.AppTypes;

/// <summary>
/// The packages and projects the app knows. The first project of the first package is the selected one.
/// </summary>
public record Root(Package[] Packages);
