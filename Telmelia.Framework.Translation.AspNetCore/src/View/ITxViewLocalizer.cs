/*
 * View-facing localizer returning HTML content, plus access to the underlying text localizer.
 */
namespace Telmelia.Framework.Translation.AspNetCore.View
{
  public interface ITxViewLocalizer
  {
    ITxLocalizer TxLocalizer { get; }
    TxLocalizedHtmlString Tx(string name, int firstId, int secondId);
    TxLocalizedHtmlString Tx(string name, int firstId, int secondId, params object[] arguments);
  }
}
