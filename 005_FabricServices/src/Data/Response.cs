namespace Fabric.Services.Data
{
    /// <summary>
    /// Result of the token request: the token and how many seconds it is valid.
    /// </summary>
    internal class Response
    {
        public string token { get; set; }
        public int expiresIn { get; set; }
    }
}
