using System.Configuration;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace WebActivation.V3WebActivation
{
    /// <summary>
    /// SOAP client proxy of the AlreRo web activation service: online activation, S63 ID,
    /// maintenance check and file upload. Its address is the appSettings key
    /// "WebActivationServiceUrl", or whatever the program sets in <see cref="DefaultUrl"/>.
    /// </summary>
    [WebServiceBinding(Name = "WebActivationServiceSoap", Namespace = NAMESPACE)]
    public class WebActivationService : SoapHttpClientProtocol
    {
        #region Fields

        private const string NAMESPACE = "http://tempuri.org/";

        private static string mDefaultUrl = ConfigurationManager.AppSettings["WebActivationServiceUrl"];

        #endregion Fields

        public WebActivationService()
        {
            Url = mDefaultUrl;
        }

        /// <summary>
        /// The address every new proxy starts with.
        /// </summary>
        public static string DefaultUrl
        {
            get { return mDefaultUrl; }
            set { mDefaultUrl = value; }
        }

        #region Web Methods

        /// <summary>
        /// Asks for the activation code of the serial on the machine with the given ID; the
        /// service may answer "blacklisted" or "Database Error" instead.
        /// </summary>
        [SoapDocumentMethod(NAMESPACE + "ReturnWebActivation", RequestNamespace = NAMESPACE, ResponseNamespace = NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string ReturnWebActivation(string serial, string id)
        {
            return (string)Invoke("ReturnWebActivation", new object[] { serial, id })[0];
        }

        /// <summary>
        /// Asks for the S63 ID of the serial on the machine with the given ID ("null" when none).
        /// </summary>
        [SoapDocumentMethod(NAMESPACE + "RequestS63ID", RequestNamespace = NAMESPACE, ResponseNamespace = NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string RequestS63ID(string serial, string hwid)
        {
            return (string)Invoke("RequestS63ID", new object[] { serial, hwid })[0];
        }

        /// <summary>
        /// Tells whether the serial's maintenance is still valid.
        /// </summary>
        [SoapDocumentMethod(NAMESPACE + "VerifyMaintenence", RequestNamespace = NAMESPACE, ResponseNamespace = NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool VerifyMaintenence(string serial)
        {
            return (bool)Invoke("VerifyMaintenence", new object[] { serial })[0];
        }

        /// <summary>
        /// Uploads a file under the given name and returns the service's status text.
        /// </summary>
        [SoapDocumentMethod(NAMESPACE + "UploadFile", RequestNamespace = NAMESPACE, ResponseNamespace = NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string UploadFile(byte[] f, string fileName)
        {
            return (string)Invoke("UploadFile", new object[] { f, fileName })[0];
        }

        #endregion Web Methods
    }
}
