/*
 * Turns the off-time calendar block into a Hashtable of OffTimeCalendar objects keyed by
 * CalendarID, each holding the dates of its OffDay entries.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using MideVio.Neo.ModelData;

namespace MideVio.Neo.ModelDataBuilderXML
{
	public class OffTimeCalendarBuilder
	{
		public OffTimeCalendarBuilder()
		{
		}

		public Hashtable CreateOffTimeCalendars(Stream xmlStream)
		{
			Hashtable OffTimeCalendars = new Hashtable();

			//Load data from stream
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(xmlStream);

			XmlElement docElement = xmlDoc.DocumentElement;

			// Calendar elements are found at any depth. A repeated CalendarID makes Hashtable.Add
			// throw ArgumentException, and a missing attribute makes .Value throw
			// NullReferenceException.
			XmlNodeList OCNodeList = docElement.GetElementsByTagName(@"Calendar");

			foreach(XmlNode OCNode in OCNodeList)
			{
				OffTimeCalendar OC = new OffTimeCalendar();

				OC.CalendarId = OCNode.Attributes[@"CalendarID"].Value;

				XmlNodeList ODNodeList = ((XmlElement)OCNode).GetElementsByTagName(@"OffDay");
				// Dates keep document order, and XmlConvert.ToDateTime expects the xsd date or
				// dateTime text form.
				OC.Dates = new DateTime[ODNodeList.Count];

				for(int i=0; i<ODNodeList.Count; i++)
                    OC.Dates[i] = XmlConvert.ToDateTime(ODNodeList[i].Attributes[@"Date"].Value);
				
				OffTimeCalendars.Add(OC.CalendarId, OC);
			}

			return OffTimeCalendars;
		}
	}
}
