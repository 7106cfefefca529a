/*
 * Exposes two SOAP methods that each open a new SAP company connection, pass one change to the SAP
 * helper and return its Respuesta. A failed connect returns code 1 with SAP's last error
 * description and skips Disconnect.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.Services;

namespace Sytadex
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
        public Respuesta setCliente(string CardCode, string CardName, string Phone1, string Email, string Activity, string RUT)
        {
            Respuesta respuesta = new Respuesta();
            // Code stays 1 so that a blank CardCode reports failure; only setBusinessPartner's own
            // Respuesta replaces it.
            respuesta.code = 1;
            respuesta.message = "Unknown";

            SAP sap = new SAP();
            if (sap.oCompany.Connect() != 0)
            {
                respuesta.code = 1;
                respuesta.message = sap.oCompany.GetLastErrorDescription();
            }
            else
            {
                // A null, empty or whitespace-only CardCode skips the SAP call, but the connection
                // is still closed.
                if (!string.IsNullOrWhiteSpace(CardCode))
                {
                    respuesta = sap.setBusinessPartner(CardCode, CardName, Phone1, Email, Activity, RUT);
                }
                else
                {
                    respuesta.message = "CardCode es requerido";
                }
                sap.oCompany.Disconnect();
            }
            return respuesta;
        }

        [WebMethod]
        public Respuesta cambiarFolio(string NumeroSAP, string NuevoFolio)
        {
            // Neither default is returned, because both branches replace the whole result.
            Respuesta respuesta = new Respuesta();
            respuesta.code = 0;
            respuesta.message = "Unknown";

            SAP sap = new SAP();
            if (sap.oCompany.Connect() != 0)
            {
                respuesta.code = 1;
                respuesta.message = sap.oCompany.GetLastErrorDescription();
            }
            else
            {
                // The connection closes only after setFolioNumber has produced its result.
                respuesta = sap.setFolioNumber(NumeroSAP, NuevoFolio);
                sap.oCompany.Disconnect();
                
            }
            return respuesta;
        }

    }
}
