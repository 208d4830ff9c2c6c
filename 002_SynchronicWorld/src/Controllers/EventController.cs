using Synchronic_World.DTO;
using Synchronic_World.Models.DTO;
using Synchronic_World.Service;
using Synchronic_World.Utilities;
using System.Collections.Generic;
using System.Web.Mvc;

namespace Synchronic_World.Controllers
{
    /// <summary>
    /// The event actions the console client calls; a posted event comes as the form value "event".
    /// </summary>
    public class EventController : Controller
    {
        private JsonHelper json = JsonHelper.getInstance();
        private EventService service = EventService.getInstance();

        /// <summary>
        /// All events, or those of a status or of a type when the query names one.
        /// </summary>
        public void List(string status, string type)
        {
            List<EventDto> events = status != null ? service.GetByStatus(status)
                : type != null ? service.GetByEventType(type)
                : service.getAll();
            if (events.Count == 0)
            {
                json.prepareTextResponse(Response, "no event found");
            }
            else
            {
                json.prepareJsonResponse(Response, json.getJsonFromObject(events, typeof(List<EventDto>)));
            }
        }

        public void Add()
        {
            service.add(json.getObjectFromJson<EventDto>(Request.Form["event"]));
            json.prepareTextResponse(Response, "ok");
        }

        public void Update(int id)
        {
            json.prepareTextResponse(Response, service.Update(json.getObjectFromJson<EventDto>(Request.Form["event"]), id));
        }

        public void Delete(int id)
        {
            json.prepareTextResponse(Response, service.Delete(id));
        }

        /// <summary>
        /// "True" or "False": by the date's seconds when the query gives them, else by name.
        /// </summary>
        public void Exists(string name, long? seconds)
        {
            bool exists = seconds.HasValue ? service.Exists(seconds.Value) : service.Exists(name);
            json.prepareTextResponse(Response, exists.ToString());
        }

        public void Between(long a, long b)
        {
            json.prepareJsonResponse(Response, json.getJsonFromObject(service.GetBetween(a, b), typeof(List<EventDto>)));
        }

        public void DeleteClosed()
        {
            json.prepareTextResponse(Response, service.DeleteClosed());
        }

        public void UpdatePending()
        {
            json.prepareTextResponse(Response, service.UpdatePending());
        }

        public void AddUser(int userId, int eventId)
        {
            json.prepareTextResponse(Response, service.AddUser(userId, eventId));
        }

        /// <summary>
        /// An event that is missing or not open has no participant list: it answers an empty one.
        /// </summary>
        public void Participants(int id)
        {
            List<UserDto> users = service.getParticipants(id) ?? new List<UserDto>();
            json.prepareJsonResponse(Response, json.getJsonFromObject(users, typeof(List<UserDto>)));
        }

        public void Types()
        {
            json.prepareJsonResponse(Response, json.getJsonFromObject(EventTypeService.getInstance().getAll(), typeof(List<EventTypeDto>)));
        }

        public void Statuses()
        {
            json.prepareJsonResponse(Response, json.getJsonFromObject(StatusService.getInstance().getAll(), typeof(List<StatusDto>)));
        }
    }
}
