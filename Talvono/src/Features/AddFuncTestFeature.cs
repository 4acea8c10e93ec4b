/*
 * Supplies the functional-test step of AddTestFeature: Add checks the name and finds the method,
 * then calls Write, which builds a draft, turns it into JSON through ExportFuncTestFeature, writes
 * the file and publishes the message.
 */
using System.Reflection;
using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc;
using Talvono.Grpc.Dynamic;
using Talvono.Messages;

namespace Talvono.Features;

/// <summary>
/// Writes a new draft functional test of a client's method, rootPath/name.ft, then publishes
/// ShowFuncTestMessage (see <see cref="AddTestFeature.Add"/>).
/// </summary>
public class AddFuncTestFeature(IOs io, ClientGroup client, string name, string rootPath, string clientName,
    string methodName, string description)
    : AddTestFeature(io, client, name, rootPath, clientName, methodName, description, Ext.funcTestExt)
{
    protected override void Write(string file, MethodInfo method)
    {
        // The draft pairs the method with a response class emitted for it, and starts with empty
        // settings, no validations and Draft status.
        var draft = new FuncTestDataParams(new FuncTestDetails(_name, _description), method,
            typeof(FuncTestJsonReader.TestInputArgs), null,
            DynamicTypes.emitResponseClassForMethod(method, false).ResultValue, new FuncTestSettings(""),
            new FuncTestValidations(false, []), FuncTestStatus.Draft, null);

        // This comes before WriteAllText, which throws when the target folder is missing; any
        // exception here reaches Add's catch and is logged.
        FuncTestStructure.createTestCasePath(_io, _rootPath);
        _io.File.WriteAllText(file, new ExportFuncTestFeature(_io, _rootPath, draft, _client.Path).ExportToJson());
        // Publishing comes only after the write, so whatever shows the test finds the file on
        // disk.
        GlobalHub.publish(new ShowFuncTestMessage(file, _client));
    }
}
