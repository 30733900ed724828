/*
 * Holds a translated format string and its arguments and renders them as HTML, encoding each
 * argument at write time unless it is already HTML content. ToUnescapedString and the debugger
 * display format the same values without encoding.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Html;
using Telmelia.Framework.Translation.Core;

namespace Telmelia.Framework.Translation.AspNetCore.View
{
  [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
  public class TxLocalizedHtmlString : IHtmlContent
  {
    /// <summary>
    /// Kept unformatted so that encoding can happen per argument when WriteTo runs.
    /// </summary>
    private readonly object[] _arguments;

    public string Name { get; }

    public string Value { get; }

    public bool IsResourceNotFound { get; }

    private string DebuggerDisplay => TxFormatter.Format(Value, CultureInfo.InvariantCulture, _arguments);

    public TxLocalizedHtmlString(string name, string value) : this(name, value, false, Array.Empty<object>())
    {
    }

    public TxLocalizedHtmlString(string name, string value, bool isResourceNotFound) : this(name, value, isResourceNotFound, Array.Empty<object>())
    {
    }

    /// <summary>
    /// Rejects a null name, value or argument array; the shorter constructors pass an empty array.
    /// </summary>
    public TxLocalizedHtmlString(string name, string value, bool isResourceNotFound, params object[] arguments)
    {
      if (name == null)
      {
        throw new ArgumentNullException(nameof(name));
      }

      if (value == null)
      {
        throw new ArgumentNullException(nameof(value));
      }

      if (arguments == null)
      {
        throw new ArgumentNullException(nameof(arguments));
      }

      Name = name;
      Value = value;
      IsResourceNotFound = isResourceNotFound;
      this._arguments = arguments;
    }

    public void WriteTo(TextWriter writer, HtmlEncoder encoder)
    {
      if (writer == null)
      {
        throw new ArgumentNullException(nameof(writer));
      }
      if (encoder == null)
      {
        throw new ArgumentNullException(nameof(encoder));
      }

      writer.Write(ParseArguments(encoder, Value, _arguments));
    }

    /// <summary>
    /// Formats with the current culture and no encoding, unlike WriteTo.
    /// </summary>
    public string ToUnescapedString()
    {
      return TxFormatter.Format(Value, CultureInfo.CurrentCulture, _arguments);
    }

    /// <summary>
    /// Builds an encoded string for each argument, then substitutes them into the translated text
    /// using the current culture.
    /// </summary>
    private string ParseArguments(HtmlEncoder encoder, string translatedText, params object[] arguments)
    {
      StringWriter writer = null;
      string[] encodedArguments = new string[arguments.Length];
      for (int i = 0; i < arguments.Length; i++)
      {
        object argument = arguments[i];
        // An HtmlString is taken as is, without encoding.
        if (argument is HtmlString htmlString)
        {
          encodedArguments[i] = htmlString.ToString();
        }
        else if (argument is IHtmlContent content)
        {
          if (writer == null)
          {
            writer = new StringWriter();
          }

          // Other HTML content renders itself through the encoder into one reused writer. The
          // writer is cleared after each use so that outputs don't pile up.
          content.WriteTo(writer, encoder);
          encodedArguments[i] = writer.ToString();
          writer.GetStringBuilder().Clear();
        }
        else if (argument != null)
        {
          // Plain values are formatted with the current culture, then HTML-encoded; null arguments
          // leave their slot null.
          string stringArgument = FormattableString.CurrentCulture($"{argument}");
          if (stringArgument != null)
          {
            encodedArguments[i] = encoder.Encode(stringArgument);
          }
        }
      }

      return TxFormatter.Format(translatedText, CultureInfo.CurrentCulture, encodedArguments);
    }
  }
}
