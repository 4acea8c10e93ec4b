using System.Reflection;

namespace Talvono.Grpc.Execution;

/// <summary>
/// Reads the response stream of a server-streaming or duplex call object, whatever its response type.
/// </summary>
public sealed class CallInfo
{
    private readonly PropertyInfo _responseStream;
    private readonly MethodInfo _moveNext;
    private readonly PropertyInfo _current;

    internal CallInfo(Type callType)
    {
        _responseStream = callType.GetProperty("ResponseStream")!;
        var reader = _responseStream.PropertyType;
        _moveNext = reader.GetMethod("MoveNext")!;
        _current = reader.GetProperty("Current")!;
    }

    /// <summary>
    /// Waits for the next response: false once the stream has ended. Cancelling the token ends a pending
    /// read with RpcException (Cancelled), which is the caller's to catch.
    /// </summary>
    public Task<bool> MoveNext(object callResult, CancellationToken token) =>
        (Task<bool>)CallObject.invoke(_moveNext, _responseStream.GetValue(callResult), token)!;

    /// <summary>
    /// The response the last successful MoveNext brought.
    /// </summary>
    public object? GetCurrent(object callResult) => _current.GetValue(_responseStream.GetValue(callResult));
}
