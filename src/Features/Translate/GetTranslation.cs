/*
 * Translates text into the requested language through the translation service and returns the
 * plain translated string. The controller posts InputText and TargetLanguage as JSON. The nested
 * Handler reads the key and server URL from configuration and passes them with the text to a
 * static helper that owns the client for one call.
 */
using DeepL.Model;
using MediatR;
using Microsoft.Extensions.Configuration;

namespace Translator.Server.Features.Translate;

public class GetTranslation : IRequest<string>
{
    public string InputText { get; set; }
    public string TargetLanguage { get; set; }

    public class Handler : IRequestHandler<GetTranslation, string>
    {
        private readonly IConfiguration _configuration;

        public Handler(IConfiguration configuration)
        {
            _configuration = configuration;
        }
        private static async Task<string> TranslateWithDeepL(string apiKey, string serverUrl, string text, string targetLanguage)
        {
            using var translator = new DeepL.Translator(apiKey, new DeepL.TranslatorOptions { ServerUrl = serverUrl });
            // The source language is fixed to English, so any input is sent as English text.
            var result = await translator.TranslateTextAsync(text, "en", targetLanguage);
            Console.WriteLine(result);
            return result.ToString();
        }
        public async Task<string> Handle(GetTranslation request, CancellationToken cancellationToken)
        {
            string apiKey = _configuration["DeepL:AuthKey"];
            var translatedText = await TranslateWithDeepL(apiKey, _configuration["DeepL:ServerUrl"], request.InputText, request.TargetLanguage);
            Console.WriteLine("Translated text: "+ translatedText);

            return translatedText;
        }
    }
}
