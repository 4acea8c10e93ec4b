/*
 * Drives a TabHostViewModel only through OpenTabMessage posts on GlobalHub and through the tabs'
 * own close commands, then checks its Items and SelectedItem. Every post or command is followed by
 * a WaitFor poll on the host's state rather than an immediate check. The first test shows that a
 * second tab for the same method and URL reselects the first tab instead of being added. The
 * second shows that deleting a client closes that client's tab, keeps the other and removes the
 * client's folder.
 */
using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Messages;
using Talvono.Tests.Grpc;
using Talvono.Tests.Shell;
using Talvono.ViewModels.Explorer.Client;
using Talvono.ViewModels.Tabs;
using static Talvono.Tests.Calls.EchoTabs;

namespace Talvono.Tests.Calls;

/// <summary>
/// In AppStateCollection, so xUnit runs these tests one at a time with the other classes there,
/// which also post on the process-wide GlobalHub.
/// </summary>
[Collection(AppStateCollection.Name)]
public class TabHostTests
{
    [Fact]
    public async Task The_tab_host_opens_reselects_and_closes_tabs_on_the_hub_messages()
    {
        using var host = new TabHostViewModel();
        var unary = await Open("EchoAsync", "http://127.0.0.1:1");
        // A second tab for the same method and URL: posting it selects `unary` again, and `opened`
        // still holds only [unary, stream].
        var unaryAgain = await Open("EchoAsync", "http://127.0.0.1:1");
        var stream = await Open("ServerStream", "http://127.0.0.1:1");

        GlobalHub.publish(new OpenTabMessage(unary));
        await WaitFor(() => host.SelectedItem == unary);
        GlobalHub.publish(new OpenTabMessage(stream));
        await WaitFor(() => host.SelectedItem == stream);
        GlobalHub.publish(new OpenTabMessage(unaryAgain));
        await WaitFor(() => host.SelectedItem == unary);
        var opened = host.Items.ToArray();

        // Closing all the others from `unary` should leave exactly that tab, as the
        // afterCloseOthers assert shows.
        unary.CloseAllOthersCommand.Execute(null);
        await WaitFor(() => host.Items.Count == 1);
        var afterCloseOthers = host.Items.ToArray();
        unary.CloseCommand.Execute(null);
        await WaitFor(() => host.Items.Count == 0);
        // `last` is kept so that its CloseAllCommand can empty the host; CloseAll from either of
        // the two tabs should clear both.
        var last = await Open("ServerStream", "http://127.0.0.1:1");
        GlobalHub.publish(new OpenTabMessage(await Open("EchoAsync", "http://127.0.0.1:1")));
        GlobalHub.publish(new OpenTabMessage(last));
        await WaitFor(() => host.Items.Count == 2);
        last.CloseAllCommand.Execute(null);
        await WaitFor(() => host.Items.Count == 0);

        Assert.Equal([unary, stream], opened);
        Assert.Equal([unary], afterCloseOthers);
    }

    [Fact]
    public async Task Deleting_a_client_closes_its_tabs_and_no_others()
    {
        using var host = new TabHostViewModel();
        var folder = TempAppData.NewFolder("deleted");
        var root = new ClientRootNode(new ClientGroup("Gone", folder, [], [], [], FSharpOption<ClientConfig>.None, []),
            (await StubProtos.echoMethod("EchoAsync")).DeclaringType);
        root.Init();
        var gone = TabFactory.From(root.Items.OfType<MethodNode>().First(), LocalOs.Instance)!;
        var kept = await Open("EchoAsync", "http://127.0.0.1:1");
        GlobalHub.publish(new OpenTabMessage(gone));
        GlobalHub.publish(new OpenTabMessage(kept));
        await WaitFor(() => host.Items.Count == 2);

        root.DeleteCommand.Execute(null);
        await WaitFor(() => host.Items.Count == 1);

        Assert.Equal([kept], host.Items);
        Assert.False(Directory.Exists(folder));
    }
}
