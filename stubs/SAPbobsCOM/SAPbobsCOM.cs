// Stand-in for SAP Business One's DI API (SAPbobsCOM), not SAP's library: only the members
// this project calls. Company data is kept in memory for the life of the process, one set per
// CompanyDB. Its licence server always refuses, so Connect() never succeeds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAPbobsCOM
{
    public enum BoDataServerTypes { dst_MSSQL2014 }
    public enum BoSuppLangs { ln_Spanish_La }
    public enum BoObjectTypes { oBusinessPartners, oInvoices, oOrders }
    public enum BoCardTypes { cCustomer }
    public enum BoVatStatus { vLiable }
    public enum BoCardCompanyTypes { cCompany }

    public class Company
    {
        static readonly Dictionary<string, object> tables = new Dictionary<string, object>();

        int lastErrorCode;
        string lastErrorDescription = "";
        string newObjectKey = "";

        public BoDataServerTypes DbServerType { get; set; }
        public string DbUserName { get; set; }
        public string DbPassword { get; set; }
        public string Server { get; set; }
        public string CompanyDB { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string LicenseServer { get; set; }
        public bool UseTrusted { get; set; }
        public BoSuppLangs language { get; set; }

        // The stored objects of one type in this company's database, by key.
        internal Dictionary<string, T> Table<T>(BoObjectTypes type)
        {
            lock (tables)
            {
                object table;
                if (!tables.TryGetValue(CompanyDB + "/" + type, out table))
                    tables[CompanyDB + "/" + type] = table = new Dictionary<string, T>();
                return (Dictionary<string, T>)table;
            }
        }

        public int Connect()
        {
            return Fail(-100, "The licence server " + LicenseServer + " refused the connection: no licence is available");
        }

        // Connect() never succeeds, so there is no session to close.
        public void Disconnect() { }

        public int GetLastErrorCode() { return lastErrorCode; }

        public string GetLastErrorDescription() { return lastErrorDescription; }

        public string GetNewObjectKey() { return newObjectKey; }

        public object GetBusinessObject(BoObjectTypes type)
        {
            if (type == BoObjectTypes.oBusinessPartners)
                return new BusinessPartners(this);
            return new Documents(this, type);
        }

        internal int Fail(int code, string description)
        {
            lastErrorCode = code;
            lastErrorDescription = description;
            return code;
        }

        internal int Added(string key)
        {
            newObjectKey = key;
            return 0;
        }

        // Copies every property that has a setter, as storing or loading a record does.
        internal static T Copy<T>(T from, T to)
        {
            foreach (var property in typeof(T).GetProperties())
                if (property.CanWrite)
                    property.SetValue(to, property.GetValue(from));
            return to;
        }
    }

    public class BusinessPartners
    {
        readonly Company company;

        internal BusinessPartners(Company company) { this.company = company; }

        Dictionary<string, BusinessPartners> Stored { get { return company.Table<BusinessPartners>(BoObjectTypes.oBusinessPartners); } }

        public string CardCode { get; set; }
        public string CardName { get; set; }
        public BoCardTypes CardType { get; set; }
        public int GroupCode { get; set; }
        public BoVatStatus VatLiable { get; set; }
        public string Phone1 { get; set; }
        public string EmailAddress { get; set; }
        public string Notes { get; set; }
        public int PayTermsGrpCode { get; set; }
        public string FederalTaxID { get; set; }
        public string VatIDNum { get; set; }
        public string Currency { get; set; }
        public int PriceListNum { get; set; }
        public BoCardCompanyTypes CompanyPrivate { get; set; }
        public string Website { get; set; }

        public bool GetByKey(string cardCode)
        {
            BusinessPartners stored;
            if (!Stored.TryGetValue(cardCode, out stored))
                return false;
            Company.Copy(stored, this);
            return true;
        }

        public int Add()
        {
            if (string.IsNullOrEmpty(CardCode) || Stored.ContainsKey(CardCode))
                return company.Fail(-10, "CardCode '" + CardCode + "' is empty or already used");
            Stored[CardCode] = Company.Copy(this, new BusinessPartners(company));
            return company.Added(CardCode);
        }

        public int Update()
        {
            if (CardCode == null || !Stored.ContainsKey(CardCode))
                return company.Fail(-2, "Business partner " + CardCode + " not found");
            Company.Copy(this, Stored[CardCode]);
            return 0;
        }
    }

    public class Documents
    {
        readonly Company company;
        readonly BoObjectTypes type;
        Document_Lines lines = new Document_Lines();

        internal Documents(Company company, BoObjectTypes type)
        {
            this.company = company;
            this.type = type;
        }

        Dictionary<string, Documents> Stored { get { return company.Table<Documents>(type); } }

        public int DocEntry { get; private set; }
        public int FolioNumber { get; set; }
        public string CardCode { get; set; }
        public double DiscountPercent { get; set; }
        public int SalesPersonCode { get; set; }
        public int PaymentGroupCode { get; set; }
        public string Comments { get; set; }
        public string Address { get; set; }
        public string Address2 { get; set; }
        public DateTime DocDate { get; set; }
        public DateTime DocDueDate { get; set; }
        public Document_Lines Lines { get { return lines; } }

        Documents CopyTo(Documents to)
        {
            Company.Copy(this, to).lines = lines.Stored();
            return to;
        }

        public bool GetByKey(int docEntry)
        {
            Documents stored;
            if (!Stored.TryGetValue(docEntry.ToString(), out stored))
            {
                company.Fail(-2, "Document " + docEntry + " not found");
                return false;
            }
            stored.CopyTo(this);
            return true;
        }

        public int Add()
        {
            if (CardCode == null || !company.Table<BusinessPartners>(BoObjectTypes.oBusinessPartners).ContainsKey(CardCode))
                return company.Fail(-10, "Business partner " + CardCode + " not found");
            // DocEntry here is the number of documents of this type already stored for this
            // CompanyDB, plus one; in SAP Business One the server assigns DocEntry when a document
            // is added.
            DocEntry = Stored.Count + 1;
            Stored[DocEntry.ToString()] = CopyTo(new Documents(company, type));
            return company.Added(DocEntry.ToString());
        }

        public int Update()
        {
            if (!Stored.ContainsKey(DocEntry.ToString()))
                return company.Fail(-2, "Document " + DocEntry + " not found");
            CopyTo(Stored[DocEntry.ToString()]);
            return 0;
        }
    }

    public class Document_Lines
    {
        struct Line
        {
            public string ItemCode, TaxCode;
            public double Quantity, Price;
        }

        Line[] all = new Line[1];
        int current;

        public string ItemCode { get => all[current].ItemCode; set => all[current].ItemCode = value; }
        public double Quantity { get => all[current].Quantity; set => all[current].Quantity = value; }
        public double Price { get => all[current].Price; set => all[current].Price = value; }
        public string TaxCode { get => all[current].TaxCode; set => all[current].TaxCode = value; }

        public void Add()
        {
            Array.Resize(ref all, all.Length + 1);
            current = all.Length - 1;
        }

        // A copy of the lines that have an ItemCode, the first one current.
        internal Document_Lines Stored()
        {
            return new Document_Lines { all = all.Where(l => !string.IsNullOrEmpty(l.ItemCode)).DefaultIfEmpty().ToArray() };
        }
    }
}
