namespace Fabric.Services.Data
{
    /// <summary>
    /// Body of the token request: who is asking, from which installation.
    /// </summary>
    internal class Request
    {
        public Guid companyId { get; set; }
        public Guid employeeId { get; set; }
        public string installId { get; set; }
    }
}
