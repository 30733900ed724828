namespace Telmelia.Framework.Translation.Core.Interfaces
{
  /// <summary>
  /// Creates translation accessors for cultures.
  /// </summary>
  public interface ITranslationFactory
  {
    /// <summary>
    /// Returns null when neither the culture nor any fallback culture has a resource file.
    /// </summary>
    ITranslationAccessor CreateTranslationsAccessor(string cultureName, string[] fallbackCultureNames);
  }
}
