/*
 * Hosts one test set: it loads the set's details and its functional test files, resolves each
 * test's gRPC method, runs the tests and shows the results. Init reads the set file, fills
 * Selections and the add-test suggestions, then starts method resolution, which compiles the
 * client's code when a method cannot be found. OnStart turns the active, valid, parseable entries
 * into run arguments and runs them through CallTestSetFeature with one cancellation token shared
 * with Stop. It then maps each result back to its entry by file path before building the summary.
 * GetRequestContent exports the current set as JSON.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Core.Cs;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Grpc;
using Talvono.ViewModels.Explorer.TestSet;
using Talvono.ViewModels.Tabs.Grpc.FuncTest;
using static Talvono.Core.FuncTestStructure;
using static Talvono.Core.TestSetStructure;

namespace Talvono.ViewModels.Tabs.Grpc.TestSet;

public class GrpcTestSetHostViewModel : ViewModelBase
{
    private readonly TestSetFileNode _node;
    private ClientGroup? _client;
    private string _description;
    private string _isBusyMessage;
    private bool _isLoaded;
    private string _name;
    private bool _runSequentially;
    private FuncTestSelection? _selectedFuncTest;
    /// <summary>
    /// Replaced at the start of every run, so Stop cancels the latest run and an earlier
    /// cancellation cannot affect the next one.
    /// </summary>
    private CancellationTokenSource? _runSource = new();
    public TestSetSummaryResultsViewModel TestSetSummaryResults { get; } = new();

    public ObservableCollection<FuncTestSelection> Selections { get; } = new();

    public GrpcTestSetHostViewModel(TestSetFileNode node)
    {
        _isLoaded = false;
        _node = node;
        _isBusyMessage = "";
        _name = "";
        _description = "";
        // Taken from the nearest test set root above the node; Init fetches it again.
        _client = node.FindParentNode<TestSetRootNode>().Client;


        StartCommand = CreateCommand(OnStart);
        StopCommand = CreateCommand(OnStop);
        AddFuncTestCommand = CreateCommand(OnAddFuncTest);

        AutoCompleteValues = new AutoComplete(_client.Path);
        // Re-evaluates IsEnabled whenever the license changes; the subscription is registered for
        // cleanup with this view model.
        LicenseInfoChanges.Subscribe(_ => this.RaisePropertyChanged(nameof(IsEnabled))).Then(MarkForCleanup);
    }

    public bool IsLoaded
    {
        get => _isLoaded;
        set => RaiseAndSetIfChanged(ref _isLoaded, value);
    }

    public override bool IsEnabled => LicenseInfo.License.IsFeaturesWithSupport || LicenseInfo.License.IsFeaturesOnly;

    public string FilePath => _node.FullPath;

    public FuncTestSelection? SelectedFuncTest
    {
        get => _selectedFuncTest;
        set
        {
            RaiseAndSetIfChanged(ref _selectedFuncTest, value);
            // Keeps the flags in step with the selection: only the chosen entry is flagged, and
            // null clears them all.
            foreach (var ft in Selections) ft.IsSelected = ft == _selectedFuncTest;
        }
    }

    public bool RunSequentially
    {
        get => _runSequentially;
        set => RaiseAndSetIfChanged(ref _runSequentially, value);
    }

    public string Name
    {
        get => _name;
        set => RaiseAndSetIfChanged(ref _name, value);
    }

    public string Description
    {
        get => _description;
        set => RaiseAndSetIfChanged(ref _description, value);
    }

    public string IsBusyMessage
    {
        get => _isBusyMessage;
        private set => RaiseAndSetIfChanged(ref _isBusyMessage, value);
    }

    public ICommand StartCommand { get; }
    public ICommand StopCommand { get; }

    public AutoComplete AutoCompleteValues { get; }
    public ICommand AddFuncTestCommand { get; }

    /// <summary>
    /// Adds the test whose name was typed, skipping an unknown name or a file that is already in
    /// the set.
    /// </summary>
    private async Task OnAddFuncTest()
    {
        var ft = AutoCompleteValues.GetSelectedTest();
        if (ft == null) return;

        if (Selections.Any(t => t.File == ft.File)) return;
        Selections.Add(new FuncTestSelection(true, ft.File, Selections));
        // The new test needs its method to run.
        await TryCompileClient();
    }


    public override void Dispose()
    {
        base.Dispose();
        TestSetSummaryResults.Dispose();
    }

    private async Task OnStop()
    {
        await _runSource!.CancelAsync();
    }

    private async Task OnStart()
    {
        _runSource = new CancellationTokenSource();
        TestSetSummaryResults.Reset();
        // Old results are dropped first, so an entry left out of this run shows no stale outcome.
        foreach (var testSelection in Selections) testSelection.Results = null;

        // Only active entries whose file still exists are run; an entry whose file fails to parse
        // returns null params and is dropped here.
        var tests = Selections.Where(t => t is { IsActive: true, IsValid: true })
            .Select(t => new { Selection = t, Params = t.ToFuncTestDataParams() })
            .Where(t => t.Params.Item1 != null)
            .Select(t =>
            {
                var ft = new CallTestSetFeature.FuncTestArg(isRunning => { t.Selection.IsRunning = isRunning; })
                {
                    File = t.Selection.File,
                    Name = t.Selection.Name,
                    MethodParams = t.Params.Item2.MethodParameters,
                    FuncTestDataParams = t.Params.Item1
                };

                // The stream setting is copied only when the file defines one.
                if (t.Params.Item2.RequestStream != null) ft.RequestStream = t.Params.Item2.RequestStream.Value;

                // The method's last parameter is taken to be the cancellation token, so
                // MethodParams needs at least one slot.
                ft.MethodParams[^1] = _runSource.Token; //Set the cancellation token
                return ft;
            })
            .ToArray();

        // With nothing runnable the run ends here, and the summary stays in the state Reset left
        // it in.
        if (tests.Length == 0)
        {
            Io.Log.Warn("The collection does not contain valid functional tests");
            return;
        }

        var clientConfig = _client.Config.Value;
        var runner = new CallTestSetFeature(Io, tests, _runSequentially, clientConfig, _runSource.Token)
            { TestSetFile = FilePath, TestSet = new TestSetDetails(Name, Description, RunSequentially) };
        var results = await runner.Run();

        for (var i = 0; i < results.Length; i++)
        {
            var res = results[i];
            // Results are matched to entries by file path, which OnAddFuncTest keeps unique; First
            // throws if no entry has that file.
            var selection = Selections.First(t => t.File == res.TestArg.File);

            selection.Results = new TestResultsViewModel();

            // The result's call kind chooses which Init overload builds the view.
            if (res.IsUnary) selection.Results.Init(res.Unary);

            if (res.IsServerStreaming) selection.Results.Init(res.ServerStreaming);

            if (res.IsClientStreaming) selection.Results.Init(res.ClientStreaming);

            if (res.IsDuplexStreaming) selection.Results.Init(res.DuplexStreaming);

            // For example, 3 passed, 1 failed and none ignored reads Pass:3, Failed:1, Ignored:0.
            selection.StatusDescription =
                $"Pass:{selection.Results.PassCount}, Failed:{selection.Results.FailedCount}, Ignored:{selection.Results.IgnoredCount}";
        }

        // Entries that were not run still have null Results here; the summary gives them
        // placeholders.
        TestSetSummaryResults.Init(Name, Selections.ToArray());
    }

    /// <summary>
    /// Resolves a method for each valid entry whose client type and method were read from its file.
    /// When a method cannot be found, the client's code files are compiled and the lookup is tried
    /// once more; if that fails too, MethodInfo stays null. The finally block marks the view loaded
    /// and not busy even when compiling throws.
    /// </summary>
    private async Task TryCompileClient()
    {
        try
        {
            IsBusy = true;
            foreach (var testSelection in Selections)
            {
                // An invalid or unreadable selection keeps no method; the selections after it are
                // still resolved.
                if (!testSelection.IsValid) continue;

                if (testSelection.ClientTypeFSharpResult.IsError)
                {
                    Io.Log.Error(testSelection.ClientTypeFSharpResult.ErrorValue);
                    continue;
                }

                if (testSelection.MethodFSharpResult.IsError)
                {
                    Io.Log.Error(testSelection.MethodFSharpResult.ErrorValue);
                    continue;
                }

                var methodName = testSelection.MethodFSharpResult.ResultValue;
                var typeName = testSelection.ClientTypeFSharpResult.ResultValue;

                var method = CompileFeature.FindMethod(typeName, methodName);
                if (method == null)
                {
                    Io.Log.Warn($"Unable to find method {typeName}.{methodName}()");
                    // The busy message is shown only when a compile is needed.
                    IsBusyMessage = "Compiling client " + _client.Name + ". Please wait...";
                    IsBusy = true;
                    var codeFiles = _client.CodeFiles;

                    var compileFeature = new CompileFeature(Io, _client.Name);
                    await compileFeature.CompileExisting(codeFiles);

                    //Try again
                    method = CompileFeature.FindMethod(typeName, methodName);
                }

                testSelection.MethodInfo = method;
            }
        }
        finally
        {
            IsLoaded = true;
            IsBusy = false;
        }
    }

    /// <summary>
    /// Packs the set's details, the client path and each entry's file and active flag in list
    /// order, and exports them as JSON with the set file's folder as output directory.
    /// </summary>
    public string GetRequestContent()
    {
        var testSetDetails = new TestSetDetails(Name, Description, RunSequentially);
        var testSetFileParam = Selections.Select(f => new TestSetFileParam(f.File, f.IsActive)).ToArray();
        var testSetDataParams = new TestSetDataParams(testSetDetails, _client.Path, testSetFileParam);
        var outputDir = Path.GetDirectoryName(FilePath);
        return new ExportTestSetFeature(Io, outputDir, testSetDataParams).ExportToJson();
    }

    public void Init()
    {
        _client = _node.FindParentNode<TestSetRootNode>().Client;

        var tsDetailsResult = getTestSetDetails(Io, _node.FullPath);
        if (tsDetailsResult.IsOk)
        {
            Name = tsDetailsResult.ResultValue.Name;
            Description = tsDetailsResult.ResultValue.Description;
            RunSequentially = tsDetailsResult.ResultValue.RunSequentially;

            // The query is lazy: the entries are built while the loop below adds them, after
            // Clear.
            var selections = getFuncTests(Io, _node.FullPath, _client.Path)
                .Select(t => new FuncTestSelection(t.Item1, t.Item2, Selections));

            Selections.Clear();
            foreach (var item in selections) Selections.Add(item);

            // Not awaited: Init returns while methods are still being resolved, and IsLoaded turns
            // true when that finishes.
            TryCompileClient();

            // Suggestions cover every test of the client, not just those in this set; a file whose
            // name cannot be read is left out.
            AutoCompleteValues.FuncTestList.Clear();
            foreach (var ft in getFuncTests(Io, _client.Path))
            {
                var name = Io.File.ReadAllText(ft.TestFile).Then(json => Core.Instance.jsonSelectObject<string>("$.Details.Name", json));
                if (name.IsOk)
                    AutoCompleteValues.FuncTestList.Add(
                        new FuncTestFile(name.ResultValue, ft.TestFile));
            }
        }
        else
        {
            // When the set file cannot be read, the error is only logged and the current entries
            // stay as they were.
            Io.Log.Error(tsDetailsResult.ErrorValue);
        }
    }

    /// <summary>
    /// Backs the add-test box, where the typed text is matched against FuncTestList by exact name.
    /// </summary>
    public class AutoComplete : ViewModelBase
    {
        private string _funcTestToAdd;
        private readonly string _clientPath;

        public AutoComplete(string clientPath)
        {
            _clientPath = clientPath;
            FuncTestPopulator = PopulateFuncTestList;
        }

        public ObservableCollection<FuncTestFile> FuncTestList { get; } = new();

        public string FuncTestToAdd
        {
            get => _funcTestToAdd;
            set => RaiseAndSetIfChanged(ref _funcTestToAdd, value);
        }


        public Func<string, CancellationToken, Task<IEnumerable<object>>> FuncTestPopulator { get; }

        /// <summary>
        /// Reads the name of every test of the client on the thread pool, one file at a time; the
        /// typed text is not used to narrow the list, and the token cancels reads not yet started.
        /// </summary>
        private async Task<IEnumerable<object>> PopulateFuncTestList(string text, CancellationToken token)
        {
            var names = new List<string>();
            foreach (var test in getFuncTests(Io, _clientPath))
            {
                var name = await Task.Run(() => Io.File.ReadAllText(test.TestFile).Then(json =>
                    Core.Instance.jsonSelectObject<string>("$.Details.Name", json)), token);
                if (name.IsOk) names.Add(name.ResultValue);
            }

            return names;
        }

        public FuncTestFile? GetSelectedTest()
        {
            // A blank box gives null; if two tests share the name, the first in the list wins.
            if (!string.IsNullOrWhiteSpace(FuncTestToAdd))
                return FuncTestList.FirstOrDefault(f => f.Name == FuncTestToAdd);

            return null;
        }
    }

    /// <summary>
    /// Pairs a test's display name with its full path and file name.
    /// </summary>
    public class FuncTestFile
    {
        public FuncTestFile(string name, string file)
        {
            Name = name;
            File = file;
            FileName = Path.GetFileName(file);
        }

        public string Name { get; }
        public string File { get; }
        public string FileName { get; }
    }
}
