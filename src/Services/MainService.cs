/*
 * Checks localisation text files laid out as one subfolder per language. ProcessFiles and
 * ProcessAsSingle load every language folder into Language and Localisation objects, then write
 * each line they cannot match between an "Errors in" header and a "finished" footer.
 * DetectDuplicates groups lines from every file under a folder by the text before the first '='.
 * DetectUnused collects one language's keys and scans a source tree in parallel, using
 * Processor.GetLocKey to mark keys that occur in localizer calls.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using CrocLocalisationTool.Interfaces;
using CrocLocalisationTool.Models;

namespace CrocLocalisationTool.Services
{
    internal class MainService
    {
        /// <summary>
        /// Compares each file of a language with every other file of that language, so a line
        /// missing from two other files is written twice. Folders whose path ends in "de-DE" get
        /// only their header and footer, because every line in them is skipped.
        /// </summary>
        public void ProcessFiles(string path, IWriter writer)
        {
            string[] languages = Directory.GetDirectories(path);

            List<Language> languageCollection = new List<Language>();

            foreach (string language in languages)
            {
                List<Localisation> entries = new List<Localisation>();
                string[] localisationFiles = Directory.GetFiles(language);

                foreach (string locFile in localisationFiles)
                {
                    List<string> lines = File.ReadAllLines(locFile).ToList();
                    entries.Add(new Localisation { FileName = Path.GetFileName(locFile), Items = lines });
                }

                Language lang = new Language { Name = language, Files = entries };
                languageCollection.Add(lang);
            }

            foreach (Language language in languageCollection)
            {
                writer.Write($"Errors in {language.Name}:");
                foreach (Localisation file in language.Files)
                {
                    foreach (string fileInner in language.Files.Select(x=> x.FileName))
                    {
                        if (fileInner == file.FileName)
                        {
                            continue;
                        }

                        foreach (string itemOriginal in file.Items)
                        {
                            if (string.IsNullOrWhiteSpace(itemOriginal))
                            {
                                continue;
                            }

                            if (language.Name.EndsWith("de-DE") == true)
                            {
                                continue;
                            }

                            // Find returns null when no line equals itemOriginal, so a non-null
                            // result means the other file holds the exact same line.
                            if (language.Files.First(x => x.FileName == fileInner).Items.Find(x => x == itemOriginal) !=
                                null)
                            {
                                continue;
                            }

                            if (itemOriginal.StartsWith("#"))
                            {
                                continue;
                            }

                            // Last takes the text after the final '='. The line also passes when
                            // that trimmed value is a whole line of the other file: "Title = Save"
                            // passes when the other file has the line "Save".
                            string[] splits = itemOriginal.Split("=");

                            if (language.Files.First(x => x.FileName == fileInner).Items.Contains(splits.Last().Trim()))
                            {
                                continue;
                            }

                            // The output names the file being checked, not the file the line is
                            // missing from.
                            writer.Write($"{file.FileName} - {itemOriginal}");
                        }
                    }
                }
                writer.Write($"{language.Name}: finished \r\n");
            }
        }

        /// <summary>
        /// Pools the lines of all files of a language and checks each line against the pool, so the
        /// output does not name source files. For "de-DE" folders both match checks are skipped,
        /// which means every non-blank line not starting with '#' is written.
        /// </summary>
        public void ProcessAsSingle(string path, IWriter writer)
        {
            string[] languages = Directory.GetDirectories(path);

            List<Language> languageCollection = new List<Language>();

            foreach (string language in languages)
            {
                List<Localisation> entries = new List<Localisation>();
                string[] localisationFiles = Directory.GetFiles(language);

                foreach (string locFile in localisationFiles)
                {
                    List<string> lines = File.ReadAllLines(locFile).ToList();
                    entries.Add(new Localisation { FileName = Path.GetFileName(locFile), Items = lines });
                }

                Language lang = new Language { Name = language, Files = entries };
                languageCollection.Add(lang);
            }

            foreach (Language language in languageCollection)
            {
                var collection = new List<string>();

                foreach (Localisation file in language.Files)
                {
                    collection.AddRange(file.Items);
                }

                writer.Write($"Errors in {language.Name}:");
                
                foreach (var itemOriginal in collection)
                {
                    if (string.IsNullOrWhiteSpace(itemOriginal))
                    {
                        continue;
                    }

                    if (language.Name.EndsWith("de-DE") == false)
                    {
                        // The line counts as found only if it stands in the collection more than
                        // once, so its own entry is not a match.
                        if (collection.Count(x => x == itemOriginal) > 1)
                        {
                            continue;
                        }
                    }

                    if (itemOriginal.StartsWith("#"))
                    {
                        continue;
                    }

                    // With the pool ["Title = Start", "Start"], "Title = Start" is skipped because
                    // another line equals its value "Start". The line "Start" is written, because
                    // after it is excluded no line equals "Start".
                    string[] splits = itemOriginal.Split("=");

                    if (language.Name.EndsWith("de-DE") == false)
                    {
                        if (collection.Where(x => x != itemOriginal).Contains(splits.Last().Trim()))
                        {
                            continue;
                        }
                    }

                    writer.Write(itemOriginal);
                }

                writer.Write($"{language.Name}: finished \r\n");
            }
        }

        #region helper

        /// <summary>
        /// Reads every file under path, subfolders included. It writes each group of two or more
        /// lines that share the text before the first '='.
        /// </summary>
        public void DetectDuplicates(string path, IWriter writer)
        {
            List<string> allFiles = Directory.GetFiles(path, "*", SearchOption.AllDirectories).ToList();
            var collection = new List<KeyValuePair<string, string>>();

            foreach (var file in allFiles)
            {
                foreach (var item in File.ReadAllLines(file))
                {
                    if (item.StartsWith("#"))
                    {
                        continue;
                    }

                    // splits[0] is not trimmed, so "a=1" and "a = 1" fall into different groups. A
                    // line without '=' is grouped by its whole text.
                    string[] splits = item.Split("=");

                    collection.Add(new KeyValuePair<string, string>(splits[0], item));
                }
            }

            writer.Write("Duplicate detection");

            foreach (IGrouping<string, KeyValuePair<string, string>> group in collection.GroupBy(x => x.Key))
            {
                if (group.Count() < 2)
                {
                    continue;
                }

                writer.Write("Duplicate");

                foreach (KeyValuePair<string, string> item in group)
                {
                    writer.Write(item.Value);
                }
            }
        }

        /// <summary>
        /// Keys come from the direct files of locPath joined with langName by '/'. path is the
        /// source tree that is searched recursively.
        /// </summary>
        public void DetectUnused(string locPath, string path, string langName, IWriter writer)
        {
            writer.Write("Start scanning. This may take a while!");

            List<string> locFileCollection = new List<string>();

            foreach (var file in Directory.GetFiles(locPath + "/" + langName))
            {
                foreach (var fileItem in File.ReadAllLines(file))
                {
                    if (fileItem.StartsWith("#"))
                    {
                        continue;
                    }

                    string[] splits = fileItem.Split("=");
                    // Keys are trimmed here, unlike the untrimmed keys in DetectDuplicates.
                    string key = splits[0].Trim();

                    locFileCollection.Add(key);
                }
            }

            List<string> files = Directory.GetFiles(path, "*", SearchOption.AllDirectories).ToList();

            ConcurrentDictionary<string, bool> keyCollection = new ConcurrentDictionary<string, bool>();

            foreach (var locKey in locFileCollection)
            {
                // TryAdd drops keys repeated across files, so each key is reported at most once. A
                // value of false means the key has not been seen yet.
                keyCollection.TryAdd(locKey, false);
            }

            // Up to 10 files are read at once, so writer.Write can run on several threads at the
            // same time.
            ParallelOptions parallelOptions = new ParallelOptions { MaxDegreeOfParallelism = 10 };

            Stopwatch watch = Stopwatch.StartNew();
            
            Parallel.ForEach(files, parallelOptions, file =>
            {
                if (File.GetAttributes(file).HasFlag(FileAttributes.Directory))
                {
                    writer.Write($"{file} ist doch ein Ordner");
                    return;
                }

                if (file.EndsWith(".exe"))
                {
                    writer.Write("Datei ist keine Text-Datei");
                    return;
                }

                // GetLocKey returns only the first localizer call in a line, so each line is handed
                // to it, once per file.
                List<string> locKeys = File.ReadAllLines(file).Select(line => new Processor().GetLocKey(line)).ToList();

                foreach (var keyValuePair in keyCollection)
                {
                    // The check is a substring Contains on those results.
                    if (locKeys.Any(locKey => locKey.Contains(keyValuePair.Key)))
                    {
                        // TryUpdate only switches false to true, so threads marking the same key
                        // do not conflict and a marked key stays marked. A key "Save" is also
                        // marked by an extracted call holding "SaveAll". Lines without a call
                        // yield an empty string and mark nothing.
                        keyCollection.TryUpdate(keyValuePair.Key, true, false);
                    }
                }
            });

            watch.Stop();
            writer.Write($"Time elapsed: {watch.Elapsed.TotalSeconds} seconds");
            writer.Write("Not used keys:");

            // Unmarked keys come out in dictionary enumeration order, which need not match the
            // order of the key files.
            foreach (var keyValuePair in keyCollection)
            {
                if (keyValuePair.Value == false)
                {
                    writer.Write($"{keyValuePair.Key} not found");
                }
            }
        }

        #endregion
    }
}
