/*
 * Wires the translation services into a service collection. Options are registered and
 * post-configured with a default directory, then the localizers, language provider, fallback
 * strategy and factory are added. The overload taking an action registers it as a Configure step,
 * then delegates to the parameterless one.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;
using Telmelia.Framework.Translation.Core.Interfaces;
using Telmelia.Framework.Translation.AspNetCore.CultureFallback;
using Telmelia.Framework.Translation.AspNetCore.View;

namespace Telmelia.Framework.Translation.AspNetCore.DependencyInjection
{
  /// <summary>
  /// Registers the localizer, the view localizer, the language provider, the fallback strategy and
  /// the translation factory as singletons.
  /// </summary>
  public static class TxLocalizationServiceCollectionExtensions
  {
    public static IServiceCollection AddTxLocalization(this IServiceCollection serviceCollection)
    {
      if (serviceCollection is null)
      {
        throw new ArgumentNullException(nameof(serviceCollection));
      }

      // Setup options
      serviceCollection.AddOptions<TranslationFactoryOptions>();
      serviceCollection.ConfigureOptions<TranslationFactoryOptionsSetup>();

      // TryAdd leaves any implementation already registered for the interface in place, so callers
      // can swap in their own by registering it first.
      serviceCollection.TryAddSingleton<ITxLocalizer, TxLocalizer>();
      serviceCollection.TryAddSingleton<ITxViewLocalizer, TxViewLocalizer>();

      serviceCollection.TryAddSingleton<ITxAspNetCoreLanguageProvider, TxAspNetCoreLanguageProvider>();
      serviceCollection.TryAddSingleton<ICultureFallbackStrategy, DefaultCultureFallbackStrategy>();
      // The factory receives the options value resolved after all configure and post-configure
      // steps, so its directory path is already defaulted.
      serviceCollection.TryAddSingleton<ITranslationFactory>(services =>
      {
        return new TranslationFactory(services.GetRequiredService<IOptions<TranslationFactoryOptions>>()?.Value);
      });

      return serviceCollection;
    }

    public static IServiceCollection AddTxLocalization(
        this IServiceCollection serviceCollection,
        Action<TranslationFactoryOptions> optionsAction)
    {
      if (serviceCollection is null)
      {
        throw new ArgumentNullException(nameof(serviceCollection));
      }
      if (optionsAction is null)
      {
        throw new ArgumentNullException(nameof(optionsAction));
      }

      serviceCollection.Configure(optionsAction);

      return serviceCollection.AddTxLocalization();
    }
  }
}
