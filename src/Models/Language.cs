/*
 * Holds one language folder's path and the lines of each file in it.
 */
namespace CrocLocalisationTool.Models;

internal class Language
{
    public string Name { get; init; }

    public List<Localisation> Files { get; init; }
}
