/*
 * Opens a tab for one saved request file. It reads the method name from the JSON, finds the
 * matching method node among those given, and picks either that node itself (autosave file) or its
 * child whose FullPath equals the file. It then publishes an OpenTabMessage with the view model
 * built by TabFactory. Any lookup that finds nothing ends the load silently, except a missing
 * method name, which is logged.
 */
using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Messages;
using Talvono.ViewModels.Explorer;
using Talvono.ViewModels.Explorer.Client;
using Talvono.ViewModels.Tabs;

namespace Talvono.Features.Session;

/// <summary>
/// Loads the request file into a session.
/// </summary>
public class RequestFileLoader : IFileLoader
{
    private readonly IOs _io;
    private readonly string _reqFile;
    private readonly string _json;
    private readonly MethodNode[] _nodes;

    public RequestFileLoader(IOs io, string reqFile, string json, MethodNode[] nodes)
    {
        _io = io;
        _reqFile = reqFile;
        _json = json;
        _nodes = nodes;
        CanLoad = Path.GetExtension(_reqFile) == Ext.requestFileExt;
    }
    
    public bool CanLoad { get; }

    public void Load()
    {
        var name = Core.Instance.jsonSelectObject<string>("$.Method", _json);
        if (name.IsError)
        {
            _io.Log.Error("Unable find the method name for the request");
            return;
        }
        // The first node whose method name matches wins; later nodes with the same name are
        // ignored.
        var mNode = _nodes.FirstOrDefault(i => i.MethodInfo.Name == name.ResultValue);
        if (mNode == null)
            return;
        
        var reqItem = IsAutoSaveFile() ? mNode : mNode.Items.FirstOrDefault(c => ((FileReqNode)c).FullPath == _reqFile);
        if (reqItem == null)
            return; // couldn't find the item in the tree.
        
        var vm = TabFactory.From(reqItem, _io, _reqFile);
        if(vm != null)
            GlobalHub.publish(new OpenTabMessage(vm));
    }

    private bool IsAutoSaveFile()
    {
        var parent = Path.GetDirectoryName(_reqFile);
        return parent != null && parent.EndsWith(ClientStructure.AutoSaveFolderName);
    }
}
