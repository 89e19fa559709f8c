// Stands in for the Java app's own cloud calls: its token, the punches it posts and the clock state it reads, against the stand-in server.
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using System.Xml.Linq;
using Fabric.Services;

namespace Fabric.Stubs.NativeHost;

public class Cloud
{
    readonly HttpClient _http;
    Guid _companyId, _employeeId;
    string _token;

    /// <param name="host">The API host without a scheme, e.g. 127.0.0.1:5443.</param>
    public Cloud(string host) => _http = new HttpClient { BaseAddress = new Uri("https://" + host) };

    /// <summary>Asks for a token for the employee; the server refuses unknown or inactive employees.</summary>
    public async Task<bool> SignIn(Guid companyId, Guid employeeId, string installId)
    {
        var response = await _http.PostAsJsonAsync("/api/v4/MobileAuthentication", new { companyId, employeeId, installId });
        if (!response.IsSuccessStatusCode) return false;
        _token = (await response.Content.ReadFromJsonAsync<JsonObject>())["token"].GetValue<string>();
        (_companyId, _employeeId) = (companyId, employeeId);
        return true;
    }

    public void SignOut() => (_token, _employeeId) = (null, Guid.Empty);

    string V3 => $"/v3/companies/{_companyId}/users/{_employeeId}";

    HttpRequestMessage Request(HttpMethod method, string path, object body = null)
    {
        var request = new HttpRequestMessage(method, path);
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _token ?? throw new InvalidOperationException("nobody is signed in"));
        if (body != null) request.Content = JsonContent.Create(body, options: Data.Json);
        return request;
    }

    /// <summary>Posts one punch for each employee: a clock-in to a cost code, a meal break, or a clock-out.</summary>
    public async Task Punch(IEnumerable<Guid> employeeIds, DateTime time, Guid? locationId, Guid costCodeId, IList<Guid> equipmentIds)
    {
        var punches = employeeIds.Select(id => new Punch
        {
            PunchType = PunchType.Android, EmployeeId = id, LocationId = locationId, CostCodeId = costCodeId, PunchTime = time,
            EquipmentIds = equipmentIds ?? new List<Guid>(), PunchId = Guid.NewGuid(), CreatedDate = DateTime.Now, CreatedDateTimeOffset = DateTimeOffset.Now,
        }).ToList();
        var changes = new PunchChangeSet
        {
            EmployeeIds = punches.Select(p => p.EmployeeId).ToList(), StartDate = time.Date, EndDate = time.Date.AddDays(1),
            Creates = punches, Updates = new List<Punch>(), Deletes = new List<Guid>(), ModifiedDate = DateTime.Now,
        };
        (await _http.SendAsync(Request(HttpMethod.Post, V3 + "/punch", changes))).EnsureSuccessStatusCode();
    }

    /// <summary>The employee's clock state as the server works it out from the punches.</summary>
    public async Task<ClockInfo> State(Guid employeeId)
    {
        var response = await _http.SendAsync(Request(HttpMethod.Get, $"{V3}/employees/{employeeId}/timerecords/latest?latest={DateTime.Now.AddMinutes(1):s}"));
        response.EnsureSuccessStatusCode();
        var state = await response.Content.ReadFromJsonAsync<JsonObject>();
        DateTime? Time(string name) => state[name] is JsonNode n && n.GetValueKind() == System.Text.Json.JsonValueKind.String ? n.GetValue<DateTime>() : null;
        Guid? Id(string name) => state[name] is JsonNode n && n.GetValueKind() == System.Text.Json.JsonValueKind.String ? n.GetValue<Guid>() : null;
        var (start, stop, costCode) = (Time("startTime"), Time("stopTime"), Id("costCodeId"));
        var (locationName, costCodeName) = (state["locationName"]?.GetValue<string>(), state["costCodeName"]?.GetValue<string>());
        if (start == null || stop != null)
            return new ClockInfo("ClockedOut", stop ?? start ?? DateTime.Now, locationName, costCodeName, Id("locationId"), start != null || stop != null);
        return new ClockInfo(costCode == TraService.MealBreakId ? "OnMealBreak" : "ClockedIn", start.Value, locationName, costCodeName, Id("locationId"), true);
    }

    /// <summary>The cloud service's SignIn operation (SOAP): the server checks the PIN and names the company's active employee with it, or faults.</summary>
    public async Task<(Employee Employee, string Fault)> CheckPin(Guid companyId, string pin)
    {
        var (result, fault) = await Soap("SignIn", ("companyId", companyId.ToString()), ("employeePin", pin));
        string Value(string name) => result?.Element(Service + name)?.Value;
        if (!Guid.TryParse(Value("EmployeeId"), out var id)) return (null, fault);
        return (new Employee
        {
            Id = id, FirstName = Value("FirstName"), LastName = Value("LastName"),
            Permissions = long.Parse(Value("Permissions") ?? "0"), LanguageId = int.Parse(Value("LanguageId") ?? "0"), IsActive = true,
        }, null);
    }

    static readonly XNamespace SoapEnvelope = "http://schemas.xmlsoap.org/soap/envelope/", Service = "http://tempuri.org/";

    /// <summary>Posts one SOAP 1.1 operation to the cloud service; gives its OperationResult element, or the fault's text.</summary>
    async Task<(XElement Result, string Fault)> Soap(string operation, params (string Name, string Value)[] parameters)
    {
        var envelope = new XElement(SoapEnvelope + "Envelope", new XElement(SoapEnvelope + "Body", new XElement(Service + operation,
            parameters.Select(p => new XElement(Service + p.Name, p.Value)))));
        var content = new StringContent(envelope.ToString(SaveOptions.DisableFormatting), System.Text.Encoding.UTF8, "text/xml");
        content.Headers.Add("SOAPAction", $"\"{Service}{operation}\"");
        var response = await _http.PostAsync("/share/connect.asmx", content);
        var body = XDocument.Parse(await response.Content.ReadAsStringAsync()).Root?.Element(SoapEnvelope + "Body");
        var result = body?.Descendants(Service + operation + "Result").FirstOrDefault();
        return (result, result != null ? null : body?.Element(SoapEnvelope + "Fault")?.Element("faultstring")?.Value ?? response.ReasonPhrase);
    }

    /// <summary>The server's clock, from the Date header of its health check.</summary>
    public async Task<DateTimeOffset?> ServerTime() => (await _http.GetAsync("/healthz/live")).Headers.Date;

    /// <summary>Adds an employee to the company, as the Java app does after adding one on the device.</summary>
    public async Task AddEmployee(Employee e) => (await _http.SendAsync(Request(HttpMethod.Post, V3 + "/employees", new
    {
        e.Id, EmployeeNumber = e.Number, e.FirstName, e.MiddleName, e.LastName, e.Suffix, e.LanguageId, e.Notes, e.Pin, e.IsActive,
    }))).EnsureSuccessStatusCode();
}

/// <summary>What the time clock is told: state name (ClockState), since when, where and on what; Known is false before a first punch.</summary>
public record ClockInfo(string State, DateTime Since, string LocationName, string CostCodeName, Guid? LocationId, bool Known);
