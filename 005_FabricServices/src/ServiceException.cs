namespace Fabric.Services
{
    /// <summary>
    /// A service call that failed; a remote failure keeps the original exception as the inner one.
    /// </summary>
    public class ServiceException : Exception
    {
        public ServiceException(string message) : base(message)
        {
        }

        public ServiceException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
