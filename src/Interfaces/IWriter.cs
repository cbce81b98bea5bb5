/*
 * Single output sink that Program and MainService send report lines through.
 */
namespace CrocLocalisationTool.Interfaces;

internal interface IWriter
{
    void Write(string text);
}
