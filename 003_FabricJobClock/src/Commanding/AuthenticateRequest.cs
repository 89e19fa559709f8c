using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    /// <summary>
    /// Summary description for AuthenticateRequest
    /// </summary>
    public class AuthenticateRequest : ICommandRequest
    {
        /// <summary>
        /// Nine zero bytes, matching the comment about the key below.
        /// </summary>
        public byte[] ToBytes()
        {
            // Return a zero-ed out value since no device signed with a public key *should* receive that key
            return new byte[9];
        }

        /// <summary>
        /// A new instance on each access.
        /// </summary>
        public static AuthenticateRequest Default => new AuthenticateRequest();

        public override string ToString()
        {
            return this.ReportAllProperties();
        }
    }
}
