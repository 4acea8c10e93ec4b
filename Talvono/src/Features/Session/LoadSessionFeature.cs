using Avalonia.Threading;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.ViewModels.Explorer.Client;

namespace Talvono.Features.Session;

/// <summary>
/// Loads the user's previous session.
/// </summary>
public class LoadSessionFeature
{
    private readonly string _clientPath;
    private readonly IOs _io;
    private readonly IEnumerable<MethodNode> _nodes;
    /// <summary>
    /// Callback to execute after the loading is done.
    /// </summary>
    private readonly Action<bool> _onLoaded;

    public LoadSessionFeature(string clientPath, IEnumerable<MethodNode> nodes, IOs io, Action<bool> onLoaded)
    {
        _clientPath = clientPath;
        _nodes = nodes;
        _io = io;
        _onLoaded = onLoaded;
    }

    /// <summary>
    /// Opens a tab for each request file of the client's autosave folder and then of its requests
    /// folder, one at a time on the UI thread; the callback follows the last one (at once when there
    /// are none). A file that cannot be read stops the load: it is logged and the callback gets false.
    /// </summary>
    public void Run()
    {
        try
        {
            var files = new[] { ClientStructure.getAutoSavePath(_clientPath), ClientStructure.getRequestsPath(_clientPath) }
                .Where(_io.Dir.Exists)
                .SelectMany(dir => _io.Dir.GetFiles(dir, "*" + Ext.requestFileExt, SearchOption.TopDirectoryOnly)
                    .Order(StringComparer.Ordinal))
                .ToArray();
            RunActions(files.Select(CreateAction).Select(Logged).ToArray());
        }
        catch (Exception e)
        {
            _io.Log.Error(e);
            _onLoaded(false);
        }
    }

    /// <summary>
    /// The action, with its exception logged instead of thrown on the UI thread.
    /// </summary>
    private Action Logged(Action action) => () =>
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            _io.Log.Error(e);
        }
    };

    private void LoadOne(string json, string reqFile)
    {
        var loaders = new IFileLoader[]
        {
            new RequestFileLoader(_io, reqFile, json, _nodes.ToArray()),
            new FuncTestFileLoader(reqFile),
        };
          
        // Every loader whose CanLoad is true runs, in array order.
        foreach (var loader in loaders)
        {
            if (loader.CanLoad)
                loader.Load();
        }
    }

    private Action CreateAction(string reqFile)
    {
        // The file is read when the action is built, not when it runs, so read errors surface
        // here.
        var json = _io.File.ReadAllText(reqFile);
        if (string.IsNullOrWhiteSpace(json))
            return () => { }; // no-op if the file has no text.
        
        return () => LoadOne(json, reqFile);
    }

    private void ExecuteActions(Action[] actions)
    {
        var pos = 0;
        // Runs one action per 50 ms UI-thread tick so tabs open gradually; returning false stops
        // the timer.
        DispatcherTimer.Run(() =>
        {
            if (pos < actions.Length)
            {
                actions[pos].Invoke();
                pos++;
                return true;
            }
            else
            {
                // Called on the tick after the last action, once all have run.
                _onLoaded(true);
                return false;
            }
        }, TimeSpan.FromMilliseconds(50));
    }

    private void RunActions(Action[] actions)
    {
        if (actions.Length != 0)
        {
            ExecuteActions(actions);
            return;
        }

        // With no actions, the callback fires at once, synchronously.
        _onLoaded(true);
    }
}
