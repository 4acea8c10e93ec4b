using System.Collections;
using System.Reflection;
using Microsoft.FSharp.Core;
using Talvono.Grpc;

namespace Talvono.Features;

/// <summary>
/// The request of a test as it is saved: the arguments of the call and, for a method that writes a
/// request stream, its requests.
/// </summary>
public class ExportRequestFeature
{
    private readonly MethodInfo _method;
    private readonly object[] _methodParams;
    private readonly object? _requestStream;

    public ExportRequestFeature(MethodInfo method, object[] methodParams, object? requestStream)
    {
        _method = method;
        _methodParams = methodParams;
        _requestStream = requestStream;
    }

    /// <summary>
    /// The request (a FuncTestJsonReader.TestInputArgs) and its type; an error when the arguments do
    /// not fit the method or the requests are no list.
    /// </summary>
    public FSharpResult<(object instance, Type type), string> GetExportInstance()
    {
        var parameters = _method.GetParameters();
        if (_methodParams.Length != parameters.Length)
            return FSharpResult<(object, Type), string>.NewError(
                $"{_method.Name} takes {parameters.Length} arguments, not {_methodParams.Length}");

        var wrong = parameters.Where((p, i) => _methodParams[i] is { } v && !p.ParameterType.IsInstanceOfType(v)).ToArray();
        if (wrong.Length > 0)
            return FSharpResult<(object, Type), string>.NewError(
                $"Not a value for {string.Join(", ", wrong.Select(p => p.Name))} of {_method.Name}");
        if (_requestStream is not (null or IEnumerable))
            return FSharpResult<(object, Type), string>.NewError($"The requests of {_method.Name} are no list");

        var input = new FuncTestJsonReader.TestInputArgs(_methodParams,
            _requestStream is null ? null : FSharpOption<object>.Some(_requestStream));
        return FSharpResult<(object, Type), string>.NewOk((input, input.GetType()));
    }
}
