/*
 * Returns the source lines that have no equal line in target, in source order with repeats kept.
 */
namespace CrocLocalisationTool.Services;

internal class DiffService
{
    public List<string> GetDiff(List<string> source, List<string> target)
    {
        List<string> diff = new List<string>();

        foreach (string item in source)
        {
            if (target.Contains(item) == false)
            {
                diff.Add(item);
            }
        }

        return diff;
    }
}
