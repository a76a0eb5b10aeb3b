// A stand-in for the DeepL API v2 server, which can't be reached from these machines. It serves
// only what Translator.Server's DeepL client calls. It can't translate: each text comes back
// marked with its target language, as in "[DE] Hello".
var app = WebApplication.CreateBuilder(args).Build();

// A handful of DeepL's real target languages.
var targetLanguages = new[]
{
    new { language = "DE", name = "German", supports_formality = true },
    new { language = "FR", name = "French", supports_formality = true },
    new { language = "ES", name = "Spanish", supports_formality = true },
    new { language = "EN-GB", name = "English (British)", supports_formality = false },
    new { language = "EN-US", name = "English (American)", supports_formality = false },
};

// Accepts only the key in the setting DeepL:AuthKey, sent as "Authorization: DeepL-Auth-Key <key>",
// and answers 403 otherwise.
app.Use(async (context, next) =>
{
    if (context.Request.Headers.Authorization != "DeepL-Auth-Key " + app.Configuration["DeepL:AuthKey"])
    {
        context.Response.StatusCode = StatusCodes.Status403Forbidden;
        return;
    }
    await next();
});

// GET /v2/languages?type=target lists the target languages.
app.MapGet("/v2/languages", () => targetLanguages);

// POST /v2/translate takes a form with text, source_lang and target_lang, and answers each text
// marked with the listed code of its target language; a target that isn't listed gets 400.
app.MapPost("/v2/translate", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    var target = targetLanguages.FirstOrDefault(language =>
        string.Equals(language.language, form["target_lang"], StringComparison.OrdinalIgnoreCase));
    if (target == null)
    {
        return Results.BadRequest(new { message = "Value for 'target_lang' not supported." });
    }
    var translations = form["text"].Select(text =>
        new { detected_source_language = form["source_lang"].ToString(), text = $"[{target.language}] {text}" });
    return Results.Ok(new { translations });
});

app.Run();

// Lets the tests start the stand-in through WebApplicationFactory.
public partial class Program
{
}
