namespace Talvono.ViewModels.Explorer;

public class FilePerfNode : FileNode
{
    public FilePerfNode(string fullPath) : base(fullPath)
    {
        // Perf files can be opened from the tree; the flag is set once, here.
        CanOpen = true;
    }
}
