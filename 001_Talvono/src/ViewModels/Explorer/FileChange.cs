using Talvono.Messages;

namespace Talvono.ViewModels.Explorer;

/// <summary>
/// Brings the file nodes of a tree in line with a file change, one visited node at a time (see
/// NodeWalker); the file counterpart of FolderChange.
/// </summary>
public static class FileChange<TRoot, TFile> where TRoot : RootNode where TFile : FileNode
{
    /// <summary>
    /// The node of the changed file reads it again.
    /// </summary>
    public static void FileModified(IExplorerItem item, FileChangeMessage msg)
    {
        if (item is TFile file && file.FullPath == msg.FullPath)
        {
            file.Init();
        }
    }

    public static void Delete(IExplorerItem item, FileChangeMessage msg)
    {
        if (item is TFile file && file.FullPath == msg.FullPath)
        {
            file.Parent?.Items.Remove(file);
        }
    }

    public static void Rename(IExplorerItem item, FileChangeMessage msg)
    {
        if (item is TFile file && file.FullPath == msg.OldFullPath)
        {
            file.UpdateFilePath(msg.FullPath);
        }
    }

    /// <summary>
    /// A root (whose files lie in rootPathOf(its client path)) or a folder gets a node for a new file
    /// directly inside it, unless it has one already.
    /// </summary>
    public static void Create(IExplorerItem item, FileChangeMessage msg, Func<string, TFile> newFile,
        Func<string, string> rootPathOf)
    {
        var dir = item switch
        {
            TRoot root => rootPathOf(root.ClientPath),
            FolderNode folder => folder.FullPath,
            _ => null,
        };
        if (dir == null ||
            Path.TrimEndingDirectorySeparator(dir) != Path.GetDirectoryName(msg.FullPath) ||
            item.Items.Any(i => i is FileNode f && f.FullPath == msg.FullPath))
        {
            return;
        }

        var node = newFile(msg.FullPath);
        node.Init();
        ((NodeBase)item).AddItem(node);
        item.IsExpanded = true;
    }
}
