using System.Reflection;
using Talvono.Grpc;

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
    }

    public MethodInfo MethodInfo { get; }

    public ICommand? OpenMethodInWindowCommand { get; }

    public ICommand? NewRequestCommand { get; }
}
