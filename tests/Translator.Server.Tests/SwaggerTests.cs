using System.Text.Json;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace Translator.Server.Tests;

public class SwaggerTests : IClassFixture<WebApplicationFactory<Program>>
{
    private readonly WebApplicationFactory<Program> factory;

    public SwaggerTests(WebApplicationFactory<Program> factory)
    {
        this.factory = factory;
    }

    [Fact]
    public async Task SwaggerDescribesBothTranslateEndpointsInDevelopment()
    {
        var json = await factory.CreateClient().GetStringAsync("/swagger/v1/swagger.json");
        var paths = JsonDocument.Parse(json).RootElement.GetProperty("paths");

        // GetProperty throws where the document lacks the path or the method.
        paths.GetProperty("/Translate/Languages").GetProperty("get");
        paths.GetProperty("/Translate").GetProperty("post");
    }
}
