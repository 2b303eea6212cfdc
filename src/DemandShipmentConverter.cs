/*
 * Turns demand shipments into a DemandShipments XML document in the configured namespace, with one
 * Shipment element per entry. It validates the document against the schema at SchemaUri plus that
 * namespace and returns the text decoded with the windows-1254 code page. The company code is read
 * from processor settings before writing, so shipments whose customer is the company itself get an
 * empty CustomerId. IsValidXml reflects the latest call and is meaningful only after ConvertToXml.
 * CreateTestData builds ten sample shipments for exercising the converter.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

using MideVio.Neo.ModelData;
using MideVio.Neo.SharedLibrary;
using Common = MideVio.Neo.SharedLibrary.Common;

namespace MideVio.Neo.ModelDataBuilderXML
{
	public class DemandShipmentConverter
	{
		public bool IsValidXml
		{
			get { return isValidXml; }
		}
		private bool isValidXml = false;
		private InstanceContextInfo processorContextInfo = null;

		public DemandShipmentConverter(InstanceContextInfo processorContextInfo)
		{
			this.processorContextInfo = processorContextInfo;
		}

		public string ConvertToXml(DemandShipment[] shipmentData)
		{	
			NumberFormatInfo customNumbers = NumberFormatInfo.InvariantInfo;
		
			MemoryStream memStream		= null;
			XmlTextWriter xmlTextWriter = null;
			string xmlData = null;

			string demandShipmentNamespace	= ProcessorConfigurationView.GetNamespaceData("DemandShipments").Schema;
			string demandShipmentSchemaUri	= ProcessorConfigurationView.GetProcessorSettings().SchemaUri;
			string companyCode				= ProcessorConfigurationView.GetProcessorSettings().CompanyInfo.CompanyCode;
			
			try
			{
				memStream = new MemoryStream();
				xmlTextWriter = new XmlTextWriter(memStream, System.Text.Encoding.GetEncoding("windows-1254"));

				xmlTextWriter.WriteStartDocument();
				xmlTextWriter.Formatting = Formatting.Indented;
				xmlTextWriter.Indentation = 0;
		
				xmlTextWriter.WriteStartElement("DemandShipments", demandShipmentNamespace);

				if (shipmentData != null && shipmentData.Length > 0)
				{
					foreach (DemandShipment shipment in shipmentData)
					{
						xmlTextWriter.WriteStartElement("Shipment");
					
						xmlTextWriter.WriteAttributeString("MaterialId", shipment.MaterialId);
						// Quantity goes through Common.RoundDoubleValue and invariant formatting,
						// so the decimal separator is a dot whatever the thread culture is.
						xmlTextWriter.WriteAttributeString("Quantity", Common.RoundDoubleValue(shipment.Quantity).ToString(NumberFormatInfo.InvariantInfo));
					
						// The format deliberately omits the date-time separator so that a T can be
						// inserted at index 10, right after the ten characters of yyyy-MM-dd,
						// which yields the yyyy-MM-ddTHH:mm:ss shape.
						string shipDate = shipment.ShipmentDate.ToString("yyyy-MM-ddHH:mm:ss", CultureInfo.InvariantCulture); // japanese format because it has timestamp value in xml
						shipDate = shipDate.Insert(10, "T");
						xmlTextWriter.WriteAttributeString("ShipmentDate", shipDate);

						// A null CustomerId omits the attribute, whereas a CustomerId equal to the
						// company code still writes the attribute, with an empty value.
						if (shipment.CustomerId != null)
						{
							// bizim kendi sevkiyatlarımız planner için önemli değil yüzbinlerin üstüne çıkıyor. Onun için plannera boş string gönderiyoyor
							if(shipment.CustomerId.Equals(companyCode))
								xmlTextWriter.WriteAttributeString("CustomerId", "");
							else
								xmlTextWriter.WriteAttributeString("CustomerId", shipment.CustomerId);
						}

						if (shipment.CustomerOrderId != null)
							xmlTextWriter.WriteAttributeString("CustomerOrderId", shipment.CustomerOrderId);

						xmlTextWriter.WriteEndElement();
					}
				}

				xmlTextWriter.WriteEndElement();
				xmlTextWriter.Flush();
		
				// The validator reads the same MemoryStream the writer filled, so the Flush above
				// has to come first for all written content to be in the stream.
				XmlValidator myXmlValidator	= new XmlValidator(memStream, demandShipmentNamespace, (demandShipmentSchemaUri + demandShipmentNamespace));
				myXmlValidator.ProcessorContextInfo = processorContextInfo;
				myXmlValidator.Validate();
				if (myXmlValidator.ErrorCount > 0)
				{
					myXmlValidator.LogValidationErrors();
					this.isValidXml = false;
				}
				else
					this.isValidXml = true;

				xmlData		= System.Text.Encoding.GetEncoding("windows-1254").GetString(memStream.ToArray());
			}
			finally
			{
				if (xmlTextWriter != null)
					xmlTextWriter.Close();

				if (memStream != null)
					memStream.Close();
			}

			return xmlData;
		}

		public DemandShipment[] CreateTestData () 
		{
			DemandShipment[] demandShipments = new DemandShipment[10];
			Random random = new Random();
			for (int i=0; i<demandShipments.Length; i++ ){
				DemandShipment shipment = new DemandShipment();
				shipment.CustomerId = "Customer"+ i;
				shipment.MaterialId = "Material" + i;
				// Random.Next(0,1000) gives whole quantities from 0 to 999. Every sample ships
				// five days from now and has no CustomerOrderId.
				shipment.Quantity   = random.Next(0,1000);
				shipment.ShipmentDate = DateTime.Now.AddDays(5);
				demandShipments[i] = shipment;
			}
			return demandShipments;
		}
	}
}
