/*
 * Fills in a default translation directory under the web host's content root when no path was
 * configured.
 */
using System;
using System.IO;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Options;
using Telmelia.Framework.Translation.Core.Interfaces;
using Telmelia.Framework.Translation.Core;

namespace Telmelia.Framework.Translation.AspNetCore.DependencyInjection
{
  internal class TranslationFactoryOptionsSetup : IPostConfigureOptions<TranslationFactoryOptions>
  {
    private static readonly string _defaultTranslationRoot = Path.Combine("Translations", "Resources");

    private readonly IWebHostEnvironment _hostingEnv;

    public TranslationFactoryOptionsSetup(IWebHostEnvironment hostingEnv)
    {
      if (hostingEnv == null)
      {
        throw new ArgumentNullException(nameof(hostingEnv));
      }

      this._hostingEnv = hostingEnv;
    }

    /// <summary>
    /// Runs after every Configure action and ignores the options name. An explicitly set path is
    /// therefore kept, and each named instance gets the same default, e.g.
    /// ContentRoot/Translations/Resources.
    /// </summary>
    public void PostConfigure(string name, TranslationFactoryOptions options)
    {
      if (options.TranslationDirectoryPath == null)
      {
        options.TranslationDirectoryPath = Path.Combine(_hostingEnv.ContentRootPath, _defaultTranslationRoot);
      }
    }
  }
}
