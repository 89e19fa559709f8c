/*
 * Carries a time record's timestamp and the exception bit mask that FromBits decodes.
 */
namespace Fabric.Services.Data.Shared.Dto
{
	using System;

	public class TimeRecordExceptionDto
	{
		public DateTime timeRecordTime { get; set; }
		public int exceptionType { get; set; }
	}
}
