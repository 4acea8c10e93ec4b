using System.Reflection;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc;

namespace Talvono.ViewModels.Tabs.Grpc;

/// <summary>
/// The call of a method, of the kind the method is (unary, server, client or duplex streaming).
/// IsBusy while a call runs.
/// </summary>
public class GrpcClientMethodHostViewModel : ViewModelBase
{
    public GrpcClientMethodHostViewModel(MethodInfo mi, ClientGroup cg)
    {
        CallType = GrpcMethod.getMethodType(mi) switch
        {
            MethodType.Unary => new UnaryViewModel(mi, cg),
            MethodType.ServerStreaming => new ServerStreamingViewModel(mi, cg),
            MethodType.ClientStreaming => new ClientStreamingViewModel(mi, cg),
            _ => new DuplexStreamingViewModel(mi, cg),
        };
        CallType.SubscribeTo(x => x.IsBusy, vm => IsBusy = vm.IsBusy);
    }

    public CallViewModelBase CallType { get; }

    /// <summary>
    /// The request as edited: the arguments of the call and, for a call that writes a stream, its
    /// messages (null for the others); ok is false when they do not fit their types.
    /// </summary>
    public (bool ok, object[] parameters, object? stream) GetRequest() => CallType.GetRequest();

    /// <summary>
    /// Shows a request: the arguments of the call (missing ones get defaults) and the messages of the
    /// stream it writes (null: unchanged).
    /// </summary>
    public void ShowRequest(object?[] parameters, object? stream) => CallType.ShowRequest(parameters, stream);

    /// <summary>
    /// Writes the request as edited to a request file (its folder is made when missing); false, with
    /// nothing written, when it does not fit its types.
    /// </summary>
    public bool SaveRequest(string file)
    {
        var (ok, parameters, stream) = GetRequest();
        if (!ok)
        {
            return false;
        }

        Io.Dir.CreateDirectory(Path.GetDirectoryName(file)!);
        Io.File.WriteAllText(file, RequestFileJson.write(CallType.Method, parameters, stream));
        return true;
    }

    /// <summary>
    /// Shows the request a request file holds; throws when the file cannot be read or does not fit the
    /// method.
    /// </summary>
    public void LoadRequest(string file)
    {
        var input = RequestFileJson.read(Io.File.ReadAllText(file), CallType.Method);
        ShowRequest(input.MethodParameters, input.RequestStream?.Value);
    }

    /// <summary>
    /// Called each time the view loads; the call is ready from the start, so there is nothing to do.
    /// </summary>
    public void Init()
    {
    }

    public override void Dispose()
    {
        CallType.Dispose();
        base.Dispose();
    }
}
