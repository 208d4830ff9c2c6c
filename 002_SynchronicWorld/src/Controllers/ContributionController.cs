/*
 * Each action makes one call on the singleton ContributionService and writes the answer through
 * JsonHelper. Lists go through answer, Types is always sent as JSON, and writes are answered as
 * plain text.
 */
using Synchronic_World.DTO;
using Synchronic_World.Models.DTO;
using Synchronic_World.Service;
using Synchronic_World.Utilities;
using System.Collections.Generic;
using System.Web.Mvc;

namespace Synchronic_World.Controllers
{
    /// <summary>
    /// The contribution actions the console client calls; a posted contribution comes as the form
    /// value "contribution".
    /// </summary>
    public class ContributionController : Controller
    {
        private JsonHelper json = JsonHelper.getInstance();
        /// <summary>
        /// The service is a singleton, but it takes the context anew for each request, so holding
        /// it in a field carries no request's data into the next.
        /// </summary>
        private ContributionService service = ContributionService.getInstance();

        public void List()
        {
            answer(service.getAll());
        }

        public void Add()
        {
            service.add(json.getObjectFromJson<ContributionDto>(Request.Form["contribution"]));
            // Reached only when add returns; if parsing or saving throws, the exception leaves the
            // action and no "ok" is written.
            json.prepareTextResponse(Response, "ok");
        }

        public void ByUser(int id)
        {
            answer(service.getByUser(id));
        }

        public void ByEvent(int id)
        {
            answer(service.getByEvent(id));
        }

        public void DeleteByUser(int id)
        {
            // Passes on the service's text: "ok", even when the user had no contributions, or
            // "error" when anything threw.
            json.prepareTextResponse(Response, service.DeleteByUser(id));
        }

        public void Types()
        {
            json.prepareJsonResponse(Response, json.getJsonFromObject(ContributionTypeService.getInstance().getAll(), typeof(List<ContributionTypeDto>)));
        }

        /// <summary>
        /// The client reads the text "no contribution found" for an empty list.
        /// </summary>
        private void answer(List<ContributionDto> contributions)
        {
            if (contributions.Count == 0)
            {
                json.prepareTextResponse(Response, "no contribution found");
            }
            else
            {
                json.prepareJsonResponse(Response, json.getJsonFromObject(contributions, typeof(List<ContributionDto>)));
            }
        }
    }
}
