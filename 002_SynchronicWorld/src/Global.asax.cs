/*
 * Registers the routes at start and disposes each request's context when the request ends.
 */
using System.Web.Mvc;
using System.Web.Routing;

namespace Synchronic_World
{
    /// <summary>
    /// The web service's start: its routes.
    /// </summary>
    public class MvcApplication : System.Web.HttpApplication
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            // Default takes at most one value after the action, so the two bounds need their own
            // route: Event/Between/100/200 gives a = 100 and b = 200.
            routes.MapRoute("Between", "Event/Between/{a}/{b}", new { controller = "Event", action = "Between" });
            routes.MapRoute("Default", "{controller}/{action}/{id}", new { id = UrlParameter.Optional });
        }

        protected void Application_Start()
        {
            RegisterRoutes(RouteTable.Routes);
        }

        protected void Application_EndRequest()
        {
            (Context.Items[typeof(Models.Entities.SynchronicWorldContext)] as System.IDisposable)?.Dispose();
        }
    }
}
