using System.Data;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace norlerix.com.rexwebservices.www {
    /// <summary>
    /// SOAP client of the update service, in the form a web reference generates. Its URL is the
    /// application setting norlerix_com_rexwebservices_www_rexdirect.
    /// </summary>
    [WebServiceBinding(Name = "rexdirectSoap", Namespace = "http://tempuri.org/")]
    public partial class rexdirect : SoapHttpClientProtocol {
        public rexdirect() {
            this.Url = global::norlerix.Properties.Settings.Default.norlerix_com_rexwebservices_www_rexdirect;
        }
        /// <summary>
        /// The builds of a product; table "Table" holds upgradebuild, downloadurl, beta and betacode.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/getREXDIRECTCurrentBuild", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet getREXDIRECTCurrentBuild(string version, string product) {
            object[] results = this.Invoke("getREXDIRECTCurrentBuild", new object[] { version, product });
            return (DataSet)results[0];
        }
    }
}
