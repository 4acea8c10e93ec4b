namespace Talvono.Core.Interop.AppTypes;

/// <summary>
/// A project folder and the package it belongs to, as kept in the app state.
/// </summary>
public record AppProject(string Path, string Package)
{
    public static AppProject Create(string path, string package) => new(path, package);
}
