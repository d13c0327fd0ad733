using System;
using System.IO;

namespace Newtonsoft.Json
{
    /// <summary>
    /// Serializes and deserializes objects into and from the JSON format.
    /// The <see cref="JsonSerializer"/> enables you to control how objects are encoded into JSON.
    /// </summary>
    public class JsonSerializer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JsonSerializer"/> class.
        /// </summary>
        public JsonSerializer()
        {
        }

        /// <summary>
        /// Serializes the specified object to JSON and writes it to the writer.
        /// </summary>
        /// <param name="writer">The <see cref="StreamWriter"/> the JSON text is written to.</param>
        /// <param name="obj">The object to serialize.</param>
        public void Serialize(StreamWriter writer, object obj)
        {
            // The whole object is written as one string through JsonConvert defaults. The writer
            // is neither flushed nor closed here.
            writer.Write(JsonConvert.SerializeObject(obj));
        }

        /// <summary>
        /// Deserializes the JSON read from the reader into an object of the given type.
        /// </summary>
        /// <param name="reader">The <see cref="StreamReader"/> that contains the JSON structure to deserialize.</param>
        /// <param name="type">The type of the object to create.</param>
        public object Deserialize(StreamReader reader, Type type)
        {
            // Reads the entire remaining stream into memory before parsing.
            return JsonConvert.DeserializeObject(reader.ReadToEnd(), type);
        }
    }
}
