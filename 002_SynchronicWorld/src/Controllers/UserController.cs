/*
 * Each action calls the singleton UserService and writes through JsonHelper. List sends JSON even
 * when there are no users, Add answers "ok" once add returns, and Update and Delete pass on the
 * service's own text.
 */
using Synchronic_World.DTO;
using Synchronic_World.Service;
using Synchronic_World.Utilities;
using System.Collections.Generic;
using System.Web.Mvc;

namespace Synchronic_World.Controllers
{
    /// <summary>
    /// The user actions the console client calls; a posted user comes as the form value "user".
    /// </summary>
    public class UserController : Controller
    {
        private JsonHelper json = JsonHelper.getInstance();

        public void List()
        {
            json.prepareJsonResponse(Response, json.getJsonFromObject(UserService.getInstance().getAll(), typeof(List<UserDto>)));
        }

        public void Add()
        {
            UserService.getInstance().add(json.getObjectFromJson<UserDto>(Request.Form["user"]));
            json.prepareTextResponse(Response, "ok");
        }

        public void Update(int id)
        {
            // The id comes from the path, so User/Update/5 gives 5, and it is passed beside the
            // posted user.
            json.prepareTextResponse(Response, UserService.getInstance().Update(json.getObjectFromJson<UserDto>(Request.Form["user"]), id));
        }

        public void Delete(int id)
        {
            json.prepareTextResponse(Response, UserService.getInstance().Delete(id));
        }
    }
}
