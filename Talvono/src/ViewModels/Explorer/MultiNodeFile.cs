/*
 * Groups selected tree items under one node so they are deleted or zipped together. Only items
 * that are FileNodes take part; each is deleted through its own DeleteCommand, and export passes
 * their paths and the client to the subclass's CreateZipShare.
 */
using AvaloniaEdit.Utils;
using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;

namespace Talvono.ViewModels.Explorer;

/// <summary>
/// Holds several selected files so they can be deleted or exported as one group.
/// </summary>
public abstract class MultiNodeFile : NodeBase
{
    protected readonly ClientGroup _client;

    protected MultiNodeFile(IExplorerItem[] items, ClientGroup client)
    {
        _client = client;

        // AddRange, not AddItem, so each item's Parent stays its node in the tree, and a delete
        // removes it from there.
        Items.AddRange(items);
        DeleteCommand = CreateCommand(OnDelete);
        ExportCommand = CreateCommand(OnExport);
    }

    public ICommand ExportCommand { get; }

    public ICommand DeleteCommand { get; }

    public override void Init()
    {
    }

    protected abstract FSharpResult<string, Exception> CreateZipShare(IOs io, string zipFile, string[] files,
        ClientGroup client);

    private void OnDelete()
    {
        foreach (var file in Files())
        {
            file.DeleteCommand.Execute(System.Reactive.Unit.Default);
        }
    }

    private Task OnExport() =>
        new SharingFeature().Export(Io, "export.zip",
            zipFile => CreateZipShare(Io, zipFile, Files().Select(f => f.FullPath).ToArray(), _client));

    /// <summary>
    /// Items that are not FileNodes, such as folders, are skipped by both delete and export.
    /// </summary>
    private FileNode[] Files() => Items.OfType<FileNode>().ToArray();
}
