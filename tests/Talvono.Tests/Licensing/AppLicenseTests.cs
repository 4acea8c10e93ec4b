/*
 * Tests the static licence store against a fresh temporary app-data folder, which each test
 * instance hands to init through a LocalOs. One test checks that a file that is not licence JSON
 * is refused with a message and that no licence file is written. The other installs a sample
 * licence and points the online check at a closed loopback port. It expects an invalid answer
 * saying the service could not be reached.
 */
using System.Net;
using System.Net.Sockets;
using Talvono.Core;
using Talvono.Core.Licensing;

namespace Talvono.Tests.Licensing;

/// <summary>
/// AppLicense is static, so its tests share one class and run one after another.
/// </summary>
public class AppLicenseTests
{
    private const string LicenceJson = """
        {
          "Type": "FeaturesOnly",
          "Name": "Ada Tester",
          "Email": "ada@example.com",
          "Company": "Example Ltd",
          "Start": "2025-01-01",
          "End": "2099-12-31",
          "HashCode": "3f2a9c",
          "Signature": "c2lnbmF0dXJl"
        }
        """;

    private readonly string _appData = Path.Combine(Path.GetTempPath(), $"talvono-lic-{Guid.NewGuid():N}");

    public AppLicenseTests()
    {
        AppLicense.init(new LocalOs(_appData));
    }

    [Fact]
    public void TryUpdate_rejects_a_file_that_is_not_a_licence()
    {
        var file = WriteFile("not json at all");

        var (ok, license) = AppLicense.tryUpdate(file);

        Assert.False(ok);
        Assert.Contains("is not a licence file", license.Error);
        Assert.False(File.Exists(AppLicense.getLicenseFile()));
    }

    [Fact]
    public async Task ValidateOnline_gives_an_invalid_answer_when_the_service_is_unreachable()
    {
        // Binding to port 0 lets the OS pick a free port. Stopping the listener leaves a port
        // number with nothing listening on it, so the online check's connection fails.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        WriteSettings(closedPort);
        AppLicense.tryUpdate(WriteFile(LicenceJson));

        var (isValid, msg) = await AppLicense.validateOnline();

        Assert.False(isValid);
        Assert.Contains("could not be reached", msg);
    }

    private string WriteFile(string content)
    {
        Directory.CreateDirectory(_appData);
        var file = Path.Combine(_appData, $"{Guid.NewGuid():N}.lic");
        File.WriteAllText(file, content);
        return file;
    }

    private void WriteSettings(int port)
    {
        Directory.CreateDirectory(_appData);
        File.WriteAllText(Path.Combine(_appData, "settings.json"),
            $$"""{ "LicenseServiceUrl": "http://127.0.0.1:{{port}}/LicenseService" }""");
    }
}
