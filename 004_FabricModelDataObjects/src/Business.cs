/*
 * Plain data holder for a business's name, link, rating and review count.
 */
namespace Fabric.Model.DataObjects;

public class Business
{
    public string Name { get; set; }

    public string Url { get; set; }

    public decimal Rating { get; set; }

    public int ReviewCount { get; set; }
}
