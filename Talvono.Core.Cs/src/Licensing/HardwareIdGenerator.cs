/*
 * Builds a machine fingerprint from the machine name, OS version, MAC addresses of interfaces that
 * are up and not described as virtual or pseudo, and processor count, then returns the SHA-256 of
 * that text as 64 lowercase hex characters.
 */
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace Talvono.Core.Cs.Licensing;

public class HardwareIdGenerator
{
    public static string GenerateHardwareId()
    {
        var sb = new StringBuilder();
        sb.Append(Environment.MachineName);
        sb.Append(Environment.OSVersion);

        // Network interfaces
        try
        {
            foreach (var nic in NetworkInterface.GetAllNetworkInterfaces()
                         .Where(nic => nic.OperationalStatus == OperationalStatus.Up &&
                                       !nic.Description.Contains("Virtual") &&
                                       !nic.Description.Contains("Pseudo")))
                sb.Append(nic.GetPhysicalAddress());
        }
        catch
        {
            // If listing interfaces throws, the current tick count goes in instead, so such calls
            // produce differing ids.
            sb.Append(DateTime.Now.Ticks);
        }

        sb.Append(Environment.ProcessorCount);

        // Generate hash
        using var sha256 = SHA256.Create();
        return BitConverter.ToString(sha256.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString())))
            .Replace("-", "").ToLower();
    }
}
