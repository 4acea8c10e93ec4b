using Talvono.Core;
using Talvono.Reports;
using Talvono.ViewModels.Explorer;
using Talvono.ViewModels.Explorer.Client;
using Talvono.ViewModels.Explorer.FuncTest;
using Talvono.ViewModels.Explorer.PerfTest;
using Talvono.ViewModels.Explorer.TestSet;
using Talvono.ViewModels.Tabs.Grpc.TestSet;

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
        TestSetFileNode node when Path.GetExtension(node.FullPath) == Ext.reportExt => ShowReport(node.FullPath, io),
        TestSetFileNode node => new TestSetTabViewModel(new GrpcTestSetHostViewModel(node)),
        _ => null,
    };

    /// <summary>
    /// A test set's report opens in the desktop's browser, not in a tab.
    /// </summary>
    private static ITabViewModel? ShowReport(string file, IOs io)
    {
        try
        {
            new BrowserReportVisualizer { HtmlFile = file }.Show();
        }
        catch (Exception e)
        {
            io.Log.Error(e);
        }

        return null;
    }
}
