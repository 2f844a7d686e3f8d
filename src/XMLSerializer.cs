using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Reads and writes the public fields of a class as XML.
/// </summary>
public class XMLSerializer {
	
	public static T Deserialize<T>(string xml) {
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using (StringReader reader = new StringReader(xml)) {
			return (T)serializer.Deserialize(reader);
		}
	}
	
	public static string Serialize<T>(T data) {
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using (StringWriter writer = new StringWriter()) {
			serializer.Serialize(writer, data);
			return writer.ToString();
		}
	}
}
