/*
 * Converts plan alerts into a PlanAlerts XML document in the configured namespace, with one
 * PlanAlert element per alert. The bytes are written through an XmlTextWriter over a MemoryStream
 * using the windows-1254 code page, then decoded into the returned string. After that they are
 * validated against the schema at SchemaUri plus the namespace. The validation result is exposed
 * through IsValidXml, and errors are logged rather than raised, so callers check IsValidXml after
 * ConvertToXml. CreateTestData returns five capacity-constraint work order alerts that differ only
 * in SourceId.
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
	/// <summary>
	/// PlanAlert, XML'de PlanAlertsxml olarak kaydedilmiştir
	/// PlanAlert nesnelerini Planner'a gönderilecek XML'e dönüştürür
	/// </summary>
	public class PlanAlertConverter
	{
		public bool IsValidXml
		{
			get { return isValidXml; }
		}
		private bool isValidXml = false;
		private InstanceContextInfo processorContextInfo = null;

		public PlanAlertConverter(InstanceContextInfo processorContextInfo)
		{
			this.processorContextInfo = processorContextInfo;
		}

		public PlanAlert[] CreateTestData () 
		{
			PlanAlert [] data = new PlanAlert[5]; 
			for(int cnt = 0; cnt < data.Length; cnt++)
			{
				data[cnt] = new PlanAlert();
				data[cnt].AlertSource		= AlertSourceType.WorkOrderAlert;
				data[cnt].MaterialId		= "zn9939kkk1";
				data[cnt].SourceId			= cnt.ToString();
				data[cnt].Quantity			= 500.343;
				data[cnt].ViolatedConstraint= ViolatedConstraintType.CapacityConstraint;
				// Convert.ToDateTime parses this text with the current thread culture, so the
				// resulting day and month depend on that culture's date order.
				data[cnt].ViolationTime		= Convert.ToDateTime("20-05-2005");
				data[cnt].Description		= "deneme";	
			}
			return data;
		}
		
		public string ConvertToXml(PlanAlert[] planAlertData)
		{	
			NumberFormatInfo customNumbers = NumberFormatInfo.InvariantInfo;
		
			XmlTextWriter xmlTextWriter = null;
			string xmlData				= null;
			
			MemoryStream memStream		= null;

			try
			{
				string planAlertNamespace		= ProcessorConfigurationView.GetNamespaceData("PlanAlerts").Schema;
				string planAlertSchemaUri		= ProcessorConfigurationView.GetProcessorSettings().SchemaUri;

				memStream		= new MemoryStream();
				xmlTextWriter	= new XmlTextWriter(memStream, System.Text.Encoding.GetEncoding("windows-1254"));
				
				xmlTextWriter.WriteStartDocument();
				xmlTextWriter.Formatting = Formatting.Indented;
				xmlTextWriter.Indentation = 0;
		
				xmlTextWriter.WriteStartElement("PlanAlerts", planAlertNamespace);

				if (planAlertData != null && planAlertData.Length > 0)
				{
					foreach(PlanAlert erData in planAlertData)
					{
						xmlTextWriter.WriteStartElement("PlanAlert");					
						xmlTextWriter.WriteAttributeString("AlertType", erData.AlertSource.ToString());
						xmlTextWriter.WriteAttributeString("ConstraintType", erData.ViolatedConstraint.ToString());
						// Only SourceId is treated as optional. MaterialId and Description are
						// dereferenced through ToString, so a null in either ends the conversion
						// with an exception.
						if (erData.SourceId != null)
							xmlTextWriter.WriteAttributeString("SourceId", erData.SourceId.ToString());

						// Japanese Date Format. Yil-Ay-Gun
						string violTime = erData.ViolationTime.ToString("yyyy-MM-ddHH:mm:ss", CultureInfo.InvariantCulture); // japanese format because it has timestamp value in xml
						// Index 10 falls just after the yyyy-MM-dd part, so inserting T there
						// turns the joined text into the yyyy-MM-ddTHH:mm:ss shape.
						violTime = violTime.Insert(10,"T");
						xmlTextWriter.WriteAttributeString("ViolationTime", violTime);
						xmlTextWriter.WriteAttributeString("MaterialId", erData.MaterialId.ToString());
						// Quantity is rounded and then written with invariant formatting, which
						// keeps a dot as the decimal separator.
						xmlTextWriter.WriteAttributeString("Quantity", Common.RoundDoubleValue(erData.Quantity).ToString(NumberFormatInfo.InvariantInfo));
						xmlTextWriter.WriteAttributeString("Description", erData.Description.ToString());
						xmlTextWriter.WriteEndElement();
					}
				}

				xmlTextWriter.WriteEndElement();
				// WriteEndDocument closes any element still open and ends the document before the
				// buffered output is flushed into the stream.
				xmlTextWriter.WriteEndDocument();
				xmlTextWriter.Flush();
								
				xmlData = System.Text.Encoding.GetEncoding("windows-1254").GetString(memStream.ToArray());

				XmlValidator xmlValidator	= new XmlValidator(memStream, planAlertNamespace, (planAlertSchemaUri + planAlertNamespace));
				xmlValidator.ProcessorContextInfo = processorContextInfo;
				xmlValidator.Validate();

				if(xmlValidator.ErrorCount == 0)
					this.isValidXml = true;				
				else
				{
					this.isValidXml = false;
					xmlValidator.LogValidationErrors();
				}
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
	}
}
