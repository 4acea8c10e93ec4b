/*
 * Shows the error a call ended with, and its value is the exception itself. An RpcException also
 * gets its status code, detail and trailers as children. The shown text is "code: detail" for an
 * RpcException, the message for any other exception, or "null".
 */
using Grpc.Core;

namespace Talvono.ViewModels.Types;

/// <summary>
/// The error a call ended with: for an RpcException, its status and trailers as children.
/// </summary>
public sealed class ExceptionNode : TypeBase
{
    private readonly Exception? _exception;

    public ExceptionNode(string title, Exception? exception)
        : base(title, exception?.GetType() ?? typeof(Exception), true)
    {
        _exception = exception;
        if (exception is RpcException rpc)
        {
            AddItem(NodeFactory.Create("StatusCode", typeof(StatusCode), rpc.StatusCode, false));
            AddItem(new StringNode("Detail", rpc.Status.Detail, false));
            AddItem(new MetadataNode("Trailers", rpc.Trailers));
        }
    }

    public override string FormattedValue => _exception switch
    {
        null => "null",
        RpcException rpc => rpc.StatusCode + ": " + rpc.Status.Detail,
        _ => _exception.Message,
    };

    public override object? GetValue() => _exception;
}
