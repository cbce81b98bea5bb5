namespace CrocLocalisationTool.Services;

internal class Processor
{
    public string GetLocKey(string content)
    {
        // Null input comes back as null. "Not found" cases return an empty string instead.
        if (content == null)
        {
            return content;
        }

        var start = content.IndexOf(@"@Localizer.Localize(""", StringComparison.Ordinal);
        if (start == -1)
        {
            return string.Empty; // nichts gefunden
        }

        // "(" finden
        var klammer = content[..(start + 20)].LastIndexOf("(", StringComparison.Ordinal);
        if (klammer == -1)
        {
            return string.Empty; // nach vorne hin kein "(" gefunden
        }

        // Moves start past the 21 characters of the match, onto the first character of the key.
        start += 21;

        // das nächst kommende " steht auf das Ende des Strings
        var end = content[start..].IndexOf(@"""", StringComparison.Ordinal);
        if (end == -1)
        {
            return string.Empty; // Ende des Strings nicht gefunden
        }

        // zugehöriges Ende der runden Klammer finden
        var restKlammer = content[start..].IndexOf(")", StringComparison.Ordinal);
        if (restKlammer == -1)
        {
            return string.Empty; // nach vorne hin kein ")" gefunden (als Abschluss von >>@Localizer.Localize(...)<<)
        }

        if (content[start..(start + restKlammer)].LastIndexOf("(", StringComparison.Ordinal) != -1)
        {
            return string.Empty; // wenn innen Klammern stehen, wird die Zeile verworfen
        }

        // Länge ermitteln
        var laenge = start - klammer + end + 2;

        // wenn es mit "@(Localizer.Localize(" anfängt wird eine Stelle verschoben
        var realStart = klammer - 1;
        if (klammer == start - 15)
        {
            realStart += 1;
        }

        // der LocString
        return content.Substring(realStart, laenge);
    }
}
