using System.Reflection;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Features;

/// <summary>
/// Writes a new draft test of a client's method to rootPath/name plus the kind's extension, then asks
/// for it to be shown; each kind of test makes its own draft and message.
/// </summary>
public abstract class AddTestFeature
{
    protected readonly IOs _io;
    protected readonly ClientGroup _client;
    protected readonly string _name;
    protected readonly string _rootPath;
    protected readonly string _description;
    private readonly string _clientName;
    private readonly string _methodName;
    private readonly string _ext;

    protected AddTestFeature(IOs io, ClientGroup client, string name, string rootPath, string clientName,
        string methodName, string description, string ext)
    {
        _io = io;
        _client = client;
        _name = name;
        _rootPath = rootPath;
        _clientName = clientName;
        _methodName = methodName;
        _description = description;
        _ext = ext;
    }

    /// <summary>
    /// Writes the test (the client is compiled first when it is not yet) and asks for it to be shown.
    /// An invalid or taken name, or a method the client lacks, is logged and writes nothing.
    /// </summary>
    public async Task Add()
    {
        try
        {
            if (string.IsNullOrWhiteSpace(_name) || _name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                throw new ArgumentException($"Not a valid test name: '{_name}'");
            var file = Path.Combine(_rootPath, _name + _ext);
            if (_io.File.Exists(file)) throw new IOException($"A test named {_name} is in {_rootPath} already");

            var method = await CompileFeature.FindClientMethod(_io, _client, _clientName, _methodName) ??
                         throw new InvalidOperationException($"The client {_clientName} has no method {_methodName}");
            Write(file, method);
        }
        catch (Exception e)
        {
            _io.Log.Error(e);
        }
    }

    /// <summary>
    /// Writes the draft test of method to file, then publishes the message that shows it.
    /// </summary>
    protected abstract void Write(string file, MethodInfo method);
}
