/*
 * Exposes two HTTP endpoints that bind request objects from the query string or JSON body and pass
 * them to the mediator. The mediator routes each object to its nested handler by type, and the
 * result is returned as a 200 response.
 */
using Microsoft.AspNetCore.Mvc;
using MediatR;
using Translator.Server.Features.Translate;

namespace Translator.Server.Controllers
{
    [ApiController]
    [Route("[controller]")]
    public class TranslateController : ControllerBase
    {
        private readonly IMediator mediator;

        public TranslateController(IMediator mediator)
        {
            this.mediator = mediator;
        }

        /// <summary>
        /// Bound from the query string, so GET Translate/Languages needs no body.
        /// </summary>
        [HttpGet("Languages")]
        public async Task<IActionResult> Languages([FromQuery] GetLanguages command)
        {
            var languages = await mediator.Send(command);

            return Ok(languages);
        }

        [HttpPost]
        public async Task<IActionResult> Translate([FromBody] GetTranslation command)
        {
            var translation = await mediator.Send(command);

            return Ok(translation);
        }
    }
}
