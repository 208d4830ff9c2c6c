/*
 * Turns objects into JSON text and back with DataContractJsonSerializer. Both directions go
 * through one shared JsonHelper, which getInstance creates on its first call and returns on every
 * later call.
 */
using System;
using System.Runtime.Serialization.Json;

//OBJECT TO JSON STRING

namespace Synchronic_World_Console.DTO
{
    public class JsonHelper
    {

        private static JsonHelper instance = null;

        public static JsonHelper getInstance()
        {
            if (instance == null)
            {
                instance = new JsonHelper();
            }
            return instance;
        }

        private JsonHelper() { }

        public string getJsonFromObject(object dto, Type type)
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            var serializer = new DataContractJsonSerializer(type);
            serializer.WriteObject(stream, dto);
            // Rewinds the stream so the reader starts at the first byte the serializer wrote;
            // without this, ReadToEnd would start at the end and return an empty string.
            stream.Position = 0;
            System.IO.StreamReader sr = new System.IO.StreamReader(stream);
            return sr.ReadToEnd();
        }

        /// <summary>
        /// Reads JSON text, as getJsonFromObject writes it, into an object of type T.
        /// </summary>
        public T getObjectFromJson<T>(string json)
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(json));
            return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
        }

    }
}
