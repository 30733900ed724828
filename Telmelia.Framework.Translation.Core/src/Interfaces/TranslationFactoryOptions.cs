using System.Globalization;

namespace Telmelia.Framework.Translation.Core.Interfaces
{
  /// <summary>
  /// Settings of the translation factory.
  /// </summary>
  public class TranslationFactoryOptions
  {
    /// <summary>
    /// The language the source texts are written in.
    /// </summary>
    public CultureInfo SourceCodeCulture { get; set; } = CultureInfo.InvariantCulture;

    /// <summary>
    /// The folder holding one "&lt;culture name&gt;.json" file per culture.
    /// </summary>
    public string TranslationDirectoryPath { get; set; }
  }
}
