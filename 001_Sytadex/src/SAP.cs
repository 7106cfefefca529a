/*
 * Wraps one SAPbobsCOM Company object to renumber invoice folios, create or update customer
 * business partners, and create sales orders. Each operation returns a Respuesta whose code and
 * message come from the DI API result or the company's last error. The constructor only sets
 * connection properties and nothing shown here connects, so the methods assume oCompany is
 * connected elsewhere first.
 */
using System;
using System.Web;

namespace Sytadex
{
    public class SAP
    {
        /// <summary>
        /// Shared by every method, both to create business objects and to read the last error after
        /// a failed call.
        /// </summary>
        public SAPbobsCOM.Company oCompany = null;

        public SAP()
        {
            oCompany = new SAPbobsCOM.Company();
            oCompany.DbServerType = SAPbobsCOM.BoDataServerTypes.dst_MSSQL2014;
            oCompany.DbUserName = "sa";
            // Both passwords come from environment variables, so an unset variable assigns null.
            oCompany.DbPassword = Environment.GetEnvironmentVariable("SYTADEX_DB_PASSWORD");
            oCompany.Server = "192.168.11.92";
            oCompany.CompanyDB = "Z_PRUEBA_TORSARIO_DOLAR";
            oCompany.UserName = "sapuser";
            oCompany.Password = Environment.GetEnvironmentVariable("SYTADEX_SAP_PASSWORD");
            oCompany.LicenseServer = "192.168.11.92:30000";
            oCompany.UseTrusted = false;
            oCompany.language = SAPbobsCOM.BoSuppLangs.ln_Spanish_La;
        }

        /// <summary>
        /// Looks the invoice up by its numeric DocEntry and writes the new folio. Code 0 with a
        /// null message means success. A non-numeric argument is caught and gives code -1, but the
        /// message is the company's last error, which need not describe that parse failure.
        /// </summary>
        public Respuesta setFolioNumber(string DocEntry, string nuevoFolio)
        {
            Respuesta res = new Respuesta();
            SAPbobsCOM.Documents Document = ((SAPbobsCOM.Documents)(oCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oInvoices)));

            try {

                if (Document.GetByKey(Int32.Parse(DocEntry)))
                {
                    Document.FolioNumber = Int32.Parse(nuevoFolio);
                    res.code = Document.Update();
                    if (res.code != 0)
                    {
                        res.message = oCompany.GetLastErrorDescription();
                    }
                }
                else
                {
                    res.message = oCompany.GetLastErrorDescription();
                    res.code = oCompany.GetLastErrorCode();
                }
            }
            catch(Exception e)
            {
                res.code = -1;
                res.message = oCompany.GetLastErrorDescription();
            }

            return res;
        }
        public Respuesta setBusinessPartner(string CardCode, string CardName, string Phone1, string Email, string Activity,string RUT)
        {
            Respuesta res = new Respuesta();
            // Declared dynamic, so member names such as Notes are resolved only at run time.
            dynamic BP = oCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBusinessPartners);
            try
            {
                // An existing partner has only its Notes replaced, and the name, phone, email and
                // RUT arguments are ignored. Only the add path sets message to "OK".
                if(BP.GetByKey(CardCode))
                {
                    BP.Notes = Activity;
                    res.code = BP.Update();
                    if (res.code != 0)
                    {
                        res.message = oCompany.GetLastErrorDescription();
                    }
                }
                else
                {
                    // New partners are always customers with fixed group 100, price list 1 and
                    // payment terms -1.
                    BP.CardType = SAPbobsCOM.BoCardTypes.cCustomer;
                    BP.GroupCode = 100;
                    BP.VatLiable = SAPbobsCOM.BoVatStatus.vLiable;
                    BP.CardName = CardName;
                    BP.CardCode = CardCode;
                    BP.Phone1 = Phone1;
                    BP.EmailAddress = Email;
                    BP.Notes = Activity;
                    BP.PayTermsGrpCode = -1;
                    BP.FederalTaxID = RUT;
                    BP.Currency = "$";
                    BP.PriceListNum = 1;
                    BP.CompanyPrivate = SAPbobsCOM.BoCardCompanyTypes.cCompany;
                    BP.Website = "AUTOMATICO VIA SOFTWARE";

                    res.code = BP.Add();
                    res.message = "OK";
                    if (res.code != 0)
                    {
                        res.message = oCompany.GetLastErrorDescription();
                    }
                }
                
            }
            catch(Exception e)
            {
                res.code = -1;
                res.message = oCompany.GetLastErrorDescription();
            }
            return res;

               
        }
        /// <summary>
        /// Does no work and returns code 0 with a null message.
        /// </summary>
        public Respuesta createDelivery()
        {
            Respuesta res = new Respuesta();

            return res;
        }
        public Respuesta createOrder(string CardCode, int PaymentCode, string Items, string OC, string delivery,string DirEntrega,string DirFactura)
        {
            Respuesta res = new Respuesta();
            SAPbobsCOM.Documents Order = ((SAPbobsCOM.Documents)(oCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oOrders)));

                
            try
            {
                Order.CardCode = CardCode;
                Order.DiscountPercent = 0;
                Order.SalesPersonCode = 109;
                Order.PaymentGroupCode = PaymentCode;
                Order.Comments = "SOFTWARE EVNERIX / OC " + OC + " / "+ delivery;
                Order.Address = DirFactura;
                Order.Address2 = DirEntrega;

                // The due date is one calendar month after today.
                Order.DocDueDate = DateTime.Today.AddMonths(1);
                Order.DocDate = DateTime.Today;


                string[] lineas = Items.Split('|');
                for (int i = 0; i < lineas.Length; i++)
                {   
                    string[] item = lineas[i].Split('@');

                    Order.Lines.ItemCode = item[0];
                    Order.Lines.Quantity = Double.Parse(item[1]);
                    Order.Lines.Price = Double.Parse(item[2]);
                    Order.Lines.TaxCode = "IVA";
                    // The fields above fill the current line, and Add moves on to a new one for
                    // the next item.
                    Order.Lines.Add();
                
                }

                res.code = Order.Add();
                // The new key is read before the code is checked, and a failure overwrites it in
                // the catch.
                res.message = oCompany.GetNewObjectKey();
                if (res.code != 0)
                {
                    // Throwing sends a failed Add through the same catch as parse errors, so the
                    // caller sees code 1 rather than the API's own error code.
                    throw new ArgumentException(oCompany.GetLastErrorDescription());
                }

            }
            catch(Exception e)
            {
                // A malformed item, such as one missing '@' parts, also ends here through an index
                // or format exception.
                res.code = 1;
                res.message = e.Message;
            }
            

            return res;
        }
    }
    /// <summary>
    /// Result carrier: code 0 is success, and message holds an error text, "OK", or a new document
    /// key.
    /// </summary>
    public class Respuesta
    {
        public int code { get; set; }
        public string message { get; set; }


        public Respuesta()
        {

        }
    }
}
