/*
 * Serializes an array of data integrity alerts into an XML string. The root is DataIntegrityAlerts
 * in the configured namespace, with one DataIntegrityAlert element per alert. The bytes are then
 * validated against the schema found at the settings' SchemaUri joined with that namespace. The
 * document is built in a MemoryStream through an XmlTextWriter using the windows-1254 code page,
 * and the same code page turns the bytes back into the returned string. Validation failures are
 * logged and recorded in IsValidXml rather than thrown, so callers read IsValidXml after
 * ConvertToXml to learn whether the returned XML passed.
 */
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

using MideVio.Neo.ModelData;
using MideVio.Neo.SharedLibrary;

namespace MideVio.Neo.ModelDataBuilderXML
{
	public class DataIntegrityAlertConverter
	{
		public bool IsValidXml
		{
			get { return isValidXml; }
		}
		/// <summary>
		/// Holds the outcome of the most recent ConvertToXml call; it stays false until the first
		/// call.
		/// </summary>
		private bool isValidXml = false;
		private InstanceContextInfo processorContextInfo = null;

		public DataIntegrityAlertConverter(InstanceContextInfo processorContextInfo)
		{
			this.processorContextInfo = processorContextInfo;
		}

		public string ConvertToXml(DataIntegrityAlert[] integrityData)
		{	
			NumberFormatInfo customNumbers = NumberFormatInfo.InvariantInfo;
		
			MemoryStream memStream		= null;
			XmlTextWriter xmlTextWriter = null;
			string xmlData				= null;

			string DIAlertNamespace		= ProcessorConfigurationView.GetNamespaceData("DataIntegrityAlerts").Schema;
			string DIAlertSchemaUri		= ProcessorConfigurationView.GetProcessorSettings().SchemaUri;
		
			try
			{
				memStream = new MemoryStream();
				xmlTextWriter = new XmlTextWriter(memStream, System.Text.Encoding.GetEncoding("windows-1254"));

				xmlTextWriter.WriteStartDocument();
				xmlTextWriter.Formatting = Formatting.Indented;
				xmlTextWriter.Indentation = 0;
		
				xmlTextWriter.WriteStartElement("DataIntegrityAlerts", DIAlertNamespace);

				// A null or empty array still yields a document with an empty DataIntegrityAlerts
				// root element.
				if (integrityData != null && integrityData.Length > 0)
				{
					foreach (DataIntegrityAlert integrityAlert in integrityData)
					{
						xmlTextWriter.WriteStartElement("DataIntegrityAlert");
					
						xmlTextWriter.WriteAttributeString("MessageCode", integrityAlert.MessageCode.ToString());
						xmlTextWriter.WriteAttributeString("Message", integrityAlert.Message);
						xmlTextWriter.WriteAttributeString("AlertSourceType", integrityAlert.SourceType.ToString());
						
						// SourceId is left out entirely when null, while the remaining attributes
						// are written for every alert.
						if (integrityAlert.SourceId != null)
							xmlTextWriter.WriteAttributeString("SourceId", integrityAlert.SourceId);
						
						xmlTextWriter.WriteAttributeString("AlertSeverityType", integrityAlert.Severity.ToString());
						xmlTextWriter.WriteEndElement();
					}
				}

				xmlTextWriter.WriteEndElement();

				xmlTextWriter.Flush();
		
				XmlValidator myXmlValidator	= new XmlValidator(memStream, DIAlertNamespace, (DIAlertSchemaUri + DIAlertNamespace));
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
	}
}
