/*
 * converts objects to and from JSON with DataContractJsonSerializer and writes JSON or plain text
 * straight into an HTTP response, all through one lazily created shared instance.
 */
using System;
using System.Runtime.Serialization.Json;
using System.Web;

namespace Synchronic_World.Utilities
{
    public class JsonHelper
    {
        private static JsonHelper instance = null;

        public static JsonHelper getInstance()
        {
            // the instance is built on the first call and reused by every later call.
            if (instance == null)
            {
                instance = new JsonHelper();
            }

            return instance;
        }

        private JsonHelper()
        { }


        public string getJsonFromObject(object dto, Type type)
        {
            System.IO.MemoryStream objectStream = new System.IO.MemoryStream();
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(type);

            serializer.WriteObject(objectStream, dto);

            // the serializer leaves the position at the end of the stream, so without rewinding
            // ReadToEnd would return an empty string.
            objectStream.Position = 0;
            System.IO.StreamReader streamReader = new System.IO.StreamReader(objectStream);

            return streamReader.ReadToEnd();
        }

        public T getObjectFromJson<T>(string json)
        {
            System.IO.MemoryStream objectStream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(json));
            return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(objectStream);
        }

        public void prepareJsonResponse(HttpResponseBase Response, string jsonStr)
        {
            // discards any output already buffered, so the body holds only the JSON written next.
            Response.Clear();
            Response.ContentType = "application/json; charset=utf-8";
            Response.Write(jsonStr);
            // ends the response so nothing more is appended to the body.
            Response.End();
        }

        public void prepareTextResponse(HttpResponseBase Response, string text)
        {
            Response.Clear();
            Response.ContentType = "text/plain; charset=utf-8";
            Response.Write(text);
            Response.End();
        }
    }
}
