/*
 * Fetches the translation service's list of target languages and maps each one to a LanguageDto
 * for the client. The request itself has no fields, and MediatR finds the nested Handler by the
 * request type. The handler builds a new translator client from configuration on each call.
 */
using DeepL;
using DeepL.Model;
using MediatR;
using Microsoft.Extensions.Configuration;

namespace Translator.Server.Features.Translate;

public class GetLanguages : IRequest<List<Dto.LanguageDto>>
{
    public class Handler : IRequestHandler<GetLanguages, List<Dto.LanguageDto>>
    {
        private readonly IConfiguration _configuration;

        public Handler(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        public async Task<List<Dto.LanguageDto>> Handle(GetLanguages request, CancellationToken cancellationToken)
        {
            // The key and the server URL are read from configuration on every request.
            string authKey = _configuration["DeepL:AuthKey"];

            // The client is disposed when the method returns, so it lives only for this one
            // lookup.
            using var translator = new DeepL.Translator(authKey, new TranslatorOptions { ServerUrl = _configuration["DeepL:ServerUrl"] });
            TargetLanguage[] targetLanguages = await translator.GetTargetLanguagesAsync();

            var languageDtos = new List<Dto.LanguageDto>();

            // The list keeps the service's order and count one-to-one, and an empty array yields
            // an empty list.
            foreach (TargetLanguage language in targetLanguages)
            {
                Console.WriteLine("Name: " + language.Name);
                Console.WriteLine("Code: " + language.Code);
                languageDtos.Add(new Dto.LanguageDto
                {
                    Language = language.Code,
                    Name = language.Name,
                    SupportsFormality = language.SupportsFormality
                });
            }

            Console.WriteLine($"Languages: {targetLanguages}");

            return languageDtos;
        }
    }
}
