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

    /// <summary>
    /// The node of the renamed file takes the new path; moved to another folder, it moves under the node
    /// of that folder in its root (whose files lie in rootPathOf(its client path)), or leaves the tree
    /// when the root shows no such folder.
    /// </summary>
    public static void Rename(IExplorerItem item, FileChangeMessage msg, Func<string, string> rootPathOf)
    {
        if (item is not TFile file || file.FullPath != msg.OldFullPath)
        {
            return;
        }

        file.UpdateFilePath(msg.FullPath);
        var dir = Path.GetDirectoryName(msg.FullPath);
        if (dir == Path.GetDirectoryName(msg.OldFullPath))
        {
            return;
        }

        var root = file.FindParentNode<TRoot>();
        var parent = Holds(root, dir, rootPathOf) ? root : root.FindChildNode(i => Holds(i, dir, rootPathOf)) as NodeBase;
        file.Parent?.Items.Remove(file);
        parent?.AddItem(file);
    }

    /// <summary>
    /// A root (whose files lie in rootPathOf(its client path)) or a folder gets a node for a new file
    /// directly inside it, unless it has one already.
    /// </summary>
    public static void Create(IExplorerItem item, FileChangeMessage msg, Func<string, TFile> newFile,
        Func<string, string> rootPathOf)
    {
        if (!Holds(item, Path.GetDirectoryName(msg.FullPath), rootPathOf) ||
            item.Items.Any(i => i is FileNode f && f.FullPath == msg.FullPath))
        {
            return;
        }

        var node = newFile(msg.FullPath);
        node.Init();
        ((NodeBase)item).AddItem(node);
        item.IsExpanded = true;
    }

    /// <summary>
    /// Whether item is the node of the files in dir: a root, whose files lie in rootPathOf(its client path),
    /// or a folder.
    /// </summary>
    private static bool Holds(IExplorerItem item, string? dir, Func<string, string> rootPathOf)
    {
        var path = item switch
        {
            TRoot root => rootPathOf(root.ClientPath),
            FolderNode folder => folder.FullPath,
            _ => null,
        };
        return path != null && Path.TrimEndingDirectorySeparator(path) == dir;
    }
}
