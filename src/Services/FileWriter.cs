/*
 * Writes report lines to test.txt in the working directory, replacing any earlier file. A lock
 * serialises Write calls from parallel threads, and Close flushes the stream.
 */
using CrocLocalisationTool.Interfaces;

namespace CrocLocalisationTool.Services;

internal class FileWriter : IWriter
{
    private readonly StreamWriter _writer;
    private readonly object _lock = new object();

    public FileWriter()
    {
        _writer = File.CreateText("test.txt");
    }

    public void Write(string text)
    {
        lock (_lock)
        {
            _writer.Write(text);
            _writer.WriteLine();
        }
    }

    public void Close()
    {
        _writer.Flush();
        _writer.Close();
    }
}
