/*
 * A schedule attachment's id, blob link, file name and size in bytes.
 */
namespace Fabric.Model.DataObjects;

public class ScheduleAttachment
{
    public long Id { get; set; }
    public string BlobUrl { get; set; }
    public string FileName { get; set; }
    public long FileSizeInBytes { get; set; }
}
