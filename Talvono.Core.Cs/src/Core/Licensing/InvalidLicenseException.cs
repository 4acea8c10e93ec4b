/*
 * Signals a file that cannot be read as a licence, carrying the reason.
 */
namespace Talvono.Core.Licensing;

public class InvalidLicenseException(string message) : Exception(message);
