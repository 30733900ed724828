/*
 * Produces the chain of cultures to try after a requested culture. It walks parent cultures up to
 * the invariant culture, and inserts the fixed "en" fallback before it when neither the neutral
 * culture reached nor the source code culture is "en".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Extensions.Options;
using Telmelia.Framework.Translation.Core.Interfaces;

namespace Telmelia.Framework.Translation.AspNetCore.CultureFallback
{
  public class DefaultCultureFallbackStrategy : ICultureFallbackStrategy
  {
    private readonly TranslationFactoryOptions _options;

    private readonly CultureInfo _fallbackCulture = CultureInfo.GetCultureInfo("en");

    public DefaultCultureFallbackStrategy(IOptions<TranslationFactoryOptions> options)
    {
      _options = options.Value ?? throw new ArgumentNullException(nameof(options));
    }

    /// <summary>
    /// The requested culture itself is not yielded; the first item is its successor. With source
    /// culture "de", "fr-FR" yields "fr", then "en", then the invariant culture.
    /// </summary>
    public IEnumerable<CultureInfo> Get(CultureInfo cultureInfo)
    {
      _ = cultureInfo ?? throw new ArgumentNullException(nameof(cultureInfo));

      do
      {
        cultureInfo = MoveNext(cultureInfo);

        yield return cultureInfo;
      }
      while (cultureInfo != CultureInfo.InvariantCulture);
    }

    private CultureInfo MoveNext(CultureInfo cultureInfo)
    {
      if (
          cultureInfo.Parent.Equals(CultureInfo.InvariantCulture)
          && !cultureInfo.Equals(_options.SourceCodeCulture)
          && !cultureInfo.Equals(_fallbackCulture)
          && !_options.SourceCodeCulture.Equals(_fallbackCulture)
      )
      {
        return _fallbackCulture; // As a fallback in case the application is not within the code scope after singular culture
      }

      return cultureInfo.Parent;
    }
  }
}
