/*
 * Wraps an SAP Business One DI API company handle: the constructor sets the connection properties,
 * the caller connects, and setBusinessPartner creates a customer and reports the outcome as a
 * Respuesta with code "000" for success or "001" for failure.
 */
using System;
using System.Web;

namespace LanbeBex
{
    public class SAP
    {
        public SAPbobsCOM.Company oCompany;

        /// <summary>
        /// Nothing connects here, so callers must call oCompany.Connect() first. Both passwords are
        /// null if their environment variables are unset.
        /// </summary>
        public SAP()
        {

            this.oCompany = new SAPbobsCOM.Company();

            this.oCompany.DbServerType = SAPbobsCOM.BoDataServerTypes.dst_MSSQL2014;
            this.oCompany.DbUserName = "sa"; //SQL
            this.oCompany.LicenseServer = "192.168.1.7:40000";
            this.oCompany.DbPassword = Environment.GetEnvironmentVariable("LANBEBEX_DB_PASSWORD"); //sql
            this.oCompany.Server = @"sqlhost.example\SQLINSTANCE";
            this.oCompany.CompanyDB = @"SAP_EVNERIX";
            this.oCompany.UserName = @"sapuser";
            this.oCompany.Password = Environment.GetEnvironmentVariable("LANBEBEX_SAP_PASSWORD");
            this.oCompany.UseTrusted = false;
            this.oCompany.language = SAPbobsCOM.BoSuppLangs.ln_Spanish_La;
        }
        public Respuesta setBusinessPartner(string CardCode, string CardName, string Phone1, string Email, string Activity, string RUT)
        {
            Respuesta res = new Respuesta();
            SAPbobsCOM.BusinessPartners oPartner = (SAPbobsCOM.BusinessPartners)this.oCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBusinessPartners);
            try
            {
                // Inserts only when CardCode is not found. An existing partner is left unchanged,
                // and res comes back with a null code and message.
                if (oPartner.GetByKey(CardCode) == false)
                {
                    oPartner.CardType = SAPbobsCOM.BoCardTypes.cCustomer;
                    oPartner.GroupCode = 100;
                    oPartner.CardName = CardName;
                    oPartner.CardCode = CardCode;
                    oPartner.Phone1 = Phone1;
                    oPartner.EmailAddress = Email;
                    oPartner.Notes = Activity;
                    oPartner.VatIDNum = RUT;
                    oPartner.Currency = "$";
                    oPartner.PriceListNum = 1;
                    oPartner.CompanyPrivate = SAPbobsCOM.BoCardCompanyTypes.cCompany;
                    // Add returns 0 on success. Any other value gives "001" with the DI API's last
                    // error text.
                    res.code = oPartner.Add() == 0 ? "000" : "001";
                    res.message = res.code == "000" ? "OK" : oCompany.GetLastErrorDescription();
                }

            }
            catch (Exception)
            {
                // The message is the DI API's last error, not the caught exception's text.
                res.code = "001";
                res.message = oCompany.GetLastErrorDescription();
            }

            return res;
        }
    }

    public class Respuesta
    {
        public string code { get; set; }
        public string message { get; set; }
    }
}
