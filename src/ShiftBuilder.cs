/*
 * Builds Shift objects keyed by ShiftId from Shift elements, with optional break periods read from
 * the first child. Start and end times stay as raw attribute text, and nothing here parses or
 * checks them.
 */
using System.IO;
using System.Xml;
using System.Collections;
using MideVio.Neo.ModelData;

namespace MideVio.Neo.ModelDataBuilderXML
{
	public class ShiftBuilder
	{
		public ShiftBuilder()
		{
		}

        public Hashtable CreateShifts(Stream xmlStream)
        {
            Hashtable returnShifts = new Hashtable();

            //Load data from stream
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(xmlStream);

            XmlElement docElement = xmlDoc.DocumentElement;

            XmlNodeList shiftNodeList = docElement.GetElementsByTagName(@"Shift");

            foreach (XmlNode shiftNode in shiftNodeList)
            {
                Shift addedShift = new Shift();

                // Attribute lookup is case-sensitive, so this block must spell the name ShiftId
                // rather than the ID form used by the other blocks.
                addedShift.ShiftId = shiftNode.Attributes[@"ShiftId"].Value;
                addedShift.StartTime = shiftNode.Attributes[@"StartTime"].Value;
                addedShift.EndTime = shiftNode.Attributes[@"EndTime"].Value;

                // Any child node counts. When one exists, its own children are read as breaks, and
                // each must carry StartTime and EndTime. A shift with no child nodes leaves Breaks
                // unassigned.
                int breakNodeCount = shiftNode.ChildNodes.Count;

                if (breakNodeCount > 0)
                {
                    int breakCount = shiftNode.FirstChild.ChildNodes.Count;
                    addedShift.Breaks = new Break[breakCount];

                    for (int i = 0; i < breakCount; i++)
                    {
                        addedShift.Breaks[i] = new Break();
                        addedShift.Breaks[i].StartTime = shiftNode.FirstChild.ChildNodes[i].Attributes[@"StartTime"].Value;
                        addedShift.Breaks[i].EndTime = shiftNode.FirstChild.ChildNodes[i].Attributes[@"EndTime"].Value;
                    }
                }

                // A repeated ShiftId makes Add throw ArgumentException.
                returnShifts.Add(addedShift.ShiftId, addedShift);
            }

            return returnShifts;
        }
	}
}
