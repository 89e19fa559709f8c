/*
 * A start and length span, where a Start of -1 means empty. OfSubstring relies on IndexOf
 * returning -1 when the text is not found. Finding "world" in "Hello world" gives Start 6, Length
 * 5, End 11.
 */
namespace Fabric.ViewModels;

public class Range
{
    public int Start { get; set; }
    public int Length { get; set; }

    public Range(int start = -1, int length = -1)
    {
        Start = start;
        Length = length;
    }

    public int End
    {
        get
        {
            // An empty range reports End 0 rather than -1 plus its length.
            if (Start != -1)
            {
                return Start + Length;
            }

            return 0;
        }
    }    
    public bool IsEmpty => Start == -1;

    public static Range OfSubstring(string full, string partial, StringComparison comparison = StringComparison.CurrentCulture)
    {
        return new Range(full.IndexOf(partial, comparison), partial.Length);
    }
}
