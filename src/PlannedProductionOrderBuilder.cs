/*
 * Builds PlannedProductionOrder objects from FixProdOrder elements, keyed by FixProdOrderID, and
 * fills gaps from the processor settings. A missing CustomerID falls back to the company code, a
 * missing CustomerOrderID to OrderIdForMakeToStock, and a missing WorkOrderID to an empty string.
 */
using System.Collections;
using System.IO;
using System.Xml;
using MideVio.Neo.ModelData;
using MideVio.Neo.SharedLibrary;

namespace MideVio.Neo.ModelDataBuilderXML
{
    public class PlannedProductionOrderBuilder
	{
		public PlannedProductionOrderBuilder()
		{
		}

		public Hashtable CreatePlannedProductionOrders(Stream xmlStream)
		{
			Hashtable returnPlannedProductionOrders = new Hashtable();

			//Load data from stream
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(xmlStream);
			XmlElement docElement = xmlDoc.DocumentElement;

			// The settings are read once before the loop and reused for every order's defaults.
			SharedLibrary.Configuration.ProcessorSettings processorSettings = ProcessorConfigurationView.GetProcessorSettings();

			XmlNodeList fixedProductionOrderList = docElement.GetElementsByTagName(@"FixProdOrder");

			foreach(XmlNode fixedProductionOrderNode in fixedProductionOrderList)
			{				                
				PlannedProductionOrder addedPlannedProductionOrder = new PlannedProductionOrder();

				addedPlannedProductionOrder.ProdOrderID = fixedProductionOrderNode.Attributes[@"FixProdOrderID"].Value;
				addedPlannedProductionOrder.MachineId = fixedProductionOrderNode.Attributes[@"MachineID"].Value;
				addedPlannedProductionOrder.OperationId = fixedProductionOrderNode.Attributes[@"OpID"].Value;
				// Start and end times must be xsd integers, and Quantity is an xsd double parsed
				// independently of culture.
				addedPlannedProductionOrder.OperationStartTime = XmlConvert.ToInt32(fixedProductionOrderNode.Attributes[@"OpStartTime"].Value);
				addedPlannedProductionOrder.OperationEndTime = XmlConvert.ToInt32(fixedProductionOrderNode.Attributes[@"OpEndTime"].Value);
				addedPlannedProductionOrder.Quantity = XmlConvert.ToDouble(fixedProductionOrderNode.Attributes[@"Quantity"].Value);

                // An order without CustomerID is assigned to the company itself, whose code
                // CreateCustomers also guarantees in the customer table.
                if (fixedProductionOrderNode.Attributes.GetNamedItem(@"CustomerID") == null)
					addedPlannedProductionOrder.CustomerId = processorSettings.CompanyInfo.CompanyCode;
				else
					addedPlannedProductionOrder.CustomerId = fixedProductionOrderNode.Attributes[@"CustomerID"].Value;
				
                if (fixedProductionOrderNode.Attributes.GetNamedItem(@"CustomerOrderID") == null)
					addedPlannedProductionOrder.CustomerOrderId = processorSettings.OrderIdForMakeToStock;
				else
					addedPlannedProductionOrder.CustomerOrderId = fixedProductionOrderNode.Attributes[@"CustomerOrderID"].Value;

				
				//optional attribute
				addedPlannedProductionOrder.WorkOrderId = (fixedProductionOrderNode.Attributes[@"WorkOrderID"] == null) ? string.Empty : fixedProductionOrderNode.Attributes[@"WorkOrderID"].Value;


                // Resource detail ids come from the children of the first child node, each child's
                // InnerXml being one id. With no child nodes, ResourceDetailIds is left
                // unassigned.
                if (fixedProductionOrderNode.ChildNodes.Count > 0)
				{ 
					int resourceCount = fixedProductionOrderNode.FirstChild.ChildNodes.Count;

					addedPlannedProductionOrder.ResourceDetailIds = new string[resourceCount];

					for(int i=0; i<resourceCount; i++)
					{           
						addedPlannedProductionOrder.ResourceDetailIds[i] = fixedProductionOrderNode.FirstChild.ChildNodes[i].InnerXml;
					}
				}
				
				
				//Add created planned production order to hash table
				returnPlannedProductionOrders.Add(addedPlannedProductionOrder.ProdOrderID, addedPlannedProductionOrder);
				 
			} // foreach for FixedProductionOrder node ends here

			return returnPlannedProductionOrders;		
		}
	}
}
