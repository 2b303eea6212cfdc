using System;
using System.Xml;
using System.Collections;

using MideVio.Neo.ModelData;
using MideVio.Neo.SharedLibrary;
using MideVio.Neo.SharedLibrary.Configuration;

namespace MideVio.Neo.ModelDataBuilderXML
{
    /// <summary>
    /// Provides methods for converting XML based customer objects to object in standard library
    /// </summary>
    public class CustomerBuilder
    {
        public CustomerBuilder()
        {
        }

        /// <summary>
        /// Converts XML Based customer objects to objects in standard library
        /// </summary>
        /// <param name="xmlStream">input xml template</param>
        /// <returns>Customers in standard library</returns>
        public Hashtable CreateCustomers(System.IO.Stream xmlStream)
        {
            Hashtable ret = new Hashtable();

            // load XML file
            XmlDocument xmlDoc = new XmlDocument();
            // The resolver is cleared so DTDs and external entities referenced by the input are
            // not fetched while loading.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlStream);

            // get document root
            XmlElement root = xmlDoc.DocumentElement;

            // get all customers
            XmlNodeList allCustomerNodes = root.GetElementsByTagName("Customer");

            // convert all customers
            Customer customer;
            string tmpOFFRule;
            string tmpPriority;
            foreach (XmlNode node in allCustomerNodes)
            {
                customer = new Customer();
                customer.CustomerId = node.Attributes["CustomerID"].Value;
                // CustomerID, IsTraceable, OrderFFRule and Priority are required. A missing one
                // throws NullReferenceException. XmlConvert.ToBoolean accepts only true, false, 1
                // or 0.
                customer.IsTraceableOrders = XmlConvert.ToBoolean(node.Attributes["IsTraceable"].Value);

                tmpOFFRule = node.Attributes["OrderFFRule"].Value;
                // Matching is case-sensitive. Any value other than "All", including "AMAP", yields
                // MinimizeTardiness.
                if (tmpOFFRule.Equals("All"))
                    customer.OrderFulfillmentRule = OrderFulfillmentRuleType.AllOrders;
                else if (tmpOFFRule.Equals("AMAP"))
                    customer.OrderFulfillmentRule = OrderFulfillmentRuleType.MinimizeTardiness;
                else
                    customer.OrderFulfillmentRule = OrderFulfillmentRuleType.MinimizeTardiness;

                tmpPriority = node.Attributes["Priority"].Value;
                // IsDefined matches names case-sensitively, so a differently cased name or a
                // numeric string falls back to NonCritical, even though Parse would ignore case.
                if (Enum.IsDefined(typeof(PriorityType), tmpPriority))
                    customer.Priority = (PriorityType)Enum.Parse(typeof(PriorityType), tmpPriority, true);
                else
                    customer.Priority = PriorityType.NonCritical;

                // A duplicate CustomerID makes Add throw ArgumentException.
                ret.Add(customer.CustomerId, customer);
            }

            return ret;
        }
    }
}
