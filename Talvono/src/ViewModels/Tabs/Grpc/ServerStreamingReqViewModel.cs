using System.Reflection;

namespace Talvono.ViewModels.Tabs.Grpc;

/// <summary>
/// The request of a server-streaming call.
/// </summary>
public sealed class ServerStreamingReqViewModel(MethodInfo methodInfo) : UnaryReqViewModel(methodInfo, true, null);
