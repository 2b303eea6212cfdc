/*
 * Converts Resource elements into Resource objects keyed by ResID, each with nested ResourceDetail
 * entries and their Capacity steps.
 */
using System;
using System.Collections;
using System.Xml;
using System.IO;
using MideVio.Neo.ModelData;

namespace MideVio.Neo.ModelDataBuilderXML
{
	public class ResourceBuilder
	{
		public ResourceBuilder()
		{
		}

        public Hashtable CreateResources(Stream xmlStream)
        {
            Hashtable returnResources = new Hashtable();

            //Load data from stream
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(xmlStream);

            XmlElement docElement = xmlDoc.DocumentElement;

            XmlNodeList resourceNodeList = docElement.GetElementsByTagName(@"Resource");

            foreach (XmlNode resourceNode in resourceNodeList)
            {
                Resource addedResource = new Resource();
                addedResource.ResourceId = resourceNode.Attributes[@"ResID"].Value;
                addedResource.IsLimited = Convert.ToBoolean(resourceNode.Attributes[@"IsLimited"].Value);

                // Matching is exact and case-sensitive: Mould, Container and Other map to their
                // enum members, and any other text maps to ResourceType.None. A missing Type
                // attribute throws NullReferenceException.
                if (resourceNode.Attributes[@"Type"].Value.Equals(@"Mould"))
                    addedResource.Type = ResourceType.Mould; else if (resourceNode.Attributes[@"Type"].Value.Equals(@"Container"))
                    addedResource.Type = ResourceType.Container; else if (resourceNode.Attributes[@"Type"].Value.Equals(@"Other"))
                    addedResource.Type = ResourceType.Other; else
                    addedResource.Type = ResourceType.None;


                // The first child node of a Resource is treated as the container of detail
                // elements, so every Resource needs at least one child. Each detail child is cast
                // to XmlElement and must carry ResDetailID.
                XmlNodeList resourceDetailNodeList = resourceNode.FirstChild.ChildNodes;
                if (resourceDetailNodeList != null)
                {
                    int resourceDetailCount = resourceDetailNodeList.Count;
                    addedResource.ResourceDetails = new ResourceDetail[resourceDetailCount];

                    for (int i = 0; i < resourceDetailCount; i++)
                    {
                        addedResource.ResourceDetails[i] = new ResourceDetail();

                        XmlElement node = (XmlElement)resourceDetailNodeList.Item(i);

                        addedResource.ResourceDetails[i].ResourceDetailId =
                            node.Attributes[@"ResDetailID"].Value;

                        if (node.ChildNodes != null)
                        {
                            // Capacity elements are collected from anywhere under the detail, and
                            // each needs SwitchTime and Cnt as whole numbers. Example: entries
                            // with SwitchTime 0 and Cnt 2, then SwitchTime 480 and Cnt 1, give two
                            // Capacity objects in that order.
                            XmlNodeList capacityNodeList = node.GetElementsByTagName(@"Capacity");
                            addedResource.ResourceDetails[i].Capacities = new Capacity[capacityNodeList.Count];

                            for (int j = 0; j < capacityNodeList.Count; j++)
                            {
                                addedResource.ResourceDetails[i].Capacities[j] = new Capacity();

                                addedResource.ResourceDetails[i].Capacities[j].SwitchTime =
                                    Convert.ToInt32(capacityNodeList.Item(j).Attributes[@"SwitchTime"].Value);

                                addedResource.ResourceDetails[i].Capacities[j].CapacityCount =
                                    Convert.ToInt32(capacityNodeList.Item(j).Attributes[@"Cnt"].Value);
                            }
                        }
                    }
                }

                // A repeated ResID makes Add throw ArgumentException.
                returnResources.Add(addedResource.ResourceId, addedResource);
            }

            return returnResources;
        }
	}
}
