/*
 * Active or inactive status; Inactive is zero and so the default.
 */
namespace Fabric.Model.DataObjects;

public enum StatusTypes
{
    Inactive = 0,
    Active = 1
}
