using System.Reactive.Linq;
using System.Reflection;
using Talvono.Core;
using Talvono.Core.Cs;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Grpc;
using Talvono.ViewModels.Explorer.FuncTest;
using Talvono.ViewModels.Tabs.Grpc;
using Talvono.ViewModels.Tabs.Grpc.FuncTest;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// The tab of a functional test file: the test of the kind of its method (unary, server streaming,
/// client streaming, duplex), once its client is compiled. The test is saved when the tab closes, to
/// its file where it is then.
/// </summary>
public sealed class FuncTestTabViewModel : TabViewModelBase
{
    private readonly FuncTestFileNode _node;
    private readonly FuncTestRootNode _root;
    private ViewModelBase? _clientMethod;
    private Action? _save;

    public FuncTestTabViewModel(FuncTestFileNode node)
    {
        _node = node;
        _root = node.FindParentNode<FuncTestRootNode>();
        Client = _root.Client;
        node.WhenAnyValue(n => n.FullPath).Skip(1).Subscribe(_ =>
        {
            this.RaisePropertyChanged(nameof(Title));
            this.RaisePropertyChanged(nameof(SubTitle));
        }).Then(MarkForCleanup);
        IsBusy = true;
        Loaded = Load(_root.ClientType);
    }

    public ClientGroup Client { get; }

    /// <summary>
    /// The test's file, where its node is: it follows a rename or a move.
    /// </summary>
    public string TestFile => _node.FullPath;

    /// <summary>
    /// The test; null until it is loaded, and when it cannot be.
    /// </summary>
    public ViewModelBase? ClientMethod
    {
        get => _clientMethod;
        private set => RaiseAndSetIfChanged(ref _clientMethod, value);
    }

    /// <summary>
    /// Ends once the test is loaded (or could not be).
    /// </summary>
    public Task Loaded { get; }

    public override string Title => Path.GetFileNameWithoutExtension(TestFile);

    public override string SubTitle => $"{Client.Name}: {Path.GetRelativePath(_root.TestsPath, TestFile)}";

    /// <summary>
    /// The test file: one tab per test.
    /// </summary>
    public override string Id => TestFile;

    public override void Dispose()
    {
        Exec(() => _save?.Invoke());
        ClientMethod?.Dispose();
        base.Dispose();
    }

    /// <summary>
    /// Finds the method the file tests (compiling the client when it is not yet) and shows the test.
    /// </summary>
    private async Task Load(Type? clientType)
    {
        try
        {
            var json = Io.File.ReadAllText(TestFile);
            var methodName = Instance.jsonSelectObject<string>("$.TestInput.Method", json);
            if (methodName.IsError)
            {
                Io.Log.Error($"{TestFile} names no method to test: {methodName.ErrorValue.Message}");
                return;
            }

            var method = (clientType is null
                             ? null
                             : ServiceClient.findMethods(clientType).FirstOrDefault(m => m.Name == methodName.ResultValue)) ??
                         await CompileFeature.FindClientMethod(Io, Client, Client.Name, methodName.ResultValue);
            if (method is null)
            {
                Io.Log.Error($"The client {Client.Name} has no method {methodName.ResultValue}");
                return;
            }

            var readable = Readable(json, method);
            ClientMethod = GrpcMethod.getMethodType(method) switch
            {
                MethodType.Unary => Open(new UnaryFuncTestViewModel(method, TestFile, Client), readable),
                MethodType.ServerStreaming => Open(new ServerStreamingFuncTestViewModel(method, TestFile, Client), readable),
                MethodType.ClientStreaming => Open(new ClientStreamingFuncTestViewModel(method, TestFile, Client), readable),
                _ => Open(new DuplexStreamingFuncTestViewModel(method, TestFile, Client), readable),
            };
        }
        catch (Exception e)
        {
            Io.Log.Error(e);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Shows the test; one whose file reads is saved when the tab closes.
    /// </summary>
    private ViewModelBase Open<TReq, TResp>(BaseFuncTestViewModel<TReq, TResp> test, bool readable)
        where TReq : UnaryReqViewModel where TResp : ViewModelBase
    {
        test.Init();
        _node.WhenAnyValue(n => n.FullPath).Subscribe(path => test.TestFile = path).Then(MarkForCleanup);
        if (readable)
        {
            _save = test.Save;
        }

        return test;
    }

    private static bool Readable(string json, MethodInfo method)
    {
        try
        {
            new FuncTestJsonReader(json, method).Read();
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
