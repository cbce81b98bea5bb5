using CrocLocalisationTool.Services;

namespace CrocLocalisationTool;

public class Program
{
    public static void Main()
    {
        MainService service = new MainService();
        FileWriter writer = new FileWriter();
        // The report goes to test.txt in the working directory. Both passes share one writer, so
        // it is closed only after the last pass.
        service.ProcessAsSingle("C:\\GitHub\\sample-web-client\\Assets\\_Content\\sample-web-client.Web\\Resources\\digital", writer);
        service.DetectUnused("C:\\GitHub\\sample-web-client\\Assets\\_Content\\sample-web-client.Web\\Resources\\digital", "C:\\GitHub\\sample-web-client\\Assets\\_Content\\sample-web-client.Web", "de-DE", writer);
        writer.Close();
    }
}
