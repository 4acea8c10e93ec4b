namespace Talvono.Tests.Shell;

/// <summary>
/// The app's view models share static state (the global hub, the licence, the app data folder), so
/// their tests run alone, after the others.
/// </summary>
[CollectionDefinition(Name, DisableParallelization = true)]
public class AppStateCollection
{
    public const string Name = "App state";
}
