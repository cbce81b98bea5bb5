/*
 * Checks that Processor.GetLocKey returns null for null input, an empty string for lines without a
 * well-formed Localize call, and otherwise a key free of markup.
 */
using CrocLocalisationTool.Services;
using Xunit;

namespace CrocLocalisationTool.Tests;

public class ProcessorTests
{
    [Fact]
    public void GetLocKey_ReturnsTheFirstCallsTextWithItsKey()
    {
        Processor processor = new Processor();

        Assert.Null(processor.GetLocKey(null));
        Assert.Equal(string.Empty, processor.GetLocKey("<h1>Startseite</h1>"));
        Assert.Equal(string.Empty, processor.GetLocKey("<h1>@Localizer.Localize(\"Home(Title\")</h1>"));
        // The second line puts a quoted attribute before the call, so the key must still come from
        // the Localize call.
        foreach (string line in new List<string> { "<h1>@Localizer.Localize(\"Home.Title\")</h1>", "<h1 title=\"@(x)\">@Localizer.Localize(\"Home.Title\")</h1>" })
        {
            string key = processor.GetLocKey(line);
            Assert.Contains("Home.Title", key);
            Assert.DoesNotContain("<", key);
        }
    }
}
