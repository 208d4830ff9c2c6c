<%@ Application Inherits="Synchronic_World.MvcApplication" Language="C#" %>
