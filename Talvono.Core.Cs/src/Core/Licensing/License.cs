using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Talvono.Core.Licensing;

/// <summary>
/// A licence read from a JSON .lic file. No signature is checked here: the licence counts (features on)
/// only once the online licence service has accepted it.
/// </summary>
public class License
{
    private const string DateFormat = "yyyy-MM-dd";
    private const string WithSupport = "FeaturesWithSupport";

    private static readonly string[] Fields = ["Type", "Name", "Email", "Company", "Start", "End", "HashCode", "Signature"];

    public string LicenseType { get; private init; } = "";

    public LicenseDetails Details { get; private init; } = new();

    public bool MustRegister { get; internal set; }

    public string Error => Details.ErrorMessage;

    public string Status => Details.IsValid ? $"{LicenseType} licence, valid" : "No valid licence";

    public string ExpiryText => EndDate >= DateTime.Today ? $"Expires on {End}" : "";

    public string ExpiredText => EndDate < DateTime.Today ? $"Expired on {End}" : "";

    public bool IsFeaturesWithSupport => Details.IsValid && LicenseType == WithSupport;

    public bool IsFeaturesOnly => Details.IsValid && LicenseType != WithSupport;

    internal string Start { get; private init; } = "";

    internal string End { get; private init; } = "";

    internal string HashCode { get; private init; } = "";

    internal string Signature { get; private init; } = "";

    /// <summary>
    /// False for a licence made from an error rather than read from a file.
    /// </summary>
    internal bool IsLoaded => HashCode != "";

    private DateTime? EndDate => DateTime.TryParseExact(End, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : null;

    /// <summary>
    /// The licence in licenseFile, or an empty one when the file is not a licence, marked invalid with
    /// ex's message.
    /// </summary>
    public static License Invalid(string licenseFile, InvalidLicenseException ex)
    {
        License license;
        try
        {
            license = read(licenseFile);
        }
        catch (InvalidLicenseException)
        {
            license = new License();
        }

        license.Details.ErrorMessage = ex.Message;
        return license;
    }

    /// <summary>
    /// Reads a licence file; one that is not JSON or lacks a field throws InvalidLicenseException.
    /// </summary>
    internal static License read(string file)
    {
        JObject json;
        try
        {
            using var reader = new JsonTextReader(new StringReader(File.ReadAllText(file))) { DateParseHandling = DateParseHandling.None };
            json = JObject.Load(reader);
        }
        catch (Exception e) when (e is JsonException or IOException or UnauthorizedAccessException)
        {
            throw new InvalidLicenseException($"{file} is not a licence file: {e.Message}");
        }

        var missing = Fields.Where(f => json[f] is not JValue { Type: JTokenType.String } v || string.IsNullOrWhiteSpace((string)v!)).ToArray();
        if (missing.Length > 0)
            throw new InvalidLicenseException($"{file} is not a licence file: missing {string.Join(", ", missing)}");

        string Text(string field) => (string)json[field]!;
        var badDates = new[] { "Start", "End" }
            .Where(f => !DateTime.TryParseExact(Text(f), DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out _)).ToArray();
        if (badDates.Length > 0)
            throw new InvalidLicenseException($"{file} is not a licence file: {string.Join(", ", badDates)} not a {DateFormat} date");

        return new License
        {
            LicenseType = Text("Type"),
            Details = new LicenseDetails
            {
                Owner = new LicenseOwner { Name = Text("Name"), Email = Text("Email"), Company = Text("Company") },
                ErrorMessage = "Not yet accepted by the licence service"
            },
            Start = Text("Start"),
            End = Text("End"),
            HashCode = Text("HashCode"),
            Signature = Text("Signature")
        };
    }
}
