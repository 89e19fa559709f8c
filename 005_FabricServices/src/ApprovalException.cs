/*
 * An exception that keeps a caller-supplied error string in Error, separate from Message and any
 * inner exception.
 */
using System;

namespace Fabric.Services
{
    public class ApprovalException : Exception
    {
		/// <summary>
		/// The base is built without a message, so Message holds the default text and only Error
		/// carries err.
		/// </summary>
		public ApprovalException(string err)
		{
			Error = err;
		}

		public ApprovalException(string err, string s)
			: base(s)
		{
			Error = err;
		}

		public ApprovalException(string err, string s, Exception inner)
			: base(s, inner)
		{
			Error = err;
		}

		public string Error { get; set; }
	}
}
