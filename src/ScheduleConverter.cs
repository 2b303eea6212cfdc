/*
 * Turns an array of planned schedules into an XML document, with one Schedule element per entry
 * and optional Resources, OpMaterials and Sections children, and checks the result against the
 * schema configured for PlannedSchedule. ConvertToXml writes into an in-memory windows-1254
 * stream, hands that stream to XmlValidator, stores the outcome in a field and returns the bytes
 * decoded back into a string. IsValidXml reports that outcome, so it is only meaningful after
 * ConvertToXml has run; PlanDataWriter passes it as the argument after the ConvertToXml call, and
 * C# evaluates arguments left to right. CreateTestData builds sample input and does not touch the
 * conversion state.
 */
using System;
using MideVio.Neo.ModelData;
using System.Xml;
using System.Globalization;
using System.IO;
using System.Text;
using MideVio.Neo.SharedLibrary;

namespace MideVio.Neo.ModelDataBuilderXML
{
	/// <summary>
	/// Converts ModelData's Schedule[] to its XML counterpart
	/// </summary>
	public class ScheduleConverter
	{
		/// <summary>
		/// Result of the most recent ConvertToXml validation; false before any call.
		/// </summary>
		public bool IsValidXml
		{
			get
			{
				return this.isValidXml;
			}
		}

		private bool isValidXml = false;
		private InstanceContextInfo processorContextInfo = null;

		/// <summary>
		/// The context is kept only to hand to XmlValidator, so error logging runs under the
		/// caller's context.
		/// </summary>
		public ScheduleConverter(InstanceContextInfo processorContextInfo)
		{
			this.processorContextInfo = processorContextInfo;
		}
		
		/// <summary>
		///  Method to convert the data into XML and validate it
		/// </summary>
		public string ConvertToXml(Schedule[] scheduleData)
		{
			//Get the numeric info format
			NumberFormatInfo nfi = NumberFormatInfo.InvariantInfo;

			// Declared outside the try so the finally block can close whatever was opened before
			// an exception.
			MemoryStream memStream = null;
			XmlTextWriter xmlWriter = null;
			string resultXml = null;
            // The configured schema name serves both as the root element's namespace and, appended
            // to the schema URI, as the schema location for validation.
            string localName = ProcessorConfigurationView.GetNamespaceData("PlannedSchedule").Schema;
            string nsUri = ProcessorConfigurationView.GetProcessorSettings().SchemaUri;
            string compCode = ProcessorConfigurationView.GetProcessorSettings().CompanyInfo.CompanyCode;
			try
			{
				memStream = new MemoryStream();
				// The writer's encoding is named in the XML declaration, and the same code page is
				// used to decode the bytes at the end so characters round-trip.
				xmlWriter = new XmlTextWriter(memStream,Encoding.GetEncoding("windows-1254"));

				xmlWriter.WriteStartDocument();
				// Indented with an indentation of zero puts each element on its own line without
				// leading spaces.
				xmlWriter.Formatting = Formatting.Indented;
				xmlWriter.Indentation = 0;

				//write root element
				xmlWriter.WriteStartElement("PlannedSchedule",localName);

				//write plan data
				if (scheduleData != null && scheduleData.Length > 0)
				{
					// A null or empty array still produces a valid empty PlannedSchedule root.
					foreach (Schedule oneSchedule in scheduleData)
					{
						//write one schedule
						xmlWriter.WriteStartElement("Schedule");
						xmlWriter.WriteAttributeString("MachineId", oneSchedule.MachineId);
						// MaterialId and WorkOrderId are optional attributes and are left out when
						// null; MachineId, OpId and the four times are always written.
						if(oneSchedule.MaterialId != null)
                            xmlWriter.WriteAttributeString("MaterialId", oneSchedule.MaterialId);
						xmlWriter.WriteAttributeString("OpId", oneSchedule.OperationId);
                        xmlWriter.WriteAttributeString("Quantity", MideVio.Neo.SharedLibrary.Common.RoundDoubleValue(oneSchedule.Quantity).ToString(NumberFormatInfo.InvariantInfo));

                        // The format has no separator between date and time, and inserting "T" at
                        // index 10 gives the ISO form, e.g. "2005-05-2014:30:00" becomes
                        // "2005-05-20T14:30:00".
                        string time = oneSchedule.SetupStartTime.ToString("yyyy-MM-ddHH:mm:ss", CultureInfo.InvariantCulture);
						time = time.Insert(10,"T");
						xmlWriter.WriteAttributeString("SetupStartTime", time);

						time = oneSchedule.SetupEndTime.ToString("yyyy-MM-ddHH:mm:ss", CultureInfo.InvariantCulture);
						time = time.Insert(10,"T");
						xmlWriter.WriteAttributeString("SetupEndTime", time);

						time = oneSchedule.OperationStartTime.ToString("yyyy-MM-ddHH:mm:ss", CultureInfo.InvariantCulture);
						time = time.Insert(10,"T");
						xmlWriter.WriteAttributeString("OpStartTime", time);

						time = oneSchedule.OperationEndTime.ToString("yyyy-MM-ddHH:mm:ss", CultureInfo.InvariantCulture);
						time = time.Insert(10,"T");
						xmlWriter.WriteAttributeString("OpEndTime", time);

						if(oneSchedule.WorkOrderId != null)
							xmlWriter.WriteAttributeString("WorkOrderID", oneSchedule.WorkOrderId);

						//write one schedule's resource details
						if (oneSchedule.ResourceDetails != null && oneSchedule.ResourceDetails.Length > 0)
						{
							//start resources
							xmlWriter.WriteStartElement("Resources");
							// Each resource detail string becomes its own ResDetail element
							// carrying only the ResDetailId attribute.
							for (int resIndex=0; resIndex < oneSchedule.ResourceDetails.Length; resIndex++)
							{
								xmlWriter.WriteStartElement("ResDetail");
								xmlWriter.WriteAttributeString("ResDetailId", oneSchedule.ResourceDetails[resIndex]);
								xmlWriter.WriteEndElement();
							}
							//end resources
							xmlWriter.WriteEndElement();
						}

						//write one schedule's input materials
						if (oneSchedule.InputMaterials != null && oneSchedule.InputMaterials.Length > 0)
						{
							//start Op Materials
							xmlWriter.WriteStartElement("OpMaterials");
							// Quantities go through RoundDoubleValue and invariant formatting so
							// the decimal separator is always a period, whatever the machine
							// culture.
							for (int inpMatIndex=0; inpMatIndex < oneSchedule.InputMaterials.Length; inpMatIndex++)
							{
								xmlWriter.WriteStartElement("OpMaterial");
                                xmlWriter.WriteAttributeString("MaterialID", oneSchedule.InputMaterials[inpMatIndex].MaterialId);
                                xmlWriter.WriteAttributeString("Qty", MideVio.Neo.SharedLibrary.Common.RoundDoubleValue(oneSchedule.InputMaterials[inpMatIndex].Quantity).ToString(NumberFormatInfo.InvariantInfo));
								xmlWriter.WriteEndElement();
							}
							//end Op Materials
							xmlWriter.WriteEndElement();
						}

						//write one schedule's sections
						if (oneSchedule.Sections != null && oneSchedule.Sections.Length > 0)
						{
							//start Sections
							xmlWriter.WriteStartElement("Sections");
							for (int secIndex=0; secIndex < oneSchedule.Sections.Length; secIndex++)
							{
								xmlWriter.WriteStartElement("Section");

                                xmlWriter.WriteAttributeString("Qty", MideVio.Neo.SharedLibrary.Common.RoundDoubleValue(oneSchedule.Sections[secIndex].Quantity).ToString(NumberFormatInfo.InvariantInfo));

                                // Section setup times are optional: DateTime.MinValue marks an
                                // unset value and the attribute is omitted, while operation times
                                // are always written.
                                if(!oneSchedule.Sections[secIndex].SetupStartTime.Equals(DateTime.MinValue))
                                {
                                    time = oneSchedule.Sections[secIndex].SetupStartTime.ToString("yyyy-MM-ddHH:mm:ss", CultureInfo.InvariantCulture);
								    time = time.Insert(10,"T");
									xmlWriter.WriteAttributeString("SetupStartTime", time);
                                }

                                if(!oneSchedule.Sections[secIndex].SetupEndTime.Equals(DateTime.MinValue))
                                {
                                    time = oneSchedule.Sections[secIndex].SetupEndTime.ToString("yyyy-MM-ddHH:mm:ss", CultureInfo.InvariantCulture);
								    time = time.Insert(10,"T");
									xmlWriter.WriteAttributeString("SetupEndTime", time);
                                }

                                time = oneSchedule.Sections[secIndex].OperationStartTime.ToString("yyyy-MM-ddHH:mm:ss", CultureInfo.InvariantCulture);
                                time = time.Insert(10,"T");
                                xmlWriter.WriteAttributeString("OpStartTime", time);

                                time = oneSchedule.Sections[secIndex].OperationEndTime.ToString("yyyy-MM-ddHH:mm:ss", CultureInfo.InvariantCulture);
                                time = time.Insert(10,"T");
                                xmlWriter.WriteAttributeString("OpEndTime", time);

                                // The else pairs with the inner if: a null CustomerId writes
                                // nothing, one equal to the configured company code writes an
                                // empty CustomerId, and any other value is written as is.
                                if(oneSchedule.Sections[secIndex].CustomerId != null)
                                    if(oneSchedule.Sections[secIndex].CustomerId.Equals(compCode))
                                        xmlWriter.WriteAttributeString("CustomerId", "");
                                    else
                                        xmlWriter.WriteAttributeString("CustomerId", oneSchedule.Sections[secIndex].CustomerId);

                                if(oneSchedule.Sections[secIndex].CustomerOrderId != null)
                                    xmlWriter.WriteAttributeString("CustomerOrderId", oneSchedule.Sections[secIndex].CustomerOrderId);

                                xmlWriter.WriteAttributeString("WORouteId", oneSchedule.Sections[secIndex].WorkOrderRoute);

								xmlWriter.WriteEndElement();
							}
							//end Sections
							xmlWriter.WriteEndElement();
						}

						//end one schedule
						xmlWriter.WriteEndElement();
					}
				}
				//end root element
				xmlWriter.WriteEndElement();
				// Flushing pushes buffered output into memStream before the validator and ToArray
				// read it.
				xmlWriter.Flush();

				// validate the xml created
				XmlValidator xmlValidator = new XmlValidator(memStream, localName, (nsUri + localName));
				xmlValidator.ProcessorContextInfo = this.processorContextInfo;
				xmlValidator.Validate();
				// Any validation error marks the XML invalid and logs the errors, but the XML is
				// still returned so the caller can decide what to do.
				if (xmlValidator.ErrorCount > 0)
				{
					xmlValidator.LogValidationErrors();
					isValidXml = false;
				}
				else
					isValidXml = true;


				// ToArray copies the whole buffer regardless of the stream position the validator
				// left.
				resultXml = Encoding.GetEncoding("windows-1254").GetString(memStream.ToArray());
			}
			finally
			{
				// Closing in finally releases the writer and stream even when configuration
				// lookup, writing or validation throws.
				if (xmlWriter != null)
					xmlWriter.Close();
				if (memStream != null)
					memStream.Close();
			}
			return resultXml;
		}

		/// <summary>
		///  Method to create an array of schedules for testing
		/// </summary>
		public Schedule[] CreateTestData()
		{
			// Builds 20 schedules whose times are offsets from DateTime.Now, read afresh for each
			// value; no Sections are set.
			int arraySize = 20;
			Schedule[] schedules = new Schedule[arraySize];

			Random rnd = new Random();

			for (int index = 0; index < arraySize; index++)
			{
				schedules[index] = new Schedule();
				schedules[index].MachineId = "Machine_" + index;
				schedules[index].MaterialId = "Material_" + index;
				schedules[index].OperationId = "Op_" + index;
				// For index 4: setup runs from now+40 to now+100 minutes and the operation from
				// now+100 to now+280.
				schedules[index].SetupStartTime = DateTime.Now.AddMinutes(index*10);
				schedules[index].SetupEndTime = DateTime.Now.AddMinutes(index*10+60);
				schedules[index].OperationStartTime = DateTime.Now.AddMinutes(index*10+60);
				schedules[index].OperationEndTime = DateTime.Now.AddMinutes(index*10+240);
				schedules[index].WorkOrderId = Convert.ToString(rnd.Next());
				// index%3 cycles 0, 1, 2 resource details and input materials; at index 0 both
				// arrays are empty, so ConvertToXml writes neither Resources nor OpMaterials.
				schedules[index].ResourceDetails = new string[index%3];
				for (int resIdx = 0; resIdx < index%3; resIdx++)
					schedules[index].ResourceDetails[resIdx] = Convert.ToString((resIdx+1)*100);
				schedules[index].InputMaterials = new ScheduleInputMaterial[index%3];
				for(int inpIdx=0; inpIdx < index%3; inpIdx++)
				{
					schedules[index].InputMaterials[inpIdx] = new ScheduleInputMaterial();
					schedules[index].InputMaterials[inpIdx].MaterialId = "Material_" + inpIdx;
					// The material ids restart at Material_0 in each schedule, so they repeat
					// across schedules.
					schedules[index].InputMaterials[inpIdx].Quantity = rnd.Next();
				}
			}
			return schedules;
		}
	}
}
