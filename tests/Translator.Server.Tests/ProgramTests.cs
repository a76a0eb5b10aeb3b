using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Translator.Server.Dto;
using Xunit;

namespace Translator.Server.Tests;

public class ProgramTests : IClassFixture<ProgramWithDeepLStandIn>
{
    private readonly ProgramWithDeepLStandIn factory;
    private readonly HttpClient client;

    public ProgramTests(ProgramWithDeepLStandIn factory)
    {
        this.factory = factory;
        client = factory.CreateClient();
    }

    [Fact]
    public async Task SwaggerDescribesBothTranslateEndpointsInDevelopment()
    {
        var json = await client.GetStringAsync("/swagger/v1/swagger.json");
        var paths = JsonDocument.Parse(json).RootElement.GetProperty("paths");

        // GetProperty throws where the document lacks the path or the method.
        paths.GetProperty("/Translate/Languages").GetProperty("get");
        paths.GetProperty("/Translate").GetProperty("post");
    }

    [Fact]
    public async Task LanguagesListsTheServiceTargetLanguagesInItsOrder()
    {
        var languages = await client.GetFromJsonAsync<List<LanguageDto>>("/Translate/Languages");

        Assert.Equal(
            ["de German True", "fr French True", "es Spanish True", "en-GB English (British) False", "en-US English (American) False"],
            languages.Select(language => $"{language.Language} {language.Name} {language.SupportsFormality}"));
        // The handler's client is disposed, so it leaves no connection to the service open.
        Assert.Equal(0, factory.OpenConnectionsToStandIn());
    }

    [Fact]
    public async Task TranslateAnswersTheServiceTextAsAPlainString()
    {
        var response = await client.PostAsJsonAsync("/Translate", new { InputText = "Hello", TargetLanguage = "de" });

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Equal("[DE] Hello", await response.Content.ReadAsStringAsync());
        Assert.Equal(0, factory.OpenConnectionsToStandIn());
    }

    [Theory]
    [InlineData("Hello", "it")] // the service doesn't offer the target
    [InlineData("", "de")] // the client refuses empty text
    public async Task TranslateThatIsRefusedAnswersNoSuccess(string inputText, string targetLanguage)
    {
        var response = await client.PostAsJsonAsync("/Translate", new { InputText = inputText, TargetLanguage = targetLanguage });

        // Only a non-OK status is required, not a particular code.
        Assert.NotEqual(HttpStatusCode.OK, response.StatusCode);
    }

    [Fact]
    public async Task RootAndBrowserRoutesAnswerThePage()
    {
        var root = await client.GetStringAsync("/");

        Assert.Contains("<select id=\"targetLanguage\">", root);
        // An unknown path returns the same page as the root, which shows a fallback to the page.
        Assert.Equal(root, await client.GetStringAsync("/some/route"));
    }

    [Fact]
    public async Task PreflightOfTranslateFromThePolicyOriginIsAllowed()
    {
        var preflight = new HttpRequestMessage(HttpMethod.Options, "/Translate");
        preflight.Headers.Add("Origin", "https://app.example");
        preflight.Headers.Add("Access-Control-Request-Method", "POST");
        preflight.Headers.Add("Access-Control-Request-Headers", "content-type");

        var response = await client.SendAsync(preflight);

        Assert.Equal("https://app.example", Assert.Single(response.Headers.GetValues("Access-Control-Allow-Origin")));
        Assert.Contains("content-type", response.Headers.GetValues("Access-Control-Allow-Headers"));
    }
}
