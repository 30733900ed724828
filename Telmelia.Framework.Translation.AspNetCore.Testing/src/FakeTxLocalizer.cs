/*
 * Returns untranslated text marked as not found in the source-code culture, and wraps it in a
 * culture marker in any other culture, so tests can see which strings went through the localizer;
 * each result's search location joins product id and translation index.
 */
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Telmelia.Framework.Translation.Core;
using Telmelia.Framework.Translation.Core.Interfaces;
using System;
using System.Globalization;

namespace Telmelia.Framework.Translation.AspNetCore.Testing
{
    public class FakeTxLocalizer : ITxLocalizer
    {
        /// <summary>
        /// Read on every access, so each call sees the current thread's UI culture at that moment.
        /// </summary>
        private static CultureInfo CurrentUICulture => CultureInfo.CurrentUICulture;
        private readonly TranslationFactoryOptions _translationFactoryOptions;

        public FakeTxLocalizer(IOptions<TranslationFactoryOptions> translationFactoryOptions)
        {
            // A null options object or a null Value throws here.
            _translationFactoryOptions = translationFactoryOptions?.Value ??
                throw new ArgumentNullException(nameof(translationFactoryOptions));
        }

        public LocalizedString Tx(string inputText, int productId, int translationIndex)
        {
            _ = inputText ?? throw new ArgumentNullException(nameof(inputText));
            // For example, productId 7 and translationIndex 3 give "7.3".
            var id = $"{productId}.{translationIndex}";
            if (_translationFactoryOptions.SourceCodeCulture.Equals(CurrentUICulture))
                return new LocalizedString(inputText, inputText, true, id);
            else
                return new LocalizedString(inputText, FormatFakeTranslationValue(inputText), false, id);
        }

        public LocalizedString Tx(string inputText, int productId, int translationIndex, params object[] arguments)
        {
            _ = inputText ?? throw new ArgumentNullException(nameof(inputText));
            var id = $"{productId}.{translationIndex}";
            if (_translationFactoryOptions.SourceCodeCulture.Equals(CurrentUICulture))
                return new LocalizedString(inputText, TxFormatter.Format(inputText, CurrentUICulture, arguments), true, id);
            else
                return new LocalizedString(inputText, FormatFakeTranslationValue(TxFormatter.Format(inputText, CurrentUICulture, arguments)), false, id);
        }
        /// <summary>
        /// For example, "Hi" under fr-FR gives "TxLocalizer[[fr-FR, fr-FR, Hi]]".
        /// </summary>
        private static string FormatFakeTranslationValue(string value)
            => $"TxLocalizer[[{CurrentUICulture.Name}, {CurrentUICulture.Name}, {value}]]";
    }
}
