/*
 * Converts objects to and from XML with XmlSerializer, either as strings held in memory or as
 * files. String serialization writes UTF-8 bytes into a memory stream and decodes them into text,
 * and string deserialization encodes the text back to UTF-8 bytes for the serializer to read.
 * String serialization failures are logged and return null, while errors when saving a file are
 * logged and rethrown.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

namespace MellaLio.Common
{
  /// <summary>
  /// Helper methods for XML serialization of objects to strings and files.
  /// </summary>
  public static class SerializationUtil
  {
    static string UTF8ByteArrayToString(Byte[] characters)
    {

      UTF8Encoding encoding = new UTF8Encoding();
      return encoding.GetString(characters);
    }

    static Byte[] StringToUTF8ByteArray(String pXmlString)
    {
      UTF8Encoding encoding = new UTF8Encoding();
      return encoding.GetBytes(pXmlString);
    }

    public static string SerializeObject(object obj)
    {
      try
      {
        MemoryStream memoryStream = new MemoryStream();
        XmlSerializer xs = new XmlSerializer(obj.GetType());
        XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
        xs.Serialize(xmlTextWriter, obj);
        return UTF8ByteArrayToString(memoryStream.ToArray());
      }
      catch (Exception e)
      {
        Logger.LogMessage("SerializationError:\n" + e.ToString(), EventLogEntryType.Error);
        // Callers get null instead of an exception, and this includes a null obj, whose GetType
        // call throws inside the try.
        return null;
      }
    }

    public static object DeserializeObject(string serString, Type objectType)
    {
      XmlSerializer xs = new XmlSerializer(objectType);
      // Re-encoding as UTF-8 matches the byte encoding that SerializeObject wrote.
      MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(serString));
      return xs.Deserialize(memoryStream);
    }

    public static void SerializeObjectToFile(object obj, string fileName)
    {
      // Null is rejected up front because obj.GetType() on the next line needs an instance.
      if (obj == null) throw new ArgumentNullException();
      XmlSerializer serializer = new XmlSerializer(obj.GetType());
      try
      {
        // The using block closes the file even when Serialize throws.
        using (XmlWriter writer = new XmlTextWriter(fileName, Encoding.UTF8))
        {
          serializer.Serialize(writer, obj);
        }
      }
      catch (IOException e)
      {
        Logger.LogMessage("Exception saving " + obj.GetType() + ":\n" + e.ToString(), EventLogEntryType.Error);
        throw e;
      }
      catch (Exception e)
      {
        Logger.LogMessage("Unknown Exception saving " + obj.GetType() + ":\n" + e.ToString(), EventLogEntryType.Error);
        throw e;
      }
    }

    public static object DeserializeObjectFromFile(string fileName, Type t)
    {
      object result;
      try
      {
        XmlSerializer s = new XmlSerializer(t);
        using (XmlTextReader reader = new XmlTextReader(fileName))
        {
          // With no resolver, the reader does not fetch external resources such as DTDs that the
          // file references.
          reader.XmlResolver = null;
          result = s.Deserialize(reader);
        }
      }
      catch (Exception e)
      {
        throw e;
      }
      return result;
    }

  }
}
