using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc;
using Talvono.Grpc.Dynamic;
using Talvono.Messages;

namespace Talvono.Features;

/// <summary>
/// Writes a new draft functional test of a client's method, then asks for it to be shown.
/// </summary>
public class AddFuncTestFeature
{
    private readonly IOs _io;
    private readonly ClientGroup _client;
    private readonly string _name;
    private readonly string _rootPath;
    private readonly string _clientName;
    private readonly string _methodName;
    private readonly string _description;

    public AddFuncTestFeature(IOs io, ClientGroup client, string name, string rootPath, string clientName,
        string methodName, string description)
    {
        _io = io;
        _client = client;
        _name = name;
        _rootPath = rootPath;
        _clientName = clientName;
        _methodName = methodName;
        _description = description;
    }

    /// <summary>
    /// Writes rootPath/name.ft (the client is compiled first when it is not yet) and publishes
    /// ShowFuncTestMessage. An invalid or taken name, or a method the client lacks, is logged and
    /// writes nothing.
    /// </summary>
    public async Task Add()
    {
        try
        {
            if (string.IsNullOrWhiteSpace(_name) || _name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                throw new ArgumentException($"Not a valid test name: '{_name}'");
            var file = Path.Combine(_rootPath, _name + Ext.funcTestExt);
            if (_io.File.Exists(file)) throw new IOException($"A test named {_name} is in {_rootPath} already");

            var method = await CompileFeature.FindClientMethod(_io, _client, _clientName, _methodName) ??
                         throw new InvalidOperationException($"The client {_clientName} has no method {_methodName}");
            var draft = new FuncTestDataParams(new FuncTestDetails(_name, _description), method,
                typeof(FuncTestJsonReader.TestInputArgs), null,
                DynamicTypes.emitResponseClassForMethod(method, false).ResultValue, new FuncTestSettings(""),
                new FuncTestValidations(false, []), FuncTestStatus.Draft, null);

            FuncTestStructure.createTestCasePath(_io, _rootPath);
            _io.File.WriteAllText(file, new ExportFuncTestFeature(_io, _rootPath, draft, _client.Path).ExportToJson());
            GlobalHub.publish(new ShowFuncTestMessage(file, _client));
        }
        catch (Exception e)
        {
            _io.Log.Error(e);
        }
    }
}
