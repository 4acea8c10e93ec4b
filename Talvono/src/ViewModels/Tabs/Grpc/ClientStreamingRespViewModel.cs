using System.Reflection;

namespace Talvono.ViewModels.Tabs.Grpc;

/// <summary>
/// The response of a client-streaming call, with the state of the call.
/// </summary>
public sealed class ClientStreamingRespViewModel(MethodInfo methodInfo) : UnaryRespViewModel(methodInfo)
{
    private string _statusText = "response";

    /// <summary>
    /// "response" before a call, "writing" while the request stream is open, then the status code.
    /// </summary>
    public string StatusText
    {
        get => _statusText;
        set => RaiseAndSetIfChanged(ref _statusText, value);
    }
}
