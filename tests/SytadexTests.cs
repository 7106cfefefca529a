/*
 * Tests the Sytadex web service and SAP wrapper against the in-memory SAPbobsCOM stub, where
 * results carry integer codes. Stored data is read back through new business objects. The stub
 * keeps its tables static and keyed by CompanyDB, so records outlive each SAP instance and are
 * shared between tests. Each test therefore uses its own card codes so that earlier runs cannot
 * collide with it.
 */
using SAPbobsCOM;
using Sytadex;
using Xunit;

public class SytadexTests
{
    /// <summary>
    /// Loads a stored partner through the given SAP's company and fails the test when the card code
    /// is absent.
    /// </summary>
    static BusinessPartners Partner(SAP sap, string cardCode)
    {
        var partner = (BusinessPartners)sap.oCompany.GetBusinessObject(BoObjectTypes.oBusinessPartners);
        Assert.True(partner.GetByKey(cardCode));
        return partner;
    }

    [Fact]
    public void WebMethodsAnswerTheLicenceRefusal()
    {
        // Both web methods must report the refused connection as code 1, with the licence server
        // address configured for Sytadex.
        foreach (var respuesta in new[] { new WebService1().setCliente("C1", "N", "", "", "", ""), new WebService1().cambiarFolio("1", "2") })
        {
            Assert.Equal(1, respuesta.code);
            Assert.Contains("licence server 192.168.11.92:30000 refused", respuesta.message);
        }
    }

    [Fact]
    public void SetBusinessPartnerCreatesThenOnlyUpdatesNotes()
    {
        var sap = new SAP();
        var res = sap.setBusinessPartner("SBP1", "Cliente Uno", "5551", "a@b.cl", "Ferreteria", "76.123.456-7");
        Assert.Equal(0, res.code);
        Assert.Equal("OK", res.message);
        var stored = Partner(sap, "SBP1");
        Assert.Equal(new[] { "Cliente Uno", "5551", "a@b.cl", "Ferreteria", "76.123.456-7" },
            new[] { stored.CardName, stored.Phone1, stored.EmailAddress, stored.Notes, stored.FederalTaxID });

        // A second call for an existing card code must only update Notes: name and phone keep
        // their first values. Reading through a new SAP works because the stub shares its tables
        // per CompanyDB.
        sap.setBusinessPartner("SBP1", "Otro nombre", "9999", "x@y.cl", "Mineria", "1-9");
        stored = Partner(new SAP(), "SBP1");
        Assert.Equal(new[] { "Cliente Uno", "5551", "Mineria" }, new[] { stored.CardName, stored.Phone1, stored.Notes });
        Assert.Equal(-1, sap.setBusinessPartner(null, "N", "", "", "", "").code);
    }

    [Fact]
    public void SetFolioNumberChangesTheInvoiceOrGivesTheError()
    {
        var sap = new SAP();
        sap.setBusinessPartner("SFN1", "Cliente", "", "", "", "");
        var invoice = (Documents)sap.oCompany.GetBusinessObject(BoObjectTypes.oInvoices);
        invoice.CardCode = "SFN1";
        Assert.Equal(0, invoice.Add());
        // The stub's Add stores the DocEntry as the key string returned here, so the int.Parse
        // below turns it back into a number for GetByKey.
        var docEntry = sap.oCompany.GetNewObjectKey();

        Assert.Equal(0, sap.setFolioNumber(docEntry, "4711").code);
        Assert.True(invoice.GetByKey(int.Parse(docEntry)));
        Assert.Equal(4711, invoice.FolioNumber);

        // An unknown DocEntry must surface the stub's GetByKey code -2 and its text unchanged,
        // while a non-numeric entry such as "abc" gives -1.
        var unknown = sap.setFolioNumber("999999", "1");
        Assert.Equal(-2, unknown.code);
        Assert.Equal("Document 999999 not found", unknown.message);
        Assert.Equal(-1, sap.setFolioNumber("abc", "1").code);
    }

    [Fact]
    public void CreateOrderStoresTheOrderOrGivesTheError()
    {
        var sap = new SAP();
        sap.setBusinessPartner("SCO1", "Cliente", "", "", "", "");
        var res = sap.createOrder("SCO1", -1, "A1@2@10.5|B2@1@3", "OC-7", "Retira", "Destino", "Factura");
        Assert.Equal(0, res.code);
        var order = (Documents)sap.oCompany.GetBusinessObject(BoObjectTypes.oOrders);
        Assert.True(order.GetByKey(int.Parse(res.message)));
        Assert.Equal("SCO1", order.CardCode);
        Assert.Equal("SOFTWARE EVNERIX / OC OC-7 / Retira", order.Comments);
        // After GetByKey, the stub's copied lines make the first stored line current, so these
        // properties read A1 rather than B2.
        Assert.Equal(new object[] { "A1", 2.0, 10.5 }, new object[] { order.Lines.ItemCode, order.Lines.Quantity, order.Lines.Price });

        Assert.Equal(1, sap.createOrder("SCO1", -1, "A1@2", "", "", "", "").code);
        var unknown = sap.createOrder("NOPE", -1, "A1@2@10.5", "", "", "", "");
        Assert.Equal(1, unknown.code);
        Assert.Equal("Business partner NOPE not found", unknown.message);
    }
}
