/*
 * Parses Operation elements into Operation objects, grouped so that one operation id can carry
 * several versions with different validity windows. The result maps each OpID to a SortedList
 * keyed by ValSTime, so the versions of an id come out in ascending start time. The optional
 * Resources and InputMaterials children fill in the resource ids and the bill of materials.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using MideVio.Neo.ModelData;
using MideVio.Neo.SharedLibrary;
using MideVio.Neo.SharedLibrary.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace MideVio.Neo.ModelDataBuilderXML
{
	public class OperationBuilder
	{
		public OperationBuilder()
		{
		}

		public Hashtable CreateOperations(Stream xmlStream)
		{
			Hashtable returnOperations = new Hashtable();

			//Load data from stream
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(xmlStream);

			XmlElement docElement = xmlDoc.DocumentElement;
			// GetElementsByTagName searches all descendants, so Operation elements are picked up
			// at any nesting depth.
			XmlNodeList operationList = docElement.GetElementsByTagName(@"Operation");

			string idleSetupGroupId = ProcessorConfigurationView.GetProcessorSettings().IdleSetupGroupId; 
		
			foreach(XmlNode operationNode in operationList)
			{				                
				Operation addedOperation = new Operation();

				addedOperation.OperationId = operationNode.Attributes[@"OpID"].Value; 
				addedOperation.ProductId = operationNode.Attributes[@"ProductID"].Value; 
				addedOperation.BaseQty = XmlConvert.ToDouble(operationNode.Attributes[@"BaseQty"].Value); 
				addedOperation.WorkstationId = operationNode.Attributes[@"WorkstationID"].Value; 
				addedOperation.Duration = XmlConvert.ToDouble(operationNode.Attributes[@"OpDuration"].Value);
				addedOperation.SetupGroupId = operationNode.Attributes[@"SetupGroupID"].Value;
				// Convert parses these from strings: HRCnt, ValSTime and ValETime must be whole
				// numbers, and IsOutsource must read True or False in any letter case.
				addedOperation.HRCount = Convert.ToInt32(operationNode.Attributes[@"HRCnt"].Value);
				addedOperation.IsOutsourceProduction = Convert.ToBoolean(operationNode.Attributes[@"IsOutsource"].Value); 
				addedOperation.ValidityStartTime = Convert.ToInt32(operationNode.Attributes[@"ValSTime"].Value);
				addedOperation.ValidityEndTime = Convert.ToInt32(operationNode.Attributes[@"ValETime"].Value); 				

				
				XmlElement node = (XmlElement)operationNode;

				// resources
				XmlNode resourcesNode = node.GetElementsByTagName(@"Resources").Item(0);				
								
				if(resourcesNode != null)
				{
                    int resourceCount = resourcesNode.ChildNodes.Count;
                    addedOperation.ResourceIds = new String[resourceCount];

                    for (int i = 0; i < resourceCount; i++)
                        addedOperation.ResourceIds[i] = resourcesNode.ChildNodes[i].InnerXml;
				}

				
				// bill of materials
				XmlNode inputMaterialsNode = node.GetElementsByTagName(@"InputMaterials").Item(0); 

				// Each child of the first InputMaterials element must carry MaterialID, Quantity,
				// ValSTime and ValETime; a missing attribute ends the whole parse with
				// NullReferenceException.
				if(inputMaterialsNode != null)
				{

                    int inputMaterialCount = inputMaterialsNode.ChildNodes.Count;
                    addedOperation.OperationInputMaterials = new OperationInputMaterial[inputMaterialCount];

                    for (int i = 0; i < inputMaterialCount; i++)
                    {
                        addedOperation.OperationInputMaterials[i] = new OperationInputMaterial();
                        addedOperation.OperationInputMaterials[i].MaterialId =
                            inputMaterialsNode.ChildNodes[i].Attributes[@"MaterialID"].Value;
                        addedOperation.OperationInputMaterials[i].Quantity =
                            XmlConvert.ToDouble(inputMaterialsNode.ChildNodes[i].Attributes[@"Quantity"].Value);
                        addedOperation.OperationInputMaterials[i].ValidityStartTime =
                            Convert.ToInt32(inputMaterialsNode.ChildNodes[i].Attributes[@"ValSTime"].Value);
                        addedOperation.OperationInputMaterials[i].ValidityEndTime =
                            Convert.ToInt32(inputMaterialsNode.ChildNodes[i].Attributes[@"ValETime"].Value);
                    }
				}	


				// Example: two elements with OpID 10 and ValSTime 0 and 500 give one table entry
				// 10 whose SortedList holds keys 0 and 500. Repeating both the same OpID and the
				// same ValSTime makes SortedList.Add throw ArgumentException.
				if(returnOperations.ContainsKey(addedOperation.OperationId))
				{				
					SortedList operations = (SortedList)returnOperations[addedOperation.OperationId];
					operations.Add(addedOperation.ValidityStartTime, addedOperation);
				}
				else
				{					
					SortedList operations = new SortedList();
					operations.Add(addedOperation.ValidityStartTime, addedOperation);
					returnOperations.Add(addedOperation.OperationId, operations);
				}
				
			} // foreach section ends here
		
			return returnOperations;
		}
	}
}
