using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace LanveTec.ENMarket.InventoryIntegration.COWS
{
    /// <summary>
    /// Client of the inventory web service.
    /// </summary>
    [WebServiceBinding(Name = "COWSWebServiceMethodsSoapBinding", Namespace = COWSWebServiceMethodsSoapPort.ServiceNamespace)]
    public class COWSWebServiceMethodsSoapPort : SoapHttpClientProtocol
    {
        public const string ServiceNamespace = "urn:COWSWebServiceMethods";

        /// <summary>
        /// Returns the inventory's locations as XML for a valid sign-on ticket, or an error text.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "#GetInvLocationsSSO", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetInvLocationsSSO(string ticket)
        {
            return (string)this.Invoke("GetInvLocationsSSO", new object[] { ticket })[0];
        }
    }
}
