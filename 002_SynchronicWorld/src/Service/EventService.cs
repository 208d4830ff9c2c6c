/*
 * Reads and writes event records through the shared context and converts them to and from EventDto
 * for callers. Lookups by id or name take the first match. Update, Delete, DeleteClosed and
 * UpdatePending report their outcome as the strings "ok" or "error", while Exists and the list
 * queries swallow exceptions and fall back to false or an empty list. Time-based queries load
 * every event and compare Unix seconds. Status-driven operations key off the status names "Open",
 * "Pending" and "Closed", and UpdatePending asks StatusService for the Open status.
 */
using Synchronic_World.DTO;
using Synchronic_World.Models.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Synchronic_World.Service
{
    /// <summary>
    /// Singleton service over the context that SynchronicWorldContext.getInstance() gives for the
    /// current request. Every method below reads and saves through that context.
    /// </summary>
    public class EventService
    {
        /// <summary>
        /// Evaluated again on every access, so each query in this class uses whatever context
        /// getInstance returns at that moment; the service holds no context of its own.
        /// </summary>
        private static SynchronicWorldContext dbContext { get { return SynchronicWorldContext.getInstance(); } }

        private static EventService instance;
        public static EventService getInstance()
        {
            if (instance == null)
            {
                instance = new EventService();
            }
            return instance;
        }
        private EventService() { }

        /// <summary>
        /// Returns null when no event has this id; otherwise returns the first match converted by
        /// EventDto.entityToDto.
        /// </summary>
        public EventDto getById(int id)
        {
            EventDto res = null;
            EventEntity ev = dbContext.Events.Where(e => e.EventId == id).FirstOrDefault();
            if (ev != null)
            {
                res = EventDto.entityToDto(ev);
            }
            return res;

        }

        /// <summary>
        /// Unlike getById, this returns the entity itself rather than a DTO, or null when no event
        /// has the name.
        /// </summary>
        public EventEntity getByName(string name)
        {
            return dbContext.Events.Where(e => e.Name == name).FirstOrDefault();
        }
        public List<EventDto> getAll()
        {
            return EventDto.entitiesToDtos(dbContext.Events.ToList());
        }

        /// <summary>
        /// Converts the DTO and saves it at once; exceptions from conversion or SaveChanges reach
        /// the caller.
        /// </summary>
        public void add(EventDto evt)
        {
            EventEntity entity = EventDto.dtoToEntity(evt);
            dbContext.Events.Add(entity);
            dbContext.SaveChanges();
        }

        /// <summary>
        /// Copies six fields (name, address, description, date, event type, status) from the
        /// converted DTO onto the stored event, so its other fields keep their stored values. Also
        /// returns "ok" when no event has the id, since nothing is saved then.
        /// </summary>
        public string Update(EventDto eventUpdated, int eventToUpdateId)
        {
            string res = "ok";
            try
            {
                EventEntity eventToUpdate = dbContext.Events.Where(u => u.EventId == eventToUpdateId).FirstOrDefault();
                if (eventToUpdate != null)
                {
                    EventEntity updated = EventDto.dtoToEntity(eventUpdated);
                    eventToUpdate.Name = updated.Name;
                    eventToUpdate.Address = updated.Address;
                    eventToUpdate.Description = updated.Description;
                    eventToUpdate.Date = updated.Date;
                    eventToUpdate.EventType = updated.EventType;
                    eventToUpdate.Status = updated.Status;
                    dbContext.Events.Attach(eventToUpdate);
                    // Marking the entity Modified makes SaveChanges write all of its properties.
                    dbContext.Entry(eventToUpdate).State = System.Data.Entity.EntityState.Modified;
                    dbContext.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                res = "error";
            }
            return res;
        }

        /// <summary>
        /// Returns "error" only if the lookup or the save throws; an unknown id leaves the store
        /// unchanged and still yields "ok".
        /// </summary>
        public string Delete(int eventId)
        {
            string res = "ok";
            try
            {
                EventEntity evt = dbContext.Events.Where(e => e.EventId == eventId).FirstOrDefault();
                if (evt != null)
                {
                    dbContext.Events.Attach(evt);
                    dbContext.Events.Remove(evt);
                    dbContext.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                res = "error";
            }
            return res;
        }

        /// <summary>
        /// True when at least one event has exactly this name; an exception yields false.
        /// </summary>
        public bool Exists(string name)
        {
            bool res = false;
            try
            {
                var evt = dbContext.Events.Where(e => e.Name == name).FirstOrDefault();
                if (evt != null)
                {
                    res = true;
                }
            }
            catch (Exception ex) { res = false; }


            return res;
        }

        /// <summary>
        /// Matches an event whose Date, counted in whole seconds since 1970-01-01 UTC, equals
        /// timeStamp. For example, a Date of 1970-01-01 00:01:30.9 gives 90, because integer
        /// division drops the fraction, so timeStamp 90 matches and 91 does not.
        /// </summary>
        public bool Exists(long timeStamp)
        {
            try
            {
                // Loads every event into memory and does the conversion there, so the cost grows
                // with the table.
                List<EventEntity> events = dbContext.Events.ToList();
                foreach (EventEntity e in events)
                {
                    long epochTicks = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks;
                    long unixTime = ((e.Date.Ticks - epochTicks) / TimeSpan.TicksPerSecond);
                    if (unixTime == timeStamp)
                    {
                        return true;
                    }

                }
            }
            catch (Exception ex) { }


            return false;
        }

        /// <summary>
        /// Both bounds are inclusive and use the same seconds-since-1970 unit as Exists(long), so
        /// nothing matches when timeStampA exceeds timeStampB. On an exception, the events
        /// collected up to that point are returned.
        /// </summary>
        public List<EventDto> GetBetween(long timeStampA, long timeStampB)
        {
            List<EventDto> res = new List<EventDto>();

            try
            {
                List<EventEntity> events = dbContext.Events.ToList();
                foreach (EventEntity e in events)
                {
                    long epochTicks = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks;
                    long unixTime = ((e.Date.Ticks - epochTicks) / TimeSpan.TicksPerSecond);
                    if (unixTime >= timeStampA && unixTime <= timeStampB)
                    {
                        res.Add(EventDto.entityToDto(e));
                    }
                }
            }
            catch (Exception ex) { }
            return res;
        }

        /// <summary>
        /// Filters on the name of the related status. If the query throws, the list stays empty, so
        /// the caller gets an empty result instead of an error.
        /// </summary>
        public List<EventDto> GetByStatus(string statusName)
        {
            List<EventEntity> evtsResults = new List<EventEntity>();
            try
            {
                evtsResults = dbContext.Events.Where(e => e.Status.Name == statusName).ToList();
            }
            catch (Exception ex) { }

            return EventDto.entitiesToDtos(evtsResults);
        }

        /// <summary>
        /// Follows the same pattern as GetByStatus, keyed on the event type's name.
        /// </summary>
        public List<EventDto> GetByEventType(string eventTypeName)
        {
            List<EventEntity> evtsResults = new List<EventEntity>();
            try
            {
                evtsResults = dbContext.Events.Where(e => e.EventType.Name == eventTypeName).ToList();
            }
            catch (Exception ex) { }

            return EventDto.entitiesToDtos(evtsResults);
        }

        /// <summary>
        /// Removes every event whose status is named "Closed" and saves once. If anything throws,
        /// the result is "error".
        /// </summary>
        public string DeleteClosed()
        {
            string res = "ok";
            try
            {
                List<EventEntity> evtsClosed = dbContext.Events.Where(e => e.Status.Name == "Closed").ToList();
                foreach(EventEntity e in evtsClosed)
                {
                    dbContext.Events.Attach(e);
                    dbContext.Events.Remove(e);
                }
                dbContext.SaveChanges();
            }
            catch (Exception ex)
            {
                res = "error";
            }
            return res;
        }

        /// <summary>
        /// Gives every "Pending" event the status that StatusService finds under "Open", then saves
        /// all the changes in one SaveChanges call.
        /// </summary>
        public string UpdatePending()
        {
            string res = "ok";
            StatusEntity open = StatusService.getInstance().getStatusByName("Open");
            try
            {
                List<EventEntity> evtsPending = dbContext.Events.Where(e => e.Status.Name == "Pending").ToList();
                foreach (EventEntity e in evtsPending)
                {
                    dbContext.Events.Attach(e);
                    e.Status = open;
                    dbContext.Entry(e).State = System.Data.Entity.EntityState.Modified;
                }
                dbContext.SaveChanges();
            }
            catch (Exception ex)
            {
                res = "error";
            }
            return res;
        }

        /// <summary>
        /// Adds the user to the event's Users only when both exist and the event's status is named
        /// "Open"; in every other case it returns "error" without saving.
        /// </summary>
        public string AddUser(int userId, int eventId)
        {
            UserEntity user = dbContext.Users.Where(u => u.UserId == userId).FirstOrDefault();
            EventEntity evt = dbContext.Events.Where(e => e.EventId == eventId).FirstOrDefault();

            if (user != null && evt != null && evt.Status.Name=="Open")
            {
                dbContext.Events.Attach(evt);
                evt.Users.Add(user);
                dbContext.Entry(evt).State = System.Data.Entity.EntityState.Modified;
                dbContext.SaveChanges();
                return "ok";
            }
            else return "error";

        }

        /// <summary>
        /// Returns null rather than an empty list when the event is missing or its status is not
        /// "Open".
        /// </summary>
        public List<UserDto> getParticipants(int eventId)
        {
            List<UserDto> res = null;
            EventEntity evt = dbContext.Events.Where(e => e.EventId == eventId).FirstOrDefault();
            if (evt != null && evt.Status.Name== "Open")
            {
                List<UserEntity> users = evt.Users.ToList();
                res = UserDto.entitiesToDtos(users);
            }
            return res;
        }
    }
}
