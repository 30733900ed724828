using System.Globalization;
using Telmelia.Framework.Translation.Core.Interfaces;

namespace Telmelia.Framework.Translation.AspNetCore
{
  /// <summary>
  /// The abstraction for language retrieval and test functionality
  /// </summary>
  public interface ITxAspNetCoreLanguageProvider
  {
    /// <summary>
    /// Returns a translation accessor for the queried culture
    /// </summary>
    ITranslationAccessor GetAccessor(CultureInfo cultureInfo);
  }
}
