/*
 * Exposes one SOAP method that opens a fresh DI API connection for each request, checks CardCode,
 * delegates to SAP.setBusinessPartner and disconnects before returning.
 */
using System.ComponentModel;
using System.Web;
using System.Web.Services;

namespace LanbeBex
{
    /// <summary>
    /// Descripción breve de WebService1
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class WebService1 : System.Web.Services.WebService
    {
        [WebMethod]
        public Respuesta setCliente(string CardCode, string CardName, string Phone1, string Email, string Activity, string RUT) {
            Respuesta res = new Respuesta();
            res.code = "001";
            res.message = "Unknown";

            SAP sap = new SAP();
            // Connect returns 0 on success. On failure the method returns at once with the DI API
            // error text.
            if (sap.oCompany.Connect() != 0)
            {
                res.code = "001";
                res.message = sap.oCompany.GetLastErrorDescription();
                return res;
            }

            // CardCode is checked only after connecting, so an empty value still opens a
            // connection and yields code "001".
            if (!string.IsNullOrEmpty(CardCode))
            {
                res = sap.setBusinessPartner(CardCode, CardName, Phone1, Email, Activity, RUT);
                sap.oCompany.Disconnect();
                return res;
            }
            else
            {
                res.message = "CardCode es requerido";
                sap.oCompany.Disconnect();
                return res;
            }
        }
    }
}
