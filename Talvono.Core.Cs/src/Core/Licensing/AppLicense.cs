using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.ServiceModel;
using Talvono.Core.Cs.Tracking;

namespace Talvono.Core.Licensing;

/// <summary>
/// The app's licence: the .lic file in the app data folder, registered and validated by the online
/// licence service, whose address is the LicenseServiceUrl of settings.json in the same folder.
/// </summary>
public static class AppLicense
{
    private const string Application = "Talvono";
    private const string LicenseFileName = "license.lic";
    private const string RegisteredKey = "RegisteredLicense";
    private static readonly TimeSpan CallTimeout = TimeSpan.FromSeconds(20);

    private static IOs _io = LocalOs.Instance;
    private static License? _current;

    /// <summary>
    /// Uses another app data folder (the app's own is the default); the licence is read again from it.
    /// </summary>
    public static void init(IOs io)
    {
        _io = io;
        _current = null;
    }

    public static string getLicenseFile() => Path.Combine(_io.AppDataPath, LicenseFileName);

    /// <summary>
    /// The licence in force: the one last loaded, or the licence file's, or an invalid one when there is
    /// no file. It counts only once validateOnline has had the service accept it.
    /// </summary>
    public static License current() => _current ??= Load();

    /// <summary>
    /// Reads licFile; a licence is copied to the app data folder and becomes the current one.
    /// </summary>
    public static (bool, License) tryUpdate(string licFile)
    {
        License license;
        try
        {
            license = License.read(licFile);
        }
        catch (InvalidLicenseException e)
        {
            return (false, License.Invalid(licFile, e));
        }

        _io.Dir.CreateDirectory(_io.AppDataPath);
        if (Path.GetFullPath(licFile) != Path.GetFullPath(getLicenseFile()))
            File.Copy(licFile, getLicenseFile(), true);
        license.MustRegister = IsUnregistered(license);
        _current = license;
        return (true, license);
    }

    /// <summary>
    /// Registers this installation of the current licence. A refusal or an unreachable service is logged
    /// and leaves MustRegister set.
    /// </summary>
    public static async Task registerOnline()
    {
        var license = current();
        if (!license.IsLoaded) return;
        try
        {
            var content = _io.File.ReadAllText(getLicenseFile());
            var owner = license.Details.Owner;
            var registered = await Call(s => s.RegisterInstallation3(ClientIp(), license.LicenseType, owner.Email,
                owner.Name, owner.Company, license.Signature, license.Start, license.End, content));
            if (!registered)
            {
                _io.Log.Warn("The licence service refused to register this installation");
                return;
            }

            var settings = AppSettings.read(_io);
            settings[RegisteredKey] = license.HashCode;
            AppSettings.write(_io, settings);
            license.MustRegister = false;
        }
        catch (Exception e)
        {
            _io.Log.Error($"Licence registration failed: {e.Message}");
        }
    }

    /// <summary>
    /// Asks the licence service whether the current licence is valid and marks the licence with the
    /// answer. No licence, or an unreachable service, is an invalid answer.
    /// </summary>
    public static async Task<(bool isValid, string msg)> validateOnline()
    {
        var license = current();
        if (!license.IsLoaded) return (false, license.Error);

        (bool isValid, string msg) answer;
        try
        {
            var owner = license.Details.Owner;
            var result = await Call(s => s.IsLicenseValid(Application, owner.Email, owner.Company, license.HashCode, license.Signature));
            answer = (result.IsValid, result.IsValid || result.Message != "" ? result.Message : "The licence service refused the licence");
        }
        catch (Exception e)
        {
            answer = (false, $"The licence service could not be reached: {e.Message}");
        }

        license.Details.IsValid = answer.isValid;
        license.Details.ErrorMessage = answer.isValid ? "" : answer.msg;
        return answer;
    }

    private static License Load()
    {
        var file = getLicenseFile();
        if (!_io.File.Exists(file)) return License.Invalid(file, new InvalidLicenseException("No licence is loaded"));
        try
        {
            var license = License.read(file);
            license.MustRegister = IsUnregistered(license);
            return license;
        }
        catch (InvalidLicenseException e)
        {
            return License.Invalid(file, e);
        }
    }

    private static bool IsUnregistered(License license) =>
        AppSettings.read(_io)[RegisteredKey]?.ToString() != license.HashCode;

    private static Task<T> Call<T>(Func<IBraviNoService, T> operation) => Task.Run(() =>
    {
        var url = AppSettings.get(_io, AppSettings.licenseServiceUrlKey);
        var security = url.StartsWith("https:", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None;
        var binding = new BasicHttpBinding(security) { OpenTimeout = CallTimeout, SendTimeout = CallTimeout };
        var factory = new ChannelFactory<IBraviNoService>(binding, new EndpointAddress(url));
        try
        {
            var result = operation(factory.CreateChannel());
            factory.Close();
            return result;
        }
        catch
        {
            factory.Abort();
            throw;
        }
    });

    /// <summary>
    /// This machine's first IPv4 address off the loopback, else the loopback.
    /// </summary>
    private static string ClientIp() =>
        NetworkInterface.GetAllNetworkInterfaces()
            .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            .SelectMany(n => n.GetIPProperties().UnicastAddresses)
            .Select(a => a.Address)
            .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork)?.ToString() ?? "127.0.0.1";
}
