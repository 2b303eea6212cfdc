using System.Xml;

using MideVio.Neo.ModelData;
using MideVio.Neo.SharedLibrary;
using MideVio.Neo.SharedLibrary.Configuration;

namespace MideVio.Neo.ModelDataBuilderXML
{
    /// <summary>
    /// Provides methods for converting XML based demand objects to objects in standard library
    /// </summary>
    public class DemandBuilder
    {
        public DemandBuilder()
        {
        }

        /// <summary>
        /// Converts XML Based demand objects to objects in standard library
        /// </summary>
        /// <param name="xmlStream">input xml stream</param>
        /// <returns>Demands in standard library</returns>
        public Demand[] CreateDemands(System.IO.Stream xmlStream)
        {
            // load XML file
            XmlDocument xmlDoc = new XmlDocument();
            // No resolver, so external entities and DTDs referenced by the input are not fetched.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlStream);

            // get document root
            XmlElement root = xmlDoc.DocumentElement;

            // get all demands
            XmlNodeList allDemandNodes = root.GetElementsByTagName("Demand");
            // There is one slot per Demand element anywhere below the root, so the loop fills
            // every slot.
            Demand[] ret = new Demand[allDemandNodes.Count];
            int i = 0;

            // convert all demands
            Demand demand;
            foreach (XmlNode node in allDemandNodes)
            {
                demand = new Demand();
                demand.OrderId = node.Attributes["OrderID"].Value;
                demand.CustomerId = node.Attributes["CustomerID"].Value;
                demand.MaterialId = node.Attributes["MaterialID"].Value;
                // All five attributes are required. Date and quantity use XML Schema formats that
                // do not depend on the current culture: "12.5" parses as 12.5, while "12,5" throws
                // FormatException.
                demand.ShipDate = XmlConvert.ToDateTime(node.Attributes["ShipDate"].Value);
                demand.Quantity = XmlConvert.ToDouble(node.Attributes["Quantity"].Value);

                ret[i++] = demand;
            }

            return ret;
        }
    }
}
