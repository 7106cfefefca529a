/*
 * Checks the LanbeBex web service and SAP wrapper against the in-memory SAPbobsCOM stub, where
 * results carry string codes such as "000" and "001".
 */
using LanbeBex;
using SAPbobsCOM;
using Xunit;

public class LanbeBexTests
{
    [Fact]
    public void SetClienteAnswersTheLicenceRefusal()
    {
        // The stub's Connect always fails, so setCliente must answer "001" with the licence server
        // address that the service sets.
        var res = new WebService1().setCliente("L1", "N", "", "", "", "");
        Assert.Equal("001", res.code);
        Assert.Contains("licence server 192.168.1.7:40000 refused", res.message);
    }

    [Fact]
    public void SetBusinessPartnerCreatesAMissingCustomerOrGivesTheError()
    {
        var sap = new SAP();
        var res = sap.setBusinessPartner("LBP1", "Cliente Lanbe", "5552", "c@d.cl", "Transporte", "77.654.321-K");
        Assert.Equal(new[] { "000", "OK" }, new[] { res.code, res.message });
        var stored = (BusinessPartners)sap.oCompany.GetBusinessObject(BoObjectTypes.oBusinessPartners);
        Assert.True(stored.GetByKey("LBP1"));
        Assert.Equal(new[] { "Cliente Lanbe", "Transporte", "77.654.321-K" }, new[] { stored.CardName, stored.Notes, stored.VatIDNum });

        // The expected message is the stub's own Add error text, so the wrapper must pass it
        // through unchanged.
        res = sap.setBusinessPartner("", "Sin codigo", "", "", "", "");
        Assert.Equal(new[] { "001", "CardCode '' is empty or already used" }, new[] { res.code, res.message });
        Assert.Equal("001", sap.setBusinessPartner(null, "N", "", "", "", "").code);
    }
}
