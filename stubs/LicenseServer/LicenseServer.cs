// A stand-in for the online licence service: it answers the SOAP 1.1 calls of the app's licence client
// (IsLicenseValid, RegisterInstallation*, ReceiveException) on 127.0.0.1 and always refuses.
// Start: dotnet run --project stubs/LicenseServer -- [port]   (default 5077, path /LicenseService)

namespace Talvono.Stubs;

public static class LicenseServer
{
    public const int DefaultPort = 5077;
    public const string RefusalMessage = "Licence refused";
    private const string ServiceNamespace = "http://www.bravino.example/svc";

    public static void Main(string[] args)
    {
        var app = Start(args.Length > 0 ? int.Parse(args[0]) : DefaultPort);
        Console.WriteLine($"Licence service stand-in on {string.Join(", ", app.Urls)}/LicenseService; it refuses every licence.");
        app.WaitForShutdown();
    }

    /// <summary>
    /// Starts the server on 127.0.0.1:port (0 takes a free port; app.Urls tells which) and returns it running.
    /// </summary>
    public static WebApplication Start(int port)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var app = builder.Build();
        app.MapPost("/LicenseService", (HttpRequest request) => Answer(request.Headers["SOAPAction"].ToString().Trim('"')));
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    private static IResult Answer(string action) => action.Split('/').Last() switch
    {
        "IsLicenseValid" => Reply("IsLicenseValid",
            $"""<IsLicenseValidResult xmlns:a="{ServiceNamespace}"><a:IsValid>false</a:IsValid><a:Message>{RefusalMessage}</a:Message></IsLicenseValidResult>"""),
        var op and ("RegisterInstallation" or "RegisterInstallation2" or "RegisterInstallation3") =>
            Reply(op, $"<{op}Result>false</{op}Result>"),
        "ReceiveException" => Results.StatusCode(StatusCodes.Status202Accepted),
        _ => Results.NotFound()
    };

    private static IResult Reply(string operation, string result) => Results.Text(
        $"""<s:Envelope xmlns:s="http://schemas.xmlsoap.org/soap/envelope/"><s:Body><{operation}Response xmlns="{ServiceNamespace}">{result}</{operation}Response></s:Body></s:Envelope>""",
        "text/xml; charset=utf-8");
}
