using System.Reflection;
using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Grpc;
using Talvono.Messages;
using Talvono.ViewModels.Tabs;
using Talvono.ViewModels.Tabs.Grpc;

namespace Talvono.ViewModels.Explorer.Client;

/// <summary>
/// A method of a compiled client, with the requests of the method saved as files below it.
/// </summary>
public class MethodNode : NodeBase
{
    public MethodNode(MethodInfo methodInfo)
    {
        MethodInfo = methodInfo;
        Title = methodInfo.Name;
        SubTitle = GrpcMethod.getMethodType(methodInfo).ToString();
        CanOpen = true;
        OpenMethodInWindowCommand = CreateCommand(OpenInWindow);
        NewRequestCommand = CreateCommand(() => { NewRequest(); });
    }

    public MethodInfo MethodInfo { get; }

    public ICommand? OpenMethodInWindowCommand { get; }

    /// <summary>
    /// Saves the request of the method's open tab, or a default one, as a new file below this node.
    /// </summary>
    public ICommand? NewRequestCommand { get; }

    /// <summary>
    /// Lists the request files of the client's requests folder whose method is this one; the node must
    /// be below its client's root.
    /// </summary>
    public override void Init()
    {
        Clear();
        var dir = ClientStructure.getRequestsPath(FindParentNode<ClientRootNode>().ClientPath);
        if (!Io.Dir.Exists(dir))
        {
            return;
        }

        foreach (var file in Io.Dir.GetFiles(dir, "*" + Ext.requestFileExt, SearchOption.TopDirectoryOnly)
                     .Order(StringComparer.Ordinal))
        {
            var method = Core.Instance.jsonSelectObject<string>("$.Method", ReadText(file));
            if (method.IsOk && method.ResultValue == MethodInfo.Name)
            {
                AddItem(new FileReqNode(file));
            }
        }
    }

    /// <summary>
    /// Writes the request of the method's open tab (a default request when none is open) to a new file
    /// in the client's requests folder, named after the method, and shows it below this node. Null when
    /// the request does not fit its types.
    /// </summary>
    public FileReqNode? NewRequest()
    {
        var client = FindParentNode<ClientRootNode>().Client;
        var dir = ClientStructure.getRequestsPath(client.Path);
        var file = Path.Combine(dir, MethodInfo.Name + Ext.requestFileExt);
        for (var i = 2; Io.File.Exists(file); i++)
        {
            file = Path.Combine(dir, $"{MethodInfo.Name} ({i}){Ext.requestFileExt}");
        }

        bool saved;
        if (MethodTabViewModel.FindOpen(Path.Combine(client.Path, MethodInfo.Name)) is { } tab)
        {
            saved = tab.ClientMethod.SaveRequest(file);
        }
        else
        {
            using var host = new GrpcClientMethodHostViewModel(MethodInfo, client);
            saved = host.SaveRequest(file);
        }

        if (!saved)
        {
            Io.Log.Error($"The request of {MethodInfo.Name} does not fit its types: it is not saved");
            return null;
        }

        var node = new FileReqNode(file);
        AddItem(node);
        IsExpanded = true;
        return node;
    }

    private string ReadText(string file)
    {
        try
        {
            return Io.File.ReadAllText(file);
        }
        catch (IOException e)
        {
            Io.Log.Error(e);
            return "";
        }
    }

    private void OpenInWindow()
    {
        if (TabFactory.From(this, Io) is { } tab)
        {
            GlobalHub.publish(new OpenChildWindowMessage(tab));
        }
    }
}
