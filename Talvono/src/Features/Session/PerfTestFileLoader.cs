/*
 * Sets CanLoad when the file's extension equals Ext.perfTestExt exactly, case-sensitively; Load
 * has no body.
 */
using Talvono.Core;

namespace Talvono.Features.Session;

public class PerfTestFileLoader : IFileLoader
{
    public PerfTestFileLoader(string file)
    {
        CanLoad = Path.GetExtension(file) == Ext.perfTestExt;
    }

    public bool CanLoad { get; }
    
    public void Load()
    {
    }
}
