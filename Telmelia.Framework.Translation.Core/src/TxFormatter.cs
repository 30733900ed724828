using System.Globalization;

namespace Telmelia.Framework.Translation.Core
{
  /// <summary>
  /// Fills the placeholders of a text with composite formatting in the given culture.
  /// </summary>
  public static class TxFormatter
  {
    public static string Format(string format, CultureInfo culture, object[] arguments)
    {
      return string.Format(culture, format, arguments);
    }
  }
}
