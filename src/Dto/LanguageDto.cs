/*
 * Carries one target language's code, display name and formality support.
 */
namespace Translator.Server.Dto;

public class LanguageDto
{
    public string Language { get; set; }
    public string Name { get; set; }
    public bool SupportsFormality { get; set; }
}
