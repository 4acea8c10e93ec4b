/*
 * Wraps one functional test file as an entry in a test set, using the file's JSON for the test's
 * name, description, client type and method. The constructor reads the file only when it exists
 * and is non-empty; otherwise it logs a warning and leaves those values empty. The host fills
 * MethodInfo after resolving the client type and method, and ToFuncTestDataParams then rereads the
 * file to build the call's inputs. The move and remove commands edit the shared list passed in, so
 * the entry reorders itself among its siblings.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Windows.Input;
using Microsoft.FSharp.Core;
using Newtonsoft.Json;
using Talvono.Core;
using Talvono.Core.Cs;
using Talvono.Grpc;
using Talvono.ViewModels.Tabs.Grpc.FuncTest;

namespace Talvono.ViewModels.Tabs.Grpc.TestSet;

public class FuncTestSelection : ViewModelBase
{
    private readonly string _file;
    /// <summary>
    /// The list that owns this entry; the commands change its order and membership in place.
    /// </summary>
    private readonly ObservableCollection<FuncTestSelection> _container;
    private bool _isSelected;
    private FSharpResult<string, Exception> _method;
    private FSharpResult<string, Exception> _clientType;
    private bool _isRunning;
    private TestResultsViewModel? _results;
    private string _name;
    private string _description;
    private bool _isActive;
    private string _statusDesc = "Unknown";

    public FuncTestSelection(bool isActive, string file, ObservableCollection<FuncTestSelection> container)
    {
        _file = file;
        _name = "";
        _description = "";
        _isActive = isActive;
        _container = container;

        MoveDownCommand = CreateCommand(OnMoveDown);
        MoveUpCommand = CreateCommand(OnMoveUp);
        RemoveCommand = CreateCommand(OnRemove);

        if (IsValid)
        {
            Read();
            return;
        }

        Io.Log.Warn(file + " does not exist or is empty.");
    }

    /// <summary>
    /// Checks the disk on every read, so a file deleted after construction makes the entry invalid.
    /// </summary>
    public bool IsValid
    {
        get
        {
            var fi = new FileInfo(_file);
            return fi is { Exists: true, Length: > 0 };
        }
    }


    private void OnRemove()
    {
        _container.Remove(this);
    }

    private void OnMoveUp()
    {
        // For example, at index 2 the entry is taken out and put back at 1; at index 0 nothing
        // moves.
        var index = _container.IndexOf(this);
        if (index > 0)
        {
            _container.Remove(this);
            _container.Insert(index - 1, this);
        }
    }

    private void OnMoveDown()
    {
        var index = _container.IndexOf(this);
        // The last entry stays where it is; any other entry swaps places with the one after it.
        if (index < _container.Count - 1)
        {
            _container.Remove(this);
            _container.Insert(index + 1, this);
        }
    }

    private void Read()
    {
        var content = Io.File.ReadAllText(_file);
        ClientTypeFSharpResult = Core.Instance.jsonSelectObject<string>("$.TestInput.ClientType", content);
        MethodFSharpResult = Core.Instance.jsonSelectObject<string>("$.TestInput.Method", content);

        Name = Core.Instance.jsonSelectObject<string>("$.Details.Name", content).ResultValue;
        Description = Core.Instance.jsonSelectObject<string>("$.Details.Description", content).ResultValue;
    }

    public string FileName => Path.GetFileName(_file);

    public string Description
    {
        get => _description;
        private set => RaiseAndSetIfChanged(ref _description, value);
    }

    public string Name
    {
        get => _name;
        private set => RaiseAndSetIfChanged(ref _name, value);
    }

    public bool IsSelected
    {
        get => _isSelected;
        set => RaiseAndSetIfChanged(ref _isSelected, value);
    }

    public bool IsActive
    {
        get => _isActive;
        set => RaiseAndSetIfChanged(ref _isActive, value);
    }

    public bool IsRunning
    {
        get => _isRunning;
        set => RaiseAndSetIfChanged(ref _isRunning, value);
    }

    public TestResultsViewModel? Results
    {
        get => _results;
        set => RaiseAndSetIfChanged(ref _results, value);
    }

    /// <summary>
    /// Set without change notification; the host reads it together with the client type result to
    /// find the method to call.
    /// </summary>
    public FSharpResult<string, Exception> MethodFSharpResult
    {
        get => _method;
        set => _method = value;
    }

    public FSharpResult<string, Exception> ClientTypeFSharpResult
    {
        get => _clientType;
        set => _clientType = value;
    }

    public string File => _file;

    public string StatusDescription
    {
        get => _statusDesc;
        set => RaiseAndSetIfChanged(ref _statusDesc, value);
    }
    
    public ICommand MoveUpCommand { get; }
    public ICommand MoveDownCommand { get; }

    public MethodInfo? MethodInfo { get; set; }
    public ICommand RemoveCommand { get; }

    /// <summary>
    /// On any exception while reading, the error is logged and both values are null; callers must
    /// check the first item before use.
    /// </summary>
    public (FuncTestDataParams, Talvono.Grpc.FuncTestJsonReader.TestInputArgs) ToFuncTestDataParams()
    {
        try
        {
            var reader = new Talvono.Grpc.FuncTestJsonReader(Io.File.ReadAllText(_file), MethodInfo);
            return reader.Read();
        }
        catch (Exception e)
        {
            Io.Log.Error(e);
        }

        return (null!, null!);
    }
}
