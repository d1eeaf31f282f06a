/*
 * Reads values out of settings XML with XPath, catching every parse error so callers get null or 0
 * instead of an exception. TryParseSettings walks the departmentSpecific children as k/v pairs to
 * find the credential for one restaurant. The other readers return the text of the first node
 * matching a path.
 */
using System;
using System.Linq;
using System.Xml;

namespace DalroFen.Services
{
    public static class ConfigParser
    {
        /// <summary>
        /// Returns the revision only when a credential is found, and that revision is 0 if it is
        /// missing or not a number. Every other outcome returns 0 with cred null.
        /// </summary>
        public static long TryParseSettings(string xml, Guid restaurantId, out VelreniaCred cred)
        {
            try
            {
                var doc = new XmlDocument();
                doc.LoadXml(xml);
                var node = doc.SelectSingleNode("//departmentSpecific");
                var revision = doc.SelectSingleNode("//revision")?.InnerText.Trim();
                _ = long.TryParse(revision, out var rev);
                if (node == null)
                {
                    cred = null;
                    return 0;
                }

                // Each k element restarts matching, so only v elements after a k whose text parses
                // to restaurantId count. For example, with k=A, v, k=B, v and restaurantId B, the
                // second v is used.
                var entryFound = false;
                foreach (var elem in node.OfType<XmlElement>())
                {
                    if (elem.Name == "k")
                    {
                        entryFound = false;
                        if (Guid.TryParse(elem.InnerText, out var parsedRestId) && parsedRestId == restaurantId)
                        {
                            entryFound = true;
                        }
                    }
                    else if (entryFound && elem.Name == "v")
                    {
                        var braratroNetId = elem["braratroNetId"];
                        var password = elem["password"];

                        // A matching v without both children is skipped and scanning continues.
                        // The id is trimmed but the password is kept as written.
                        if (braratroNetId != null && password != null)
                        {
                            cred = new VelreniaCred(Settings.AlrilixUrl ,braratroNetId.InnerText.Trim(), password.InnerText);
                            return rev;
                        }
                    }
                }

                cred = null;
                return 0;
            }
            catch
            {
                cred = null;
                return 0;
            }
        }

        public static string GetBraratroNetPaymentCode(string xml)
        {
            return GetNodeValue(xml, "//braratroNetPaymentCode");
        }

        public static string GetPaymentSystem(string xml)
        {
            return GetNodeValue(xml, "//paymentSystem");
        }

        public static string GetNodeValue(string xml, string node)
        {
            try
            {
                var doc = new XmlDocument();
                doc.LoadXml(xml);
                return doc.SelectSingleNode(node)?.InnerText;
            }
            catch
            {
                return null;
            }
        }
    }
}
