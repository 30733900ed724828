/*
 * Integration tests that build a web application's service provider over a temporary content root
 * and resolve the localization services that AddTxLocalization registers. Build writes each test's
 * translation JSON files into Translations/Resources under that root. Tests set the current
 * culture and UI culture before calling Tx, because the localizers translate for the current
 * culture. Dispose removes the folder again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Telmelia.Framework.Translation.AspNetCore.CultureFallback;
using Telmelia.Framework.Translation.AspNetCore.DependencyInjection;
using Telmelia.Framework.Translation.AspNetCore.Testing;
using Telmelia.Framework.Translation.AspNetCore.View;
using Xunit;

namespace Telmelia.Framework.Translation.AspNetCore.Tests
{
  public class TxLocalizationTests : IDisposable
  {
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own folder.
    /// </summary>
    private readonly string _contentRoot = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
      // Recursive delete, because Build creates subfolders and files inside the root.
      Directory.Delete(_contentRoot, true);
    }

    [Fact]
    public void Tx_TranslatesFromCultureFileAndFallsBackToSourceText()
    {
      // No "de-AT" file is written, so "1.1" can only be found through the fallback to "de".
      SetCulture("de-AT");
      ITxLocalizer localizer = Build(new Dictionary<string, string> { ["de"] = "{\"1.1\": \"Hallo\"}" })
          .GetRequiredService<ITxLocalizer>();

      var translated = localizer.Tx("Hello", 1, 1);
      Assert.Equal("Hallo", translated.Value);
      Assert.False(translated.ResourceNotFound);

      // Key "1.9" is not in the "de" file, so the source text comes back and the searched key is
      // reported.
      var missing = localizer.Tx("Goodbye", 1, 9);
      Assert.Equal("Goodbye", missing.Value);
      Assert.True(missing.ResourceNotFound);
      Assert.Equal("1.9", missing.SearchedLocation);
    }

    [Fact]
    public void Tx_WithoutAnyResourceFile_ReturnsSourceText()
    {
      SetCulture("de-AT");
      // With no file for the culture or any fallback, the factory returns null, but Tx must still
      // return the source text.
      ITxLocalizer localizer = Build(new Dictionary<string, string>()).GetRequiredService<ITxLocalizer>();

      Assert.Equal("Hello", localizer.Tx("Hello", 1, 1).Value);
    }

    [Fact]
    public void Tx_CultureWithoutFile_UsesEnglishFallback()
    {
      // There is no "fr" file, and "de" is not a fallback of "fr", so the result must come from
      // the English fallback.
      SetCulture("fr");
      ITxLocalizer localizer = Build(new Dictionary<string, string>
      {
        ["de"] = "{\"1.1\": \"Hallo\"}",
        ["en"] = "{\"1.1\": \"Hello there\"}",
      }).GetRequiredService<ITxLocalizer>();

      Assert.Equal("Hello there", localizer.Tx("Hello", 1, 1).Value);
    }

    [Fact]
    public void Tx_WithArguments_FormatsTranslationWithCurrentCulture()
    {
      SetCulture("de");
      ITxLocalizer localizer = Build(new Dictionary<string, string> { ["de"] = "{\"1.2\": \"Preis {0}\"}" })
          .GetRequiredService<ITxLocalizer>();

      // German uses a comma as the decimal separator, so 1.5 is formatted as "1,5".
      Assert.Equal("Preis 1,5", localizer.Tx("Price {0}", 1, 2, 1.5).Value);
    }

    [Fact]
    public void AddTxLocalization_WithDirectoryOption_ReadsFromThatFolder()
    {
      SetCulture("de");
      string otherFolder = Path.Combine(_contentRoot, "Other");
      Directory.CreateDirectory(otherFolder);
      // This folder is outside the default Resources folder; the option must redirect reading
      // here, so "Servus" beats the "Hallo" written by Build.
      File.WriteAllText(Path.Combine(otherFolder, "de.json"), "{\"1.1\": \"Servus\"}");

      ITxLocalizer localizer = Build(
          new Dictionary<string, string> { ["de"] = "{\"1.1\": \"Hallo\"}" },
          services => services.AddTxLocalization(options => options.TranslationDirectoryPath = otherFolder))
          .GetRequiredService<ITxLocalizer>();

      Assert.Equal("Servus", localizer.Tx("Hello", 1, 1).Value);
    }

    [Fact]
    public void FakeTxLocalizer_RegisteredFirst_IsResolvedAndMarksOtherCultures()
    {
      ITxLocalizer localizer = Build(new Dictionary<string, string>(), services =>
      {
        // The fake is registered before AddTxLocalization, and the test expects it to be resolved,
        // so AddTxLocalization must not add a later ITxLocalizer registration.
        services.AddSingleton<ITxLocalizer, FakeTxLocalizer>();
        services.AddTxLocalization();
      }).GetRequiredService<ITxLocalizer>();

      Assert.IsType<FakeTxLocalizer>(localizer);
      SetCulture("de");
      // For a named culture the fake wraps the text in a marker.
      Assert.Equal("TxLocalizer[[de, de, Hello]]", localizer.Tx("Hello", 1, 1).Value);
      SetCulture("");
      // An empty name gives the invariant culture, for which the text is returned unchanged.
      Assert.Equal("Hello", localizer.Tx("Hello", 1, 1).Value);
    }

    /// <summary>
    /// The data shows that the requested culture itself is not listed, that English is placed
    /// before the invariant culture, and that English is left out when it is the source code
    /// culture.
    /// </summary>
    [Theory]
    [InlineData("", "de-AT", "de|en|")]
    [InlineData("", "en-US", "en|")]
    [InlineData("en", "de-AT", "de|")]
    public void DefaultCultureFallbackStrategy_WalksParentsWithEnglishBeforeInvariant(
        string sourceCodeCulture, string culture, string expected)
    {
      var strategy = Build(
          new Dictionary<string, string>(),
          services => services.AddTxLocalization(options => options.SourceCodeCulture = new CultureInfo(sourceCodeCulture)))
          .GetRequiredService<ICultureFallbackStrategy>();

      // The invariant culture's name is empty, so a chain that ends with it has a trailing "|".
      Assert.Equal(expected, string.Join("|", strategy.Get(new CultureInfo(culture)).Select(c => c.Name)));
    }

    [Fact]
    public void ViewLocalizer_WritesTranslationMarkupAndEncodesPlainArguments()
    {
      SetCulture("de");
      ITxViewLocalizer viewLocalizer = Build(new Dictionary<string, string> { ["de"] = "{\"1.3\": \"Hallo <b>{0}</b> {1}\"}" })
          .GetRequiredService<ITxViewLocalizer>();
      var writer = new StringWriter();

      // The plain string argument is HTML-encoded, the HtmlString argument is written as it is,
      // and the markup in the translation itself is not encoded.
      viewLocalizer.Tx("Hello <b>{0}</b> {1}", 1, 3, "<script>", new HtmlString("<i>x</i>")).WriteTo(writer, HtmlEncoder.Default);

      Assert.Equal("Hallo <b>&lt;script&gt;</b> <i>x</i>", writer.ToString());
    }

    [Fact]
    public void Tx_EmptyText_Throws()
    {
      ITxLocalizer localizer = Build(new Dictionary<string, string>()).GetRequiredService<ITxLocalizer>();

      // Empty text is rejected both without and with format arguments.
      Assert.Throws<ArgumentException>(() => localizer.Tx("", 1, 1));
      Assert.Throws<ArgumentException>(() => localizer.Tx("", 1, 1, 2));
    }

    /// <summary>
    /// The files go to Translations/Resources under the content root, the location the default
    /// registration is expected to read.
    /// </summary>
    private IServiceProvider Build(Dictionary<string, string> resourceFiles, Action<IServiceCollection> register = null)
    {
      string resources = Path.Combine(_contentRoot, "Translations", "Resources");
      Directory.CreateDirectory(resources);
      foreach (var file in resourceFiles)
      {
        File.WriteAllText(Path.Combine(resources, file.Key + ".json"), file.Value);
      }

      var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = _contentRoot });
      (register ?? (services => services.AddTxLocalization()))(builder.Services);
      return builder.Build().Services;
    }

    private static void SetCulture(string name)
    {
      // Both cultures are set, so the test holds whichever of the two the localizer reads.
      CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo(name);
    }
  }
}
