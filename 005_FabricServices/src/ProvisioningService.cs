/*
 * Sends a setup code and an employee PIN to the cloud service as a SOAP Provision request and
 * turns the reply into a company id. The envelope is built with LINQ to XML and posted as UTF-8
 * text/xml to the stored CloudServiceUrl. The reply body is checked for a SOAP fault before the
 * HTTP status is checked. A fault raises ServiceException with its faultstring, and any other
 * failure status raises from EnsureSuccessStatusCode; otherwise a missing, unparsable or empty
 * ProvisionResult yields null.
 */
using System.Text;
using System.Xml.Linq;
using Fabric.Base;
using Fabric.Services.Data;

namespace Fabric.Services;

/// <summary>
/// Exchanges a setup code and an employee PIN for the company id through the cloud service's SOAP
/// operation Provision at the stored CloudServiceUrl.
/// </summary>
public class ProvisioningService : IProvisioningService
{
    static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
    static readonly XNamespace Service = "http://tempuri.org/";

    readonly IAppPrefsService _appPrefsService;

    public ProvisioningService(IAppPrefsService appPrefsService)
    {
        _appPrefsService = appPrefsService;
    }

    public async Task<Guid?> Provision(string setupCode, string employeePin)
    {
        LogHost.Default.Info("PS:Provision");
        var envelope = new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
            new XElement(Soap + "Body",
                new XElement(Service + "Provision", new XAttribute("xmlns", Service),
                    new XElement(Service + "setupCode", setupCode),
                    new XElement(Service + "employeePin", employeePin)))));

        using var client = new HttpClient(new HttpLoggingHandler());
        var content = new StringContent(envelope.ToString(SaveOptions.DisableFormatting), Encoding.UTF8, "text/xml");
        // The SOAPAction value is the service namespace with the operation name appended, wrapped
        // in double quotes.
        content.Headers.Add("SOAPAction", $"\"{Service}Provision\"");
        using var response = await client.PostAsync(_appPrefsService.CloudServiceUrl, content);
        var text = await response.Content.ReadAsStringAsync();

        // A SOAP fault comes with status 500; its faultstring is the message the page shows.
        var isXml = response.Content.Headers.ContentType?.MediaType?.EndsWith("xml") == true;
        var body = isXml ? XDocument.Parse(text).Root?.Element(Soap + "Body") : null;
        var fault = body?.Element(Soap + "Fault");
        if (fault != null)
            throw new ServiceException(fault.Element("faultstring")?.Value ?? "Provisioning failed");
        // This runs after the fault check, so a 500 that carries a fault reports the fault's own
        // text instead of the generic status error.
        response.EnsureSuccessStatusCode();

        var result = body?.Descendants(Service + "ProvisionResult").FirstOrDefault()?.Value;
        // Guid.Empty is treated like a missing result and returns null.
        return Guid.TryParse(result, out var companyId) && companyId != Guid.Empty ? companyId : null;
    }
}
