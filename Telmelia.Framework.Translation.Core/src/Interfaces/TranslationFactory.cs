/*
 * Loads one JSON translation dictionary per culture from the configured directory and caches it by
 * culture name, including a null entry when the culture has no file. CreateTranslationsAccessor
 * puts the requested culture first, then its fallbacks, and drops the cultures that have no file.
 * It wraps the dictionaries that remain in a private accessor. The accessor looks up a
 * "firstId.secondId" key in each dictionary in that order.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Telmelia.Framework.Translation.Core.Interfaces
{
  /// <summary>
  /// Reads one flat JSON file per culture, "&lt;culture name&gt;.json" in the translation directory,
  /// whose keys are "firstId.secondId". Each file is read once and kept.
  /// </summary>
  public class TranslationFactory : ITranslationFactory
  {
    private readonly TranslationFactoryOptions _options;
    /// <summary>
    /// The cache stores null for a culture with no file, so that culture is not checked again and a
    /// file added later is not picked up.
    /// </summary>
    private readonly ConcurrentDictionary<string, Dictionary<string, string>> _files = new ConcurrentDictionary<string, Dictionary<string, string>>();

    public TranslationFactory(TranslationFactoryOptions options)
    {
      _options = options ?? throw new ArgumentNullException(nameof(options));
    }

    public ITranslationAccessor CreateTranslationsAccessor(string cultureName, string[] fallbackCultureNames)
    {
      _ = cultureName ?? throw new ArgumentNullException(nameof(cultureName));
      _ = fallbackCultureNames ?? throw new ArgumentNullException(nameof(fallbackCultureNames));

      // The culture first, then its fallbacks in the order given; names without a file are skipped.
      Dictionary<string, string>[] files = fallbackCultureNames.Prepend(cultureName)
          .Select(name => _files.GetOrAdd(name, ReadFile))
          .Where(file => file != null)
          .ToArray();

      // An empty list means that neither the culture nor any fallback has a file.
      return files.Length == 0 ? null : new TranslationAccessor(files);
    }

    private Dictionary<string, string> ReadFile(string cultureName)
    {
      string path = Path.Combine(_options.TranslationDirectoryPath, cultureName + ".json");
      if (!File.Exists(path))
      {
        return null;
      }

      // The file must be a flat JSON object with string values; nested objects or non-string
      // values make Deserialize throw.
      return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
    }

    private class TranslationAccessor : ITranslationAccessor
    {
      private readonly Dictionary<string, string>[] _files;

      public TranslationAccessor(Dictionary<string, string>[] files)
      {
        _files = files;
      }

      public string GetTranslationByIdentifiers(int firstId, int secondId)
      {
        // For example, firstId 1 and secondId 9 give the key "1.9".
        string key = $"{firstId}.{secondId}";
        // The first match wins, so the culture's own file overrides its fallbacks.
        foreach (Dictionary<string, string> file in _files)
        {
          if (file.TryGetValue(key, out string translation))
          {
            return translation;
          }
        }

        return null;
      }
    }
  }
}
