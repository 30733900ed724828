/*
 * Adapts the text localizer for views by turning its LocalizedString results into HTML content
 * objects.
 */
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Html;
using Microsoft.Extensions.Localization;

namespace Telmelia.Framework.Translation.AspNetCore.View
{
  public class TxViewLocalizer : ITxViewLocalizer
  {
    private readonly ITxLocalizer _txLocalizer;

    public ITxLocalizer TxLocalizer => _txLocalizer;

    public TxViewLocalizer(ITxLocalizer txLocalizer)
    {
      _txLocalizer = txLocalizer;
    }

    public TxLocalizedHtmlString Tx(string name, int firstId, int secondId)
    {
      return ToHtmlString(_txLocalizer.Tx(name, firstId, secondId));
    }

    public TxLocalizedHtmlString Tx(string name, int firstId, int secondId, params object[] arguments)
    {
      // The lookup is made without arguments, so the raw translation reaches
      // TxLocalizedHtmlString, which formats and HTML-encodes the arguments when written. Name and
      // the not-found flag are carried over unchanged.
      return ToHtmlString(_txLocalizer.Tx(name, firstId, secondId), arguments);
    }

    private TxLocalizedHtmlString ToHtmlString(LocalizedString result)
    {
      return new TxLocalizedHtmlString(result.Name, result.Value, result.ResourceNotFound);
    }

    private TxLocalizedHtmlString ToHtmlString(LocalizedString result, object[] arguments)
    {
      return new TxLocalizedHtmlString(result.Name, result.Value, result.ResourceNotFound, arguments);
    }
  }
}
