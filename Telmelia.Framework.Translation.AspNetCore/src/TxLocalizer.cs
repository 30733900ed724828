/*
 * Looks up translations by a pair of numeric identifiers for the current UI culture and wraps the
 * result in a LocalizedString, falling back to the given source text when nothing is found. Both
 * Tx overloads build a "first.second" location string and fetch the text through the language
 * provider's accessor. They log why a lookup failed, at debug level for the source code culture
 * and at warning level for others. The log methods are source-generated from the attributes on
 * TxLocalizerLogs.
 */
using System;
using System.Globalization;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Telmelia.Framework.Translation.Core;
using Telmelia.Framework.Translation.Core.Interfaces;

namespace Telmelia.Framework.Translation.AspNetCore
{
  /// <summary>
  /// Registered as a singleton; it reads CurrentUICulture on every call rather than storing it, so
  /// one instance serves requests with different cultures.
  /// </summary>
  public class TxLocalizer : ITxLocalizer
  {
    private readonly TranslationFactoryOptions _translationFactoryOptions;
    private readonly ITxAspNetCoreLanguageProvider _languageProvider;
    private readonly ILogger<TxLocalizer> _logger;

    public TxLocalizer(IOptions<TranslationFactoryOptions> translationFactoryOptions,
                      ITxAspNetCoreLanguageProvider languageProvider, ILogger<TxLocalizer> logger)
    {
      if (translationFactoryOptions?.Value is null)
      {
        throw new ArgumentNullException(nameof(translationFactoryOptions));
      }

      _translationFactoryOptions = translationFactoryOptions.Value;
      _languageProvider = languageProvider ?? throw new ArgumentNullException(nameof(languageProvider));
      _logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    /// <summary>
    /// Name holds the source text. Value is the translation or, when none was found, the source
    /// text itself with ResourceNotFound set.
    /// </summary>
    public LocalizedString Tx(string inputText, int firstId, int secondId)
    {
      if (string.IsNullOrEmpty(inputText))
        throw new ArgumentException("'inputText' cannot be null or empty.", nameof(inputText));

      string searchLocation = GetSearchLocation(firstId, secondId);
      string translationText = GetTranslationText(inputText, firstId, secondId, searchLocation);

      return new LocalizedString(
          inputText,
          translationText ?? inputText,
          resourceNotFound: translationText is null,
          searchLocation);
    }

    public LocalizedString Tx(string inputText, int firstId, int secondId, params object[] arguments)
    {
      if (string.IsNullOrEmpty(inputText))
        throw new ArgumentException("'inputText' cannot be null or empty.", nameof(inputText));
      if (arguments == null)
        throw new ArgumentNullException(nameof(arguments));

      string searchLocation = GetSearchLocation(firstId, secondId);
      string translationText = GetTranslationText(inputText, firstId, secondId, searchLocation);

      // Lookup uses the UI culture, but formatting of the arguments uses CurrentCulture. The
      // source text is formatted too when no translation exists.
      string value = TxFormatter.Format(translationText ?? inputText, CultureInfo.CurrentCulture, arguments);

      return new LocalizedString(
          inputText,
          value,
          resourceNotFound: translationText is null,
          searchLocation);
    }

    /// <summary>
    /// Returns null both when no accessor exists for the culture and when the accessor has no entry
    /// for the identifier pair; callers treat either as not found.
    /// </summary>
    private string GetTranslationText(string inputText, int firstId, int secondId, string searchLocation)
    {
      CultureInfo culture = CultureInfo.CurrentUICulture;
      ITranslationAccessor accessor = _languageProvider.GetAccessor(culture);
      // A null accessor means no resource file resolved for the culture. For the source code
      // culture the source text serves directly, so only a debug message is written.
      if (accessor is null)
      {
        if (culture.Equals(_translationFactoryOptions.SourceCodeCulture))
        {
          _logger.LogSourceCodeOverrideResourceFileMissing(inputText, searchLocation, culture);
        }
        else
        {
          _logger.LogResourceFileMissing(culture, inputText, searchLocation);
        }

        return null;
      }

      string translation = accessor.GetTranslationByIdentifiers(firstId, secondId);

      if (translation is null)
      {
        // Same split as above: a missing entry for the source code culture only means no override
        // exists, so the source text is used.
        if (culture.Equals(_translationFactoryOptions.SourceCodeCulture))
        {
          _logger.LogSourceCodeOverrideTranslationMissing(inputText, searchLocation, culture);
          return translation;
        }

        _logger.LogTranslationMissing(inputText, searchLocation, culture);
      }

      return translation;
    }

    private string GetSearchLocation(int firstId, int secondId)
    {
      // E.g. identifiers 12 and 345 give "12.345", used as SearchedLocation and in log messages.
      return $"{firstId}.{secondId}";
    }
  }

  internal static partial class TxLocalizerLogs
  {
    /// <summary>
    /// Event ids 1 and 2 are warnings for non source code cultures; 3 and 4 are their debug
    /// counterparts for the source code culture.
    /// </summary>
    [LoggerMessage(EventId = 1, EventName = "TranslationMissing", Level = LogLevel.Warning, Message = "Missing translation for '{TranslationText}' at location {TxLocation} for non source code culture '{UICulture}'.")]
    internal static partial void LogTranslationMissing(
        this ILogger<TxLocalizer> logger,
        string translationText,
        string txLocation,
        CultureInfo uiCulture);

    [LoggerMessage(EventId = 2, EventName = "ResourceFileMissing", Level = LogLevel.Warning, Message = "Missing resource file for non source code culture '{UICulture}'. Therefore can't translate '{TranslationText}' at location {TxLocation}.")]
    internal static partial void LogResourceFileMissing(
        this ILogger<TxLocalizer> logger,
        CultureInfo uiCulture,
        string translationText,
        string txLocation);

    [LoggerMessage(EventId = 3, EventName = "SourceCodeOverrideTranslationMissing", Level = LogLevel.Debug, Message = "No override translation available for '{TranslationText}' at location {TxLocation} for source code culture '{UICulture}', because the individual translation is missing. Using source code version.")]
    internal static partial void LogSourceCodeOverrideTranslationMissing(
        this ILogger<TxLocalizer> logger,
        string translationText,
        string txLocation,
        CultureInfo uiCulture);

    [LoggerMessage(EventId = 4, EventName = "SourceCodeOverrideResourceFileMissing", Level = LogLevel.Debug, Message = "No override translation available for '{TranslationText}' at location {TxLocation} for source code culture '{UICulture}', because a resource file is missing. Using source code version.")]
    internal static partial void LogSourceCodeOverrideResourceFileMissing(
        this ILogger<TxLocalizer> logger,
        string translationText,
        string txLocation,
        CultureInfo uiCulture);
  }
}
