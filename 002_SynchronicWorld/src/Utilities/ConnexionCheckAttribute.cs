using System.Web;
using System.Web.Mvc;
using Synchronic_World.Models.Entities;

namespace Synchronic_World.Utilities
{
    /// <summary>
    /// classe permettant d'interdire l'accès à une action au controller en se basant sur les droits de session
    /// </summary>
    public class ConnexionCheckAttribute : AuthorizeAttribute
    {
        protected override bool AuthorizeCore(HttpContextBase httpContext)
        {
            // Access depends only on a "user" object in session; returning false lets
            // AuthorizeAttribute reject the request as unauthorized.
            UserEntity user = (UserEntity)System.Web.HttpContext.Current.Session["user"];

            if (user == null)
            {
                System.Diagnostics.Debug.WriteLine("tu dégages!");
                return false;
            }
            else
            {
                System.Diagnostics.Debug.WriteLine("tu passes!");
                return true;
            }
        }
    }
}
