/*
 * Result of a subtitle request, holding a status and a file string, turned into and back from XML
 * text with XmlSerializer. Only public read-write properties survive the round trip. Malformed
 * input makes FromXml throw from Deserialize, and nothing here catches it.
 */
namespace Evravel.Subtitle
{
    using System.IO;
    using System.Xml.Serialization;

    public class Response
    {
        public ResponseStatus RequestResult { get; set; }
        public string File { get; set; }

        public string ToXml()
        {
            System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(GetType());

            TextWriter textWriter = new StringWriter();
            xmlSerializer.Serialize(textWriter, this);
            textWriter.Flush();

            return textWriter.ToString();
        }

        public static Response FromXml(string xml)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(Response));
            TextReader textReader = new StringReader(xml);

            return (Response)xmlSerializer.Deserialize(textReader);
        }

    }
}
