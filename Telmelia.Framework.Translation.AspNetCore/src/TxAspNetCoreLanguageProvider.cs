/*
 * Turns a culture into a translation accessor by asking the factory for that culture's name
 * together with the names of its fallback chain.
 */
using System.Globalization;
using System;
using System.Linq;
using Telmelia.Framework.Translation.Core.Interfaces;
using Telmelia.Framework.Translation.AspNetCore.CultureFallback;

namespace Telmelia.Framework.Translation.AspNetCore
{
  public class TxAspNetCoreLanguageProvider : ITxAspNetCoreLanguageProvider
  {
    private readonly ITranslationFactory _translationFactory;
    private readonly ICultureFallbackStrategy _fallbackStrategy;

    public TxAspNetCoreLanguageProvider(ITranslationFactory translationFactory, ICultureFallbackStrategy fallbackStrategy)
    {
      _translationFactory = translationFactory ?? throw new ArgumentNullException(nameof(translationFactory));
      _fallbackStrategy = fallbackStrategy ?? throw new ArgumentNullException(nameof(fallbackStrategy));
    }

    public ITranslationAccessor GetAccessor(CultureInfo cultureInfo)
    {
      // The chain is materialised into an array of names once per call. For "fr-FR" with source
      // culture "de", this passes "fr-FR" plus "fr", "en" and the invariant culture's name.
      return _translationFactory.CreateTranslationsAccessor(
          cultureInfo.Name,
          _fallbackStrategy.Get(cultureInfo)
              .Select(c => c.Name)
              .ToArray()
      );
    }
  }
}
