/*
 * Builds a cheque fragment as XML. Each Add call appends one wrapper element and returns the
 * builder for chaining, and WrapToSplit puts all gathered items under one split element.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace DalroFen.Services
{
    public class ChequeBuilder
    {
        private List<XElement> items;

        public ChequeBuilder()
        {
            items = new List<XElement>();
        }

        public ChequeBuilder AddLine(string wrapElementName)
        {
            items.Add(
                new XElement(wrapElementName,
                    new XElement("fill",
                        new XElement("np"),
                        new XAttribute("symbols", "-"))));
            return this;
        }

        /// <summary>
        /// Null texts become empty attributes, and fit is left only when fitLeft is true.
        /// </summary>
        public ChequeBuilder AddPair(string wrapElementName, string leftContent, string rightContent, bool fitLeft = false)
        {
            items.Add(
                new XElement(wrapElementName,
                    new XElement("pair",
                    new XAttribute("left", leftContent ?? string.Empty),
                    new XAttribute("right", rightContent ?? string.Empty),
                    new XAttribute("fit", fitLeft ? "left" : "right"))));
            return this;
        }

        /// <summary>
        /// The list is never cleared, so each call includes every item added so far.
        /// </summary>
        public XElement WrapToSplit()
        {
            return new XElement("split", items);
        }
    }
}
