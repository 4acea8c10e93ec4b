/*
 * Declares a WCF service contract for a remote service that registers installations, receives
 * exception reports and checks licenses. Each operation is bound to fixed SOAP action strings that
 * must match the server's.
 */
namespace Talvono.Core.Cs.Tracking
{
    using System.ServiceModel;



    /// <summary>
    /// The contract namespace becomes the XML namespace of every message, so it must stay equal to
    /// the server's.
    /// </summary>
    [ServiceContractAttribute(Namespace="http://www.bravino.example/svc")]
    public interface IBraviNoService
    {

        /// <summary>
        /// Changing Action or ReplyAction stops requests and replies from being matched to this
        /// operation.
        /// </summary>
        [OperationContractAttribute(Action="http://www.bravino.example/svc/IBraviNoService/RegisterInstallation", ReplyAction="http://www.bravino.example/svc/IBraviNoService/RegisterInstallationResponse")]
        bool RegisterInstallation(string clientIP, string encryptedLicenseContent);

        [OperationContractAttribute(Action="http://www.bravino.example/svc/IBraviNoService/RegisterInstallation2", ReplyAction="http://www.bravino.example/svc/IBraviNoService/RegisterInstallation2Response")]
        bool RegisterInstallation2(string clientIP, string licensetype, string email, string startDt, string endDt, string licenseContent);

        [OperationContractAttribute(Action="http://www.bravino.example/svc/IBraviNoService/RegisterInstallation3", ReplyAction="http://www.bravino.example/svc/IBraviNoService/RegisterInstallation3Response")]
        bool RegisterInstallation3(string clientIP, string licensetype, string email, string name, string company, string secret, string startDt, string endDt, string licenseContent);

        /// <summary>
        /// IsOneWay means the client waits for no reply and gets no service fault, which is why it
        /// returns void.
        /// </summary>
        [OperationContractAttribute(IsOneWay=true, Action="http://www.bravino.example/svc/IBraviNoService/ReceiveException")]
        void ReceiveException(string application, string version, string clientEmail, string clientCompany, string exception);

        [OperationContractAttribute(Action="http://www.bravino.example/svc/IBraviNoService/IsLicenseValid", ReplyAction="http://www.bravino.example/svc/IBraviNoService/IsLicenseValidResponse")]
        Talvono.Core.Cs.Tracking.LicenseCheckResult IsLicenseValid(string application, string clientEmail, string clientCompany, string licenseHashCode, string signature);
    }
}
