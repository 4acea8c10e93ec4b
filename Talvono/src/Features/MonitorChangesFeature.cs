using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Messages;

namespace Talvono.Features;

/// <summary>
/// Watches a project's folder and all its sub-folders, and publishes each file or folder change as a
/// FileChangeMessage on the global hub.
/// </summary>
public class MonitorChangesFeature
{
    // The app watches one project at a time: each Run, from any instance, ends the watch before it.
    private static readonly object _lock = new();
    private static FileSystemWatcher? _watcher;

    private readonly IOs _io;

    public MonitorChangesFeature(IOs io)
    {
        _io = io;
    }

    public void Run(Project project)
    {
        var watcher = new FileSystemWatcher(project.Path) { IncludeSubdirectories = true };
        watcher.Created += OnChanged;
        watcher.Changed += OnChanged;
        watcher.Deleted += OnChanged;
        watcher.Renamed += (_, e) => GlobalHub.publish(new FileChangeMessage(e.FullPath, e.OldFullPath, e.ChangeType));
        watcher.Error += (_, e) => _io.Log.Error(e.GetException());
        watcher.EnableRaisingEvents = true;

        lock (_lock)
        {
            _watcher?.Dispose();
            _watcher = watcher;
        }

        _io.Log.Info($"Watching {project.Path}");
    }

    private static void OnChanged(object sender, FileSystemEventArgs e)
    {
        GlobalHub.publish(new FileChangeMessage(e.FullPath, e.FullPath, e.ChangeType));
    }
}
