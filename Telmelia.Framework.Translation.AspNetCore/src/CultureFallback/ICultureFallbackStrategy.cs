/*
 * Contract for listing, in order, the cultures to try after a requested one.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Telmelia.Framework.Translation.AspNetCore.CultureFallback
{
  public interface ICultureFallbackStrategy
  {
    IEnumerable<CultureInfo> Get(CultureInfo cultureInfo);
  }
}
