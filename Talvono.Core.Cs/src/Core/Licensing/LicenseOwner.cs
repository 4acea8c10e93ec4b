/*
 * Holds the licence holder's name, email and company, each empty by default.
 */
namespace Talvono.Core.Licensing;

public class LicenseOwner
{
    public string Name { get; init; } = "";

    public string Email { get; init; } = "";

    public string Company { get; init; } = "";
}
