using System;
using System.Collections;
using MideVio.Neo.ModelData;
using System.IO;
using System.Xml;

namespace MideVio.Neo.ModelDataBuilderXML
{
	/// <summary>
	///     Supplier, XML'de '*FooNeo_Supplier.xml' olarak kaydedilmiştir.	
	///		Bu sınıf Planner'dan gelen XML'den bilgileri okur ve Supplier nesnelerini oluşturur
	///		Planner ile Neo arasındaki haberleşme sırasında çağrılır
	/// </summary>
	public class SupplierBuilder
	{
		/// <summary>
		/// Kurucu metot
		/// </summary>
		public SupplierBuilder()
		{
		}
        
		/// <summary>
		/// Xml stream'den Supplier nesneleri oluşturup bunları kapsayan Hashtable'i döndüren metot
		/// </summary>
		/// <param name="xmlStream">Kaynak Supplier XML Stream</param>
		/// <returns><supplierId, Supplier> şeklinde key-value pair'lerden oluşan Hashtable instance'ı</returns>
		public Hashtable CreateSuppliers(Stream xmlStream)
		{
			// Maps SupplierId to Supplier. A repeated SupplierId makes Hashtable.Add throw
			// ArgumentException and aborts the whole load.
			Hashtable hash = new Hashtable();
			
			XmlDocument doc = new XmlDocument();
			doc.Load(xmlStream);
            
			XmlElement root = doc.DocumentElement;
			// GetElementsByTagName searches all descendants, so Supplier elements at any depth are
			// read, in document order.
			XmlNodeList supplierList = root.GetElementsByTagName("Supplier");

			int periodCount;
            
			foreach (XmlNode supplierNode in supplierList)
			{				
				Supplier supplier = new Supplier();				

				// A missing attribute yields null from the indexer, so .Value throws
				// NullReferenceException; SupplierId and OffTimeCalendarId are required.
				supplier.SupplierId = supplierNode.Attributes["SupplierId"].Value;
				supplier.CalendarId = supplierNode.Attributes["OffTimeCalendarId"].Value;

				XmlNodeList loadPeriodList = ((XmlElement)supplierNode).GetElementsByTagName("LoadPeriod");
				if (loadPeriodList.Count > 0) 
				{
					supplier.DefaultLoadPeriod = new LoadPeriod();
					// Only the first LoadPeriod is used. "D", "W" and "M" map to daily, weekly and
					// monthly; any other code falls back to AbsoluteMinutes.
					string periodType = loadPeriodList.Item(0).Attributes["Type"].Value;
					if (periodType.Equals("D"))
						supplier.DefaultLoadPeriod.Type = PeriodType.DailyPeriod;
					else if (periodType.Equals("W"))
						supplier.DefaultLoadPeriod.Type = PeriodType.WeeklyPeriod;
					else if (periodType.Equals("M"))
						supplier.DefaultLoadPeriod.Type = PeriodType.MonthlyPeriod;
					else
						supplier.DefaultLoadPeriod.Type = PeriodType.AbsoluteMinutes;

					// Each child node of that LoadPeriod becomes one period entry in document
					// order, and its text must parse as an integer.
					periodCount = loadPeriodList.Item(0).ChildNodes.Count;
					supplier.DefaultLoadPeriod.Periods = new int[periodCount];
					for (int i = 0; i < periodCount; i++) 
					{
						supplier.DefaultLoadPeriod.Periods[i] = Convert.ToInt32(loadPeriodList.Item(0).ChildNodes.Item(i).InnerXml);
					}
				}
				loadPeriodList = null;
                
				hash.Add(supplier.SupplierId, supplier);
			}



			return hash;
		}
	}
}
