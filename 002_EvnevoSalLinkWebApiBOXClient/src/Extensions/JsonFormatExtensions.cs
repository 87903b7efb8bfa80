using System;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;


namespace Evnevo.SalLinkWebApi.BOXClient.Extensions
{
    //jsonフォーマットの相互変換を担います。
    static class JsonFormatExtensions
    {

        /// <summary>
        /// Serializes the object to String.
        /// オブジェクトを文字列にシリアライズします。
        /// </summary>
        /// <typeparam name="T">Serialize target type.<br/>String串化対象の型。</typeparam>
        /// <param name="source">Serialize target object.<br/>String串化対象のオブジェクト。</param>
        /// <returns>Serialized object.<br/>String串化したオブジェクト。</returns>
        public static string SerializeToString<T>(this T source)
        {
            // Serializing through UTF-8 bytes and back gives the same text as
            // JsonConvert.SerializeObject, only with an extra copy.
            return Encoding.UTF8.GetString(source.SerializeToByteArray());
        }

        /// <summary>
        /// Serialize the object to byte sequence.
        /// オブジェクトをbyte列にシリアライズします。
        /// </summary>
        /// <typeparam name="T">Serialize target type.<br/>査直列化する標的の種類。</typeparam>
        /// <param name="target">Serialize target object.<br/>査直列化する標的。</param>
        /// <returns>Serialized object.<br/>査直列化したオブジェクト。</returns>
        public static byte[] SerializeToByteArray<T>(this T target)
        {
            // Newtonsoft.Json honours the DataContract and DataMember names, so the JSON keys come
            // from the attributes rather than the property names.
            string s = JsonConvert.SerializeObject(target);
            return Encoding.UTF8.GetBytes(s);
        }

        /// <summary>
        /// Deserialize the object from string.
        /// String串化元の文字列からオブジェクトをデシリアライズします。
        /// </summary>
        /// <typeparam name="T">Serialize target type.<br/>String串化対象の型。</typeparam>
        /// <param name="source">Source object to deserialize.<br/>String串化元の文字列。</param>
        /// <returns>Deserialized object.<br/>String串化したオブジェクト。</returns>
        public static T Deserialize<T>(this string source)
        {
            // The string is turned back into UTF-8 bytes so every overload ends up in the stream
            // reader; a null string throws here.
            return Deserialize<T>(Encoding.UTF8.GetBytes(source));
        }

        /// <summary>
        /// Deserialize the object from byte sequence.
        /// String串化元のbyte列からオブジェクトをデシリアライズします。
        /// </summary>
        /// <typeparam name="T">Serialize target type.<br/>String串化対象の型。</typeparam>
        /// <param name="source">Source object to deserialize.<br/>String串化元のbyte列。</param>
        /// <returns>Deserialized object.<br/>String串化したオブジェクト。</returns>
        public static T Deserialize<T>(this byte[] source)
        {
            // The memory stream is disposed after reading; the result holds no reference to it.
            using (var ms = new MemoryStream(source))
            {
                return ms.Deserialize<T>();
            }
        }

        /// <summary>
        /// Deserialize the object from stream sequence.
        /// String串化元のstream列からオブジェクトをデシリアライズします。
        /// </summary>
        /// <typeparam name="T">Serialize target type.<br/>String串化対象の型。</typeparam>
        /// <param name="source">Source object to deserialize.<br/>String串化元のstream列。</param>
        /// <returns>Deserialized object.<br/>String串化したオブジェクト。</returns>
        public static T Deserialize<T>(this Stream source)
        {
            // Default serializer settings are used, so JSON keys with no matching member are
            // skipped and missing keys leave defaults.
            JsonSerializer serializer = new JsonSerializer();
            // Disposing the reader also closes the source stream, so a stream passed to this
            // overload cannot be read again afterwards.
            using (StreamReader sr = new StreamReader(source))
            {
                using (JsonTextReader reader = new JsonTextReader(sr))
                {
                    // A body holding only JSON null, or an empty body, yields null for reference
                    // types rather than throwing.
                    return serializer.Deserialize<T>(reader);
                }
            }
        }

    }
}
