using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Talvono.Core;

/// <summary>
/// settings.json in the app data folder: the licence service's address and the Chromium that writes
/// PDF reports. A missing file, or a missing key, is written with its default.
/// </summary>
public static class AppSettings
{
    public const string fileName = "settings.json";
    public const string licenseServiceUrlKey = "LicenseServiceUrl";
    public const string chromiumPathKey = "ChromiumPath";

    private static readonly object Lock = new();

    private static readonly Dictionary<string, string> Defaults = new()
    {
        [licenseServiceUrlKey] = "http://127.0.0.1:5077/LicenseService",
        [chromiumPathKey] = "/usr/bin/chromium",
    };

    public static string getSettingsFile(IOs io) => Path.Combine(io.AppDataPath, fileName);

    /// <summary>
    /// The settings; a file that is no JSON object is logged and read as the defaults.
    /// </summary>
    public static JObject read(IOs io)
    {
        lock (Lock)
        {
            var file = getSettingsFile(io);
            JObject settings;
            try
            {
                settings = io.File.Exists(file) ? JObject.Parse(io.File.ReadAllText(file)) : new JObject();
            }
            catch (JsonException e)
            {
                io.Log.Error($"{file}: {e.Message}");
                return new JObject(Defaults.Select(d => new JProperty(d.Key, d.Value)));
            }

            var missing = Defaults.Where(d => settings[d.Key] is null).ToArray();
            foreach (var (key, value) in missing) settings[key] = value;
            if (missing.Length > 0) write(io, settings);
            return settings;
        }
    }

    public static void write(IOs io, JObject settings)
    {
        lock (Lock)
        {
            io.Dir.CreateDirectory(io.AppDataPath);
            io.File.WriteAllText(getSettingsFile(io), settings.ToString(Formatting.Indented));
        }
    }

    /// <summary>
    /// The text of a setting; its default when it is empty.
    /// </summary>
    public static string get(IOs io, string key) =>
        read(io)[key]?.ToString() is { Length: > 0 } value ? value : Defaults.GetValueOrDefault(key, "");
}
