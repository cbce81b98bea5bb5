/*
 * Runs Program.Main end to end on small text trees written under a fresh temporary folder,
 * covering the single, files, duplicates, unused and diff commands. Write builds the input files,
 * and Run captures what Main prints to the console. The duplicates command writes test.txt rather
 * than printing, so its test points the working directory at that root and reads the report from
 * there.
 */
using Xunit;

namespace CrocLocalisationTool.Tests;

/// <summary>
/// Every pass through Program.Main. These tests swap the console or the working directory, so
/// they all sit in this one class and never run at once.
/// </summary>
public class ProgramTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test starts from its own empty root.
    /// </summary>
    private readonly string _root = Directory.CreateTempSubdirectory().FullName;

    /// <summary>
    /// Creates missing parent folders first, so callers can pass nested paths such as
    /// "res/de-DE/a.txt". Returns the full path for commands that take file arguments.
    /// </summary>
    private string Write(string relativePath, params string[] lines)
    {
        string path = Path.Combine(_root, relativePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllLines(path, lines);
        return path;
    }

    /// <summary>
    /// The finally block restores Console.Out even if Main throws, so later tests do not print into
    /// a discarded writer. The Replace lets expectations use "\n" on every platform.
    /// </summary>
    private static string Run(params string[] args)
    {
        TextWriter original = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Program.Main(args);
        }
        finally
        {
            Console.SetOut(original);
        }

        return output.ToString().Replace(Environment.NewLine, "\n");
    }

    [Fact]
    public void Single_ListsEveryEntryOfDeDeAndElsewhereTheLinesThatNoOtherLineMatches()
    {
        Write("res/de-DE/a.txt", "# Kommentar", "", "Home.Title=Startseite", "Button.Save=Speichern");
        Write("res/en-US/a.txt", "Home.Title=Home", "Button.Save=Save", "Only.A=A");
        Write("res/en-US/b.txt", "Home.Title=Home", "Save", "Back");
        string de = Path.Combine(_root, "res", "de-DE");
        string en = Path.Combine(_root, "res", "en-US");

        string report = Run("single", Path.Combine(_root, "res"), "--console");

        // The de-DE section lists every key line in file order, without the comment or blank line,
        // even though en-US holds the same keys.
        Assert.Contains($"Errors in {de}:\nHome.Title=Startseite\nButton.Save=Speichern\n{de}: finished", report);
        // The order of the files is up to the file system.
        string enSection = report.Split($"Errors in {en}:\n")[1].Split($"{en}: finished")[0];
        // Home.Title=Home repeats across the two en-US files and Button.Save=Save finds a match,
        // while Back, Save and Only.A=A do not. Sorting keeps the check independent of file order.
        Assert.Equal(new List<string> { "Back", "Only.A=A", "Save" }, enSection.Split('\n', StringSplitOptions.RemoveEmptyEntries).Order());
    }

    [Fact]
    public void Files_ReportsLinesThatTheOtherFileLacks()
    {
        Write("res/en-US/a.txt", "# Kommentar", "", "Home.Title=Home", "Button.Save=Save", "Only.A=A");
        Write("res/en-US/b.txt", "Home.Title=Home", "Save");

        string report = Run("files", Path.Combine(_root, "res"), "--console");

        // The surrounding "\n" characters make each match a whole report line.
        Assert.Contains("\na.txt - Only.A=A\n", report);
        Assert.Contains("\nb.txt - Save\n", report);
        // Blank and '#' lines are skipped; "Button.Save=Save" matches the whole line "Save" by the
        // text after its last '='.
        Assert.Equal(2, report.Split(" - ").Length - 1);
    }

    [Fact]
    public void Files_SkipsDeDeFoldersAndNeverComparesAFileWithItself()
    {
        Write("res/de-DE/a.txt", "Only.A=A");
        Write("res/de-DE/b.txt", "Only.B=B");
        Write("res/fr-FR/a.txt", "Only.A=A");
        string de = Path.Combine(_root, "res", "de-DE");
        string fr = Path.Combine(_root, "res", "fr-FR");

        string report = Run("files", Path.Combine(_root, "res"), "--console");

        // Both sections come out empty: de-DE is skipped, and fr-FR's only file has nothing else
        // to be compared with.
        Assert.Contains($"Errors in {de}:\n{de}: finished", report);
        Assert.Contains($"Errors in {fr}:\n{fr}: finished", report);
    }

    [Fact]
    public void Duplicates_GroupsUntrimmedKeysAcrossFilesIntoTestTxt()
    {
        Write("res/de-DE/a.txt", "# Kommentar", "Home.Title=Startseite", "Key=1");
        Write("res/en-US/a.txt", "# Kommentar", "Home.Title=Home", "Key =2");
        // The working directory is process-wide state, so it is restored in finally.
        string directory = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(_root);
        try
        {
            Run("duplicates", Path.Combine(_root, "res"));
        }
        finally
        {
            Directory.SetCurrentDirectory(directory);
        }

        List<string> report = File.ReadAllLines(Path.Combine(_root, "test.txt")).ToList();

        Assert.Equal(new List<string> { "Duplicate detection", "Duplicate" }, report.Take(2));
        // "Key=1" and "Key =2" stay apart because keys are not trimmed. The two Home.Title lines
        // are grouped across culture folders.
        Assert.Equal(new List<string> { "Home.Title=Home", "Home.Title=Startseite" }, report.Skip(2).Order());
    }

    [Fact]
    public void Unused_ReportsOnlyTheKeysThatNoSourceLineCalls()
    {
        Write("res/de-DE/common.txt", "# Kommentar", "Home.Title=Startseite", "Button.Save=Speichern", "Nav.Home=Start", "Home.Unused=Nie benutzt");
        Write("web/Pages/Index.razor", "<h1>@Localizer.Localize(\"Home.Title\")</h1>", "<button>@Localizer.Localize(\"Button.Save\")</button>");
        Write("web/Shared/Nav.razor", "<a>@Localizer.Localize(\"Nav.Home\")</a>");
        // This file calls Home.Unused, but it is not read as text, so its call does not count as a
        // use.
        Write("web/bin/tool.exe", "@Localizer.Localize(\"Home.Unused\")");

        string report = Run("unused", Path.Combine(_root, "res"), Path.Combine(_root, "web"), "de-DE", "--console");

        Assert.Contains("Datei ist keine Text-Datei", report);
        // The three used keys are called from razor files in different subfolders, so only
        // Home.Unused remains.
        Assert.EndsWith("Not used keys:\nHome.Unused not found\n", report);
    }

    [Fact]
    public void Diff_WritesEntriesThatTheOtherFileLacksWithRepeats()
    {
        string source = Write("source.txt", "a", "b", "a", "c");
        string target = Write("target.txt", "b");

        // Both "a" lines are kept in source order, and "b" is dropped because the target has it.
        Assert.Equal("a\na\nc\n", Run("diff", source, target, "--console"));
    }
}
