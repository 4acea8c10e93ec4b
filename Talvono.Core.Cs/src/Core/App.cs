using Newtonsoft.Json;
using Talvono.Core.Interop.AppTypes;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Core;

/// <summary>
/// App data: the recent projects and the selected one, kept in a JSON file in the app data folder.
/// </summary>
public static class App
{
    private const string StateFileName = "appstate.json";
    private const string DefaultPackage = "Default";
    private const string DefaultProject = "MyProject";

    public static void init(IOs io)
    {
        io.Dir.CreateDirectory(io.AppDataPath);
    }

    /// <summary>
    /// The selected project comes first. Projects whose folder is gone are left out; when none is left,
    /// the default project (created on first use) is given, so the result is never empty.
    /// </summary>
    public static Root loadRoot(IOs io)
    {
        var projects = ReadState(io) is { } state
            ? new[] { state.Selected }.Concat(state.Recent ?? [])
                .Where(p => p != null && !string.IsNullOrWhiteSpace(p.Path))
                .DistinctBy(p => Path.GetFullPath(p.Path))
                .Where(p => io.Dir.Exists(p.Path))
                .ToArray()
            : [];

        if (projects.Length == 0)
        {
            var path = Path.Combine(io.AppDataPath, "Projects", DefaultProject);
            io.Dir.CreateDirectory(path);
            projects = [AppProject.Create(path, DefaultPackage)];
        }

        var packages = projects
            .GroupBy(p => string.IsNullOrWhiteSpace(p.Package) ? DefaultPackage : p.Package)
            .Select(g => new Package(g.Key, g.Select(p => new Project(p.Path)).ToArray()))
            .ToArray();
        return new Root(packages);
    }

    public static void saveAppState(IOs io, AppProject[] recentProjects, AppProject selected)
    {
        io.Dir.CreateDirectory(io.AppDataPath);
        var json = JsonConvert.SerializeObject(new AppState(selected, recentProjects), Formatting.Indented);
        io.File.WriteAllText(StateFile(io), json);
    }

    private static AppState? ReadState(IOs io)
    {
        var file = StateFile(io);
        if (!io.File.Exists(file)) return null;
        try
        {
            return JsonConvert.DeserializeObject<AppState>(io.File.ReadAllText(file));
        }
        catch (Exception e)
        {
            io.Log.Error(e);
            return null;
        }
    }

    private static string StateFile(IOs io) => Path.Combine(io.AppDataPath, StateFileName);
}
