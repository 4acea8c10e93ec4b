/*
 * Runs app shutdown: autosaves every open method tab, then saves the recent-project list with the
 * selected project as app state, and finally closes the app.
 */
using Talvono.Core;
using Talvono.Core.Interop.AppTypes;
using Talvono.Grpc;
using Talvono.ViewModels;
using Talvono.ViewModels.Tabs;

namespace Talvono.Features;

public class ShutdownFeature
{
    private readonly MainWindowViewModel _main;

    public ShutdownFeature(MainWindowViewModel main)
    {
        _main = main;
    }

    public void Run()
    {
        // Open method tabs keep their requests for the next start.
        foreach (var tab in _main.OpenTabs.OfType<MethodTabViewModel>())
            tab.AutoSave();

        var recentProjects = _main.ProjectMenuViewModel.RecentProjects
            .Select(p => AppProject.Create(p.Path, p.Package)).ToArray();
        
        // First throws InvalidOperationException if no recent project is selected, so app state is
        // then neither saved nor the app closed.
        var selectedProject = _main.ProjectMenuViewModel.RecentProjects.First(p => p.IsSelected);
        
        var proj = AppProject.Create(selectedProject.Path, selectedProject.Package);
        App.saveAppState(_main.Io, recentProjects, proj);
        Shutdown.closeApp();
    }
}
