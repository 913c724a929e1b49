/*
 * XML helpers for network messages and the offer cache, each built on XmlSerializer for a given or
 * runtime type. The string and file readers share one XmlReader setting that refuses DTDs. The
 * byte-array pair adds a type-name header line and accepts only concrete GlobalNetWorkClass types.
 */
using System.IO;
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;



public class Serializer
{
	public static object ByteArrayToObject(byte[] arrBytes)
	{
		string text = Encoding.UTF8.GetString(arrBytes);
		// If the text has no newline, IndexOf returns -1 and the Substring call below throws
		// ArgumentOutOfRangeException.
		int separator = text.IndexOf('\n');
		// Expects an assembly-qualified type name, a newline, then the XML; throws if the name
		// cannot be resolved or names no message type.
		Type type = Type.GetType(text.Substring(0, separator), true);
		if (!IsMessageType(type))
			throw new InvalidDataException("Unknown message type : " + type);
		return DeSerialiseFromString(type, text.Substring(separator + 1));
	}

	/// <summary>
	/// Only a concrete GlobalNetWorkClass may be read from the wire.
	/// </summary>
	public static bool IsMessageType(Type type)
	{
		// For example, GlobalNetWorkClass itself fails the abstract test, while LoginResponse
		// passes.
		return !type.IsAbstract && typeof(GlobalNetWorkClass).IsAssignableFrom(type);
	}
	///SERIALISE OBJECT TO BYTE[]
	public static byte[] ObjectToByteArray(object obj)
	{
		if (obj == null)
			return null;
		// The name is assembly-qualified so ByteArrayToObject can resolve it from any assembly;
		// the first newline marks where the XML starts.
		string text = obj.GetType().AssemblyQualifiedName + "\n" + SerialiseToString(obj);
		return Encoding.UTF8.GetBytes(text);
	}


	// object to xml string 
	public static  string SerialiseToString(object obj)
	{


		XmlSerializer serializer=new XmlSerializer(obj.GetType());
		using (TextWriter Streamwriter=new StringWriter())
		{
			serializer.Serialize(Streamwriter, obj);
			// A StringWriter reports UTF-16, so the XML declaration says utf-16 whatever encoding
			// is later applied to the text.
			return Streamwriter.ToString();
        }

	}

	static XmlReaderSettings SafeReaderSettings()
	{
		XmlReaderSettings settings = new XmlReaderSettings();
		// Prohibit makes any DOCTYPE throw, and the null resolver stops external resources from
		// being loaded.
		settings.DtdProcessing = DtdProcessing.Prohibit;
		settings.XmlResolver = null;
		return settings;
	}

	public static object DeSerialiseFromString(Type type,string text)
	{
		XmlSerializer serializer = new XmlSerializer(type);
		using (TextReader Streamreader = new StringReader(text))
		using (XmlReader xmlReader = XmlReader.Create(Streamreader, SafeReaderSettings()))
		{
			return serializer.Deserialize(xmlReader);


		}

	}
	public static void SerialiseToFile(object obj,string path)
	{

		XmlSerializer serializer = new XmlSerializer(obj.GetType());

		if (File.Exists(path))
		{
			
			File.Delete(path);
		}
		// Append is true, but the delete above means each write starts a new file.
		using (TextWriter Streamwriter = new StreamWriter(path, true))
		{
			serializer.Serialize(Streamwriter, obj);





		}
	}

	public static object DeSerialiseFromfile(Type type,string path)
	{
		XmlSerializer serializer = new XmlSerializer(type);
		// True turns on byte-order-mark detection, so a BOM in the file selects its encoding.
		using (TextReader Streamreader = new StreamReader(path, true))
		using (XmlReader xmlReader = XmlReader.Create(Streamreader, SafeReaderSettings()))
		{
			return serializer.Deserialize(xmlReader);


		}




	}



}
