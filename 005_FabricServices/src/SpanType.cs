/*
 * Kinds of time span; None comes first, so it is the default value 0.
 */
namespace Fabric.Services
{
  public enum SpanType
  {
    None,
    NotWorking,
    Working,
    MealBreak
  }
}
