/*
 * Holds one file's name, without its folder, and its lines in reading order.
 */
namespace CrocLocalisationTool.Models;

internal class Localisation
{
    public string FileName { get; init; }

    public List<string> Items { get; init; }
}
