using System.Reflection;
using Talvono.Core.Infra.Actors;
using Talvono.Grpc;
using Talvono.Messages;
using Talvono.ViewModels.Tabs;

namespace Talvono.ViewModels.Explorer.Client;

/// <summary>
/// A method of a compiled client.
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
    }

    public MethodInfo MethodInfo { get; }

    public ICommand? OpenMethodInWindowCommand { get; }

    public ICommand? NewRequestCommand { get; }

    private void OpenInWindow()
    {
        if (TabFactory.From(this, Io) is { } tab)
        {
            GlobalHub.publish(new OpenChildWindowMessage(tab));
        }
    }
}
