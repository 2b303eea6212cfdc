/*
 * Reads Route elements into Route objects keyed by RouteID. It translates the one-letter Type code
 * and collects the RouteDetail steps with their before and after operation ids, party quantity and
 * transition time.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using MideVio.Neo.ModelData;

namespace MideVio.Neo.ModelDataBuilderXML
{
	public class RouteBuilder
	{
		public RouteBuilder()
		{
		}

        public Hashtable CreateRoutes(Stream xmlStream)
        {
            Hashtable returnRoutes = new Hashtable();

            //Load data from stream
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(xmlStream);

            XmlElement docElement = xmlDoc.DocumentElement;

            XmlNodeList routeNodeList = docElement.GetElementsByTagName(@"Route");

            foreach (XmlNode routeNode in routeNodeList)
            {
                Route addedRoute = new Route();
                addedRoute.RouteId = routeNode.Attributes[@"RouteID"].Value;
                // RefRouteID is optional and becomes an empty string when absent.
                addedRoute.RefRouteId = (routeNode.Attributes[@"RefRouteID"] == null) ? string.Empty : routeNode.Attributes[@"RefRouteID"].Value;

                #region Determine RouteType
				// The codes are case-sensitive: M, A and P map to Main, Alternative and Parallel,
				// and anything else, including lower case, gives RouteType.None.
				switch(routeNode.Attributes[@"Type"].Value)
				{
					case "M":
						addedRoute.Type = RouteType.Main;
						break;
					case "A":
						addedRoute.Type = RouteType.Alternative;
						break;
					case "P":
						addedRoute.Type = RouteType.Parallel;
						break;
					default:
						addedRoute.Type = RouteType.None;
						break;
				}				
				#endregion

				addedRoute.ValidityStartTime = XmlConvert.ToInt32(routeNode.Attributes[@"ValSTime"].Value);
				addedRoute.ValidityEndTime = XmlConvert.ToInt32(routeNode.Attributes[@"ValETime"].Value);

                // RouteDetail elements are collected from any depth below the route and kept in
                // document order.
                XmlNodeList routeDetailList =
                    ((XmlElement) routeNode).GetElementsByTagName(@"RouteDetail");
                addedRoute.RouteDetails =
                    new RouteDetail[routeDetailList.Count];
                for (int i = 0; i < routeDetailList.Count; i++)
                {
                    RouteDetail routeDetailItem = new RouteDetail();
                    
                    // OpIdBefore and OpIdAfter may be absent and then become empty strings, while
                    // PartyQty and TransTime are required.
                    routeDetailItem.OperationIdBefore = (routeDetailList[i].Attributes[@"OpIdBefore"] == null) ? string.Empty : routeDetailList[i].Attributes[@"OpIdBefore"].Value;
                    routeDetailItem.OperationIdAfter  = (routeDetailList[i].Attributes[@"OpIdAfter"] == null) ? string.Empty : routeDetailList[i].Attributes[@"OpIdAfter"].Value;
                    routeDetailItem.PartyQty          = XmlConvert.ToDouble(routeDetailList[i].Attributes[@"PartyQty"].Value);
                    routeDetailItem.TransitionDuration = XmlConvert.ToInt32(routeDetailList[i].Attributes[@"TransTime"].Value);

                    addedRoute.RouteDetails[i] = routeDetailItem;
                }


                // Unlike operations, each RouteID keeps a single Route, and a repeated id makes
                // Add throw ArgumentException.
                returnRoutes.Add(addedRoute.RouteId, addedRoute);
            }

            return returnRoutes;
        }
	}
}
