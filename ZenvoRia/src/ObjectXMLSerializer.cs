/*
 * Reads or writes one object of type T as XML in a file, building a new XmlSerializer for T on
 * each call.
 */
using System.IO;
using System.Xml.Serialization;

namespace ZenvoRia
{
    public static class ObjectXMLSerializer<T> where T : class
    {
        public static T Load(string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            // FileMode.Open throws if the file is missing, and the using block closes the stream
            // even when Deserialize throws.
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                return (T)serializer.Deserialize(stream);
            }
        }

        public static void Save(T serializableObject, string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            // FileMode.Create truncates an existing file before writing, or creates it if absent.
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                serializer.Serialize(stream, serializableObject);
            }
        }
    }
}
