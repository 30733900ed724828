namespace Telmelia.Framework.Translation.Core.Interfaces
{
  /// <summary>
  /// Reads the translations of one culture and its fallbacks.
  /// </summary>
  public interface ITranslationAccessor
  {
    /// <summary>
    /// Returns the translation stored under "firstId.secondId", or null when there is none.
    /// </summary>
    string GetTranslationByIdentifiers(int firstId, int secondId);
  }
}
