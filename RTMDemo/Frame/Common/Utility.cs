/*
 * Helpers for reading, writing and expiring browser cookies through the hosting page's document,
 * and for deep-copying an object by a JSON serialize-and-read round trip.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Windows.Browser;

namespace RTMDemo.Frame.Common
{
    public class Utility
    {
        /// <summary>
        /// Splits the cookie string on ';' and each pair on '=', then matches the trimmed name; a
        /// value containing '=' gives more than two parts and is skipped, and a missing key gives
        /// an empty string. For "a=1; b=2" and key "b" it returns "2".
        /// </summary>
        public string GetCookie(string key)
        {
            var cookieString = HtmlPage.Document.Cookies;
            string[] cookies = cookieString.Split(';');
            foreach (var item in cookies)
            {
                String[] nameValue = item.Split('=');
                if (nameValue.Length == 2)
                {
                    if (nameValue[0].Trim() == key)
                    {
                        return nameValue[1];
                    }
                }
            }
            return "";
        }

        public static void DeleteCookie(string key)
        {
            // An expiry one day in the past makes the browser drop the cookie; "R" gives the RFC
            // 1123 date form that the expires attribute uses.
            DateTime expireTime = DateTime.UtcNow - TimeSpan.FromDays(1);
            var cookie = String.Format("{0}=;expires={1}", key, expireTime.ToString("R"));
            HtmlPage.Document.SetProperty("cookie", cookie);
        }

        public static void SetCookie(string key, string value)
        {
            // The cookie lives seven days; the value is written as given, so a ';' inside it would
            // end the cookie early.
            DateTime expireTime = DateTime.UtcNow + TimeSpan.FromDays(7);
            var cookie = String.Format("{0}={1};expires={2}", key, value, expireTime.ToString("R"));
            HtmlPage.Document.SetProperty("cookie", cookie);
        }

        /// <summary>
        /// target must not be null and its type must be serializable by DataContractJsonSerializer;
        /// the copy has the same runtime type.
        /// </summary>
        public static object DeepCopy(object target)
        {
            MemoryStream memoryStream = new MemoryStream();

            DataContractJsonSerializer serializer = new DataContractJsonSerializer(target.GetType());
            serializer.WriteObject(memoryStream, target);
            // WriteObject leaves the stream at its end, so rewinding is needed or ReadObject would
            // find no data.
            memoryStream.Seek(0, SeekOrigin.Begin);
            return serializer.ReadObject(memoryStream);
        }
    }
}
