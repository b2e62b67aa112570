/*
 * Deserializes an XDocument into T by feeding XmlSerializer a reader over the document.
 */
using System.Xml.Serialization;
using System.Xml.Linq;


namespace NorlaDor.Utilities.Helpers
{
    public static class XmlHelper
    {
        public static T FromXDocument<T>(this XDocument src)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));

            using (var reader = src.CreateReader())
            {
                // The root element must match T's XML root, or Deserialize throws
                // InvalidOperationException.
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
