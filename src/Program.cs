/*
 * Reads the command-line arguments, picks an IWriter and runs one MainService or DiffService
 * operation. The first remaining argument names the operation and the ones after it give its
 * paths. Output goes to the console with "--console", otherwise to a file that is closed at the
 * end.
 */
using CrocLocalisationTool.Interfaces;
using CrocLocalisationTool.Services;

namespace CrocLocalisationTool;

public class Program
{
    public static void Main(string[] args)
    {
        MainService service = new MainService();
        bool console = args.Contains("--console");
        FileWriter fileWriter = console ? null : new FileWriter();
        IWriter writer = console ? new ConsoleWriter() : fileWriter;
        // "--console" is removed wherever it stands, so "--console single dir" and "single dir
        // --console" both run single.
        List<string> arguments = args.Where(x => x != "--console").ToList();

        // With no arguments or an unknown command, the default branch runs the single check and
        // the "de-DE" unused-key scan on fixed folders.
        switch (arguments.FirstOrDefault())
        {
            case "single":
                service.ProcessAsSingle(arguments[1], writer);
                break;
            case "files":
                service.ProcessFiles(arguments[1], writer);
                break;
            case "duplicates":
                service.DetectDuplicates(arguments[1], writer);
                break;
            case "unused":
                service.DetectUnused(arguments[1], arguments[2], arguments[3], writer);
                break;
            case "diff":
                foreach (string item in new DiffService().GetDiff(File.ReadAllLines(arguments[1]).ToList(), File.ReadAllLines(arguments[2]).ToList()))
                {
                    writer.Write(item);
                }
                break;
            default:
                service.ProcessAsSingle("C:\\GitHub\\sample-web-client\\Assets\\_Content\\sample-web-client.Web\\Resources\\digital", writer);
                service.DetectUnused("C:\\GitHub\\sample-web-client\\Assets\\_Content\\sample-web-client.Web\\Resources\\digital", "C:\\GitHub\\sample-web-client\\Assets\\_Content\\sample-web-client.Web", "de-DE", writer);
                break;
        }

        fileWriter?.Close();
    }
}
