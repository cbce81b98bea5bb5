/*
 * Writes each report line to standard output, one line per call.
 */
using CrocLocalisationTool.Interfaces;

namespace CrocLocalisationTool.Services;

internal class ConsoleWriter : IWriter
{
    public void Write(string text)
    {
        Console.WriteLine(text);
    }
}
