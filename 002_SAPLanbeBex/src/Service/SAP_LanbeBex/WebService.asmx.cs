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

            SAP Connect = new SAP();
            if (Connect.oCompany.Connect() != 0)
            {
                res.code = "001";
                res.message = Connect.oCompany.GetLastErrorDescription();
                return res;
            }

            if (!string.IsNullOrEmpty(CardCode))
            {
                res = Connect.setBusinessPartner(CardCode, CardName, Phone1, Email, Activity, RUT);
                Connect.oCompany.Disconnect();
                return res;
            }
            else
            {
                res.message = "CardCode es requerido";
                Connect.oCompany.Disconnect();
                return res;
            }
        }
    }
}
