using System;
using System.Collections.Generic;

namespace Fabric.Model.DataObjects;

/// <summary>
/// A note on an employee, location, cost code or equipment, with its photos and recordings: as
/// file paths when it is made, as base64 when it is read back.
/// </summary>
[Serializable]
public class FieldNote
{
    public Guid Id { get; set; }

    public string Note { get; set; }

    public int NoteKind { get; set; }

    public Guid EntityId { get; set; }

    public string EntityName { get; set; }

    public DateTime CreatedDateTime { get; set; }

    public List<string> PhotoPaths { get; set; }

    public List<string> RecordingPaths { get; set; }

    public List<string> PhotosBase64 { get; set; }

    public List<string> RecordingsBase64 { get; set; }

    public bool Unsent { get; set; }
}
