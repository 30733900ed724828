using Microsoft.Extensions.Localization;

namespace Telmelia.Framework.Translation.AspNetCore
{
	/// <summary>
	/// A collection interface for translation extensions.
	/// </summary>
	public interface ITxLocalizer
	{
		/// <summary>
		/// Translates the given text with <see cref="Tx(string, int, int)"/>.
		/// Additionally it stores the translation location as <see cref="LocalizedString.SearchedLocation"/> in the result instance.
		/// </summary>
		/// <param name="productId">The product id given to the extension. This param is equal to index B</param>
		/// <param name="translationIndex">The translation id given to the extension</param>
		LocalizedString Tx(string text, int productId, int translationIndex);

		/// <summary>
		/// Translates the given text with <see cref="Tx(string, int, int)"/>
		/// and formats the translated text with <see cref="string.Format(string, object[])"/>.
		/// Additionally it stores the translation location as <see cref="LocalizedString.SearchedLocation"/> in the result instance.
		/// </summary>
		/// <param name="productId">The product id given to the extension. This param is equal to index B</param>
		/// <param name="translationIndex">The translation id given to the extension</param>
		/// <param name="parameters">Formatter params (System.String.Format)</param>
		LocalizedString Tx(string text, int productId, int translationIndex, params object[] parameters);
	}
}
