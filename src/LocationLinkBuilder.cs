/*
 * Reads every LocationLink element from an XML stream and flattens it into one LocationLink per
 * Material child, so a link carrying three materials yields three entries that share its source,
 * destination and type but differ in material id and transport time. The result array is sized
 * from the count of all Material elements in the document, and entries are written in document
 * order: each link in turn, then its materials in order.
 */
using System;
using System.Xml;

using MideVio.Neo.ModelData;
using MideVio.Neo.SharedLibrary;
using MideVio.Neo.SharedLibrary.Configuration;

namespace MideVio.Neo.ModelDataBuilderXML
{
    /// <summary>
    /// Provides methods for converting XML based locationLink objects to objects in standard library
    /// </summary>
    public class LocationLinkBuilder
    {

        public LocationLinkBuilder()
        {
        }

        /// <summary>
        /// Converts XML Based LocationLink objects to objects in standard library
        /// </summary>
        /// <param name="xmlStream">input xml stream</param>
        /// <returns>LocationLinks in standard library</returns>
        public LocationLink[] CreateLocationLinks(System.IO.Stream xmlStream)
        {
            // load XML file
            XmlDocument xmlDoc = new XmlDocument();
            // Clearing the resolver keeps Load from fetching any external DTD or entity that the
            // stream refers to.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlStream);

            // get document root
            XmlElement root = xmlDoc.DocumentElement;

            // get all links            
            XmlNodeList allNodes = root.GetElementsByTagName("LocationLink");

            // Counting Material elements from the root includes those nested in every
            // LocationLink; for example, links holding 2 and 3 materials give a length of 5 when
            // the document has no other Material elements.
            int materialCount = root.GetElementsByTagName("Material").Count;

            LocationLink[] ret = new LocationLink[materialCount];
            int i = 0;

            // convert all links
            XmlNodeList locationNodes;
            LocationLink locationLink;
            string tmpLinkType ;

            // SourceLocID, DestLocID and Type are required on each link, and MaterialId and
            // TransportTime on each material: a missing one makes the indexer return null, and
            // reading Value then throws.
            foreach (XmlNode node in allNodes)
            {
                locationNodes = ((XmlElement)node).GetElementsByTagName("Material");
                foreach (XmlNode  locationNode in locationNodes)
                {
                    locationLink = new LocationLink();

                    locationLink.SourceLocationId = node.Attributes["SourceLocID"].Value;
                    locationLink.DestinationLocationId = node.Attributes["DestLocID"].Value;

                    tmpLinkType = node.Attributes["Type"].Value;
                    // Type codes are matched case-sensitively, so any other value, including S2F
                    // written in a different case, becomes None.
                    if (tmpLinkType.Equals("S2F"))
                        locationLink.LinkType = LocationLinkType.S2F;
                    else if (tmpLinkType.Equals("F2C"))
                        locationLink.LinkType = LocationLinkType.F2C;
                    else if (tmpLinkType.Equals("F2F"))
                        locationLink.LinkType = LocationLinkType.F2F;
                    else
                        locationLink.LinkType = LocationLinkType.None;

                    locationLink.MaterialId = locationNode.Attributes["MaterialId"].Value;                   
                    // A TransportTime that is not an integer makes Convert.ToInt32 throw, so no
                    // array is returned at all.
                    locationLink.TransportationTime = Convert.ToInt32(locationNode.Attributes["TransportTime"].Value);

                    ret[i++] = locationLink;

                }               
            }

            return ret;
        }
    }
}
