/*
 * Carries no data: FromBytes never reads its input and returns an empty instance. That is why the
 * empty packet from FactoryDefaultsCommand still decodes. Default is likewise empty.
 */
using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    /// <summary>
    /// Summary description for FactoryDefaultsResponse.
    /// </summary>
    public class FactoryDefaultsResponse : ICommandResponse
    {
        public static ICommandResponse FromBytes(byte[] bytes)
        {
            var response = new FactoryDefaultsResponse
            {
            };

            return response;
        }

        public static FactoryDefaultsResponse Default => new FactoryDefaultsResponse
        {
        };

        public override string ToString()
        {
            return this.ReportAllProperties();
        }
    }
}
