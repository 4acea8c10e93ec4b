/*
 * Holds the details shown in a test's Info section. Name and Description are edited by the user
 * and read back as FuncTestDetails or PerfTestDetails for the file. The client's name, its
 * server's URL and the method name are set only by Init, from the current client and the imported
 * method name.
 */
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.ViewModels.Tabs.Grpc.FuncTest;

/// <summary>
/// The name and description of a functional or performance test, with the client, server and method
/// it calls.
/// </summary>
public class DetailsViewModel : ViewModelBase
{
    private string _name = "";
    private string _description = "";
    private string _clientName = "";
    private string _url = "";
    private string _method = "";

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

    public string ClientName
    {
        get => _clientName;
        private set => RaiseAndSetIfChanged(ref _clientName, value);
    }

    /// <summary>
    /// The server the client calls; empty when its config has none.
    /// </summary>
    public string Url
    {
        get => _url;
        private set => RaiseAndSetIfChanged(ref _url, value);
    }

    public string Method
    {
        get => _method;
        private set => RaiseAndSetIfChanged(ref _method, value);
    }

    /// <summary>
    /// Both public overloads take only the name and description from the saved details.
    /// </summary>
    public void Init(FuncTestDetails details, ClientGroup client, string methodName) =>
        Init(details.Name, details.Description, client, methodName);

    public void Init(PerfTestDetails details, ClientGroup client, string methodName) =>
        Init(details.Name, details.Description, client, methodName);

    /// <summary>
    /// Only the editable fields go into the file; client, URL and method are filled in again on
    /// each Init.
    /// </summary>
    public FuncTestDetails GetFuncTestDetails() => new(Name, Description);

    public PerfTestDetails GetPerfTestDetails() => new(Name, Description);

    private void Init(string name, string description, ClientGroup client, string methodName)
    {
        Name = name;
        Description = description;
        ClientName = client.Name;
        // An absent config yields "" through the null-conditional reads.
        Url = client.Config?.Value?.Url ?? "";
        Method = methodName;
    }
}
