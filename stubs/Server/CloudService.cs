// Stands in for the cloud service's SOAP 1.1 endpoint (share/connect.asmx): its Provision and SignIn operations.
using System.Xml.Linq;

namespace Fabric.Stubs.Server;

public static class CloudService
{
    static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
    static readonly XNamespace Service = "http://tempuri.org/";

    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("/share/connect.asmx", async (HttpContext http) =>
        {
            XElement operation;
            try { operation = (await XDocument.LoadAsync(http.Request.Body, LoadOptions.None, http.RequestAborted)).Root?.Element(Soap + "Body")?.Elements().FirstOrDefault(); }
            catch (System.Xml.XmlException) { return Fault("soap:Client", "The request is not a SOAP envelope."); }
            if (operation?.Name == Service + "SignIn") return SignIn(store, operation);
            if (operation?.Name != Service + "Provision") return Fault("soap:Client", "Unknown operation " + operation?.Name.LocalName + ".");

            var company = store.Data.Company;
            var setupCode = (string)operation.Element(Service + "setupCode");
            var pin = (string)operation.Element(Service + "employeePin");
            if (string.IsNullOrEmpty(company.SetupCode) || !string.Equals(setupCode?.Trim(), company.SetupCode, StringComparison.OrdinalIgnoreCase))
                return Fault("soap:Client", "Invalid setup code.");
            if (string.IsNullOrEmpty(pin) || !store.Data.Employees.Any(e => e.IsActive && e.Pin == pin))
                return Fault("soap:Client", "Invalid employee PIN.");
            return Envelope(new XElement(Service + "ProvisionResponse", new XElement(Service + "ProvisionResult", company.Id)), StatusCodes.Status200OK);
        });
    }

    /// <summary>The company's active employee with the PIN: id, name, permissions and language; a fault for another company or a wrong PIN.</summary>
    static IResult SignIn(Store store, XElement operation)
    {
        var pin = (string)operation.Element(Service + "employeePin");
        if (!Guid.TryParse((string)operation.Element(Service + "companyId"), out var companyId) || companyId != store.Data.Company.Id)
            return Fault("soap:Client", "Invalid company.");
        var employee = string.IsNullOrEmpty(pin) ? null : store.Data.Employees.FirstOrDefault(e => e.IsActive && e.Pin == pin);
        if (employee == null) return Fault("soap:Client", "Invalid employee PIN.");
        return Envelope(new XElement(Service + "SignInResponse", new XElement(Service + "SignInResult",
            new XElement(Service + "EmployeeId", employee.Id), new XElement(Service + "FirstName", employee.FirstName),
            new XElement(Service + "LastName", employee.LastName),
            new XElement(Service + "Permissions", employee.Permissions), new XElement(Service + "LanguageId", employee.LanguageId))), StatusCodes.Status200OK);
    }

    static IResult Fault(string code, string message) =>
        Envelope(new XElement(Soap + "Fault", new XElement("faultcode", code), new XElement("faultstring", message)), StatusCodes.Status500InternalServerError);

    static IResult Envelope(XElement content, int status) => Results.Text(
        new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", content))).ToString(SaveOptions.DisableFormatting),
        "text/xml; charset=utf-8", System.Text.Encoding.UTF8, status);
}
