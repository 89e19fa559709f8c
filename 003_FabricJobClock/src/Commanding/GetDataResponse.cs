/*
 * Accumulates the records of one data download in a list created by the constructor, so Records is
 * not null on a new instance.
 */
#define DEBUG
#undef DEBUG

using System;
using System.Collections.Generic;
using System.Linq;
using Fabric.Base;

namespace Fabric.JobClock.Commanding
{
    public class GetDataResponse : ICommandResponse
    {
        public GetDataResponse()
        {
            this.Records = new List<Record>();
        }

        public List<Record> Records { get; set; }

        public static GetDataResponse Default
        {
            get { return new GetDataResponse(); }
        }

        /// <summary>
        /// Default's list is empty, so this is true exactly when no records have been collected.
        /// </summary>
        public bool IsDefault
        {
            get { return this.Records.Count() == GetDataResponse.Default.Records.Count(); }
        }

        #region Override

        public override string ToString()
        {
            return $"{typeof(GetUncollectedDataRequest).Name}:{Environment.NewLine}" + $"Records : {this.Records.Count}";
        }

        #endregion
    }
}
