using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

/// <summary>
/// DataContractのXML変換
/// </summary>
public static class ObjectExtensions
{
	/// <summary>
	/// Writes the object with DataContractSerializer; omitXmlDeclaration leaves out the
	/// &lt;?xml ...?&gt; line to keep the text short.
	/// </summary>
	public static string DataToXML(this object data, bool omitXmlDeclaration)
	{
		var serializer = new DataContractSerializer(data.GetType());
		var builder = new StringBuilder();
		using (var writer = XmlWriter.Create(builder, new XmlWriterSettings { OmitXmlDeclaration = omitXmlDeclaration }))
		{
			serializer.WriteObject(writer, data);
		}
		return builder.ToString();
	}

	/// <summary>
	/// Reads XML written by DataToXML back into a T; malformed XML throws.
	/// </summary>
	public static T XMLToData<T>(this string xml)
	{
		var serializer = new DataContractSerializer(typeof(T));
		using (var reader = XmlReader.Create(new StringReader(xml)))
		{
			return (T)serializer.ReadObject(reader);
		}
	}
}
