using Talvono.Core;
using Talvono.ViewModels.Explorer;
using Talvono.ViewModels.Explorer.Client;
using Talvono.ViewModels.Explorer.FuncTest;
using Talvono.ViewModels.Explorer.PerfTest;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// The tab that shows an explorer item.
/// </summary>
public static class TabFactory
{
    /// <summary>
    /// The tab of item; null for an item no tab shows. file is a saved request to show in it.
    /// </summary>
    public static ITabViewModel? From(IExplorerItem item, IOs io, string? file = null) => item switch
    {
        MethodNode node => new MethodTabViewModel(node, file),
        FileReqNode node => new FileReqTabViewModel(node),
        PerfTestFileNode node when node.ResolveMethod() is { } method => new PerfTestTabViewModel(node, method),
        FuncTestFileNode node => new FuncTestTabViewModel(node),
        _ => null,
    };
}
