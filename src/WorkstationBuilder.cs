/*
 * Reads a workstation XML stream and builds a Hashtable of Workstation objects keyed by their WsID
 * attribute. For each WorkStation element, it fills the capacity flag, time scale, operation
 * formula and schedule flag from attributes. It then gathers Machine, SGMatrixEntry and ShiftList
 * descendants into machines with capacities and resource ids, a setup group transition list, and a
 * shift calendar keyed by start time. Optional attributes fall back to defaults, including the
 * idle setup group id from processor settings. A missing required attribute makes the attribute
 * lookup return null and the read fail.
 */
using System;
using System.Collections;
using MideVio.Neo.ModelData;
using System.IO;
using System.Xml;

namespace MideVio.Neo.ModelDataBuilderXML
{
	/// <summary>
	/// Workstation, XML'de 'Workstations.xml' olarak kaydedilmiştir.
	///	Bu sınıf:
	///	-Plan ekranında çağrılır
	///	-Planner ile Neo arasındaki haberleşme sırasında çağrılır
	///		XML içerisindeki iş merkezi bilgilerini Workstation modeli nesnelerine dönüştürür.
	/// </summary>
	public class WorkstationBuilder
	{
		/// <summary>
		/// Kurucu metot
		/// </summary>
		public WorkstationBuilder()
		{
		}

		/// <summary>
		/// Xml stream'den Workstation nesneleri oluşturup bunları kapsayan Hashtable'i döndüren metot
		/// </summary>
		/// <param name="xmlStream">Kaynak Workstation XML Stream</param>
		/// <returns><wsId, Workstation> şeklinde key-value pair'lerden oluşan Hashtable instance'ı</returns>
		public Hashtable CreateWorkstations(Stream xmlStream)
		{	
			// Metodun geri dönüş değeri
			Hashtable hash = new Hashtable();

			XmlDocument doc = new XmlDocument();
			doc.Load(xmlStream);

			XmlElement root = doc.DocumentElement;
			// GetElementsByTagName searches all descendants and matches names case-sensitively, so
			// WorkStation elements at any depth are read, but elements named with different casing
			// are not.
			XmlNodeList wsList = root.GetElementsByTagName("WorkStation");
			
			
			// Read once before the loop, and used for every machine that lacks a CurSetupGrID
			// attribute.
			string defaultSGId = SharedLibrary.ProcessorConfigurationView.GetProcessorSettings().IdleSetupGroupId;
			foreach (XmlNode wsNode in wsList)
			{	
				Workstation ws = new Workstation();				
				ws.WorkstationId = wsNode.Attributes["WsID"].Value;
				ws.IsLimitedCapacity = XmlConvert.ToBoolean(wsNode.Attributes["IsLimited"].Value);
				ws.TimeScale		 = XmlConvert.ToInt32(wsNode.Attributes["TimeScale"].Value);

				// A missing OpFormula means ProportionalToQty. A value matching neither known name
				// leaves OperationFormula as the new Workstation object had it.
				if(wsNode.Attributes["OpFormula"]==null)
					ws.OperationFormula = OperationFormulaType.ProportionalToQty;
				else
				{
					string opFormulaType = wsNode.Attributes["OpFormula"].Value;
					if(opFormulaType.Equals("ProportionalToQty"))
						ws.OperationFormula = OperationFormulaType.ProportionalToQty;
					else if(opFormulaType.Equals("FixedDuration"))
						ws.OperationFormula = OperationFormulaType.FixedDuration;
				}


				// A workstation is scheduled unless IsScheduled is present and parses as false;
				// XmlConvert.ToBoolean accepts true, false, 1 and 0.
				if(wsNode.Attributes["IsScheduled"]==null)
					ws.IsIncludedInSchedule = true;
				else
					ws.IsIncludedInSchedule = XmlConvert.ToBoolean(wsNode.Attributes["IsScheduled"].Value);
                
				
				// This is a descendant search, so Machine elements nested anywhere under this
				// workstation are counted, and the array is sized to that count before it is
				// filled.
				XmlNodeList machineList = ((XmlElement)wsNode).GetElementsByTagName("Machine");
				ws.Machines = new Machine[machineList.Count];

				int j;
				XmlNode machineNode;
				Machine machine;


				XmlNodeList capacityList;
				Capacity capacity;
				XmlNodeList resourceList;
				for (j = 0; j < machineList.Count; j++)
				{					
					machineNode = machineList[j];
					machine = new Machine();

					machine.MachineId = machineNode.Attributes["MachineId"].Value;
					machine.CurrentSetupGroupId = (machineNode.Attributes["CurSetupGrID"] != null) ? machineNode.Attributes["CurSetupGrID"].Value : defaultSGId;

					// Capacity and CurResourceDetailID are also descendant searches, scoped to the
					// current machine element.
					capacityList = ((XmlElement)machineNode).GetElementsByTagName("Capacity");
					machine.Capacities = new Capacity[capacityList.Count];
                    
					for (int k = 0; k < capacityList.Count; k++)
					{
						capacity = new Capacity();

						capacity.CapacityCount = XmlConvert.ToInt32(capacityList[k].Attributes["Cnt"].Value);
						capacity.SwitchTime    = XmlConvert.ToInt32(capacityList[k].Attributes["SwitchTime"].Value);

						machine.Capacities[k] = capacity;
					}
                    
					resourceList = ((XmlElement)machineNode).GetElementsByTagName("CurResourceDetailID");
					machine.CurrentResourceDetailIds = new string[resourceList.Count];

					for (int k = 0; k < resourceList.Count; k++) 
					{
						machine.CurrentResourceDetailIds[k] = resourceList[k].InnerText;
					}

					ws.Machines[j] = machine;
				}

				XmlNodeList transitionTimeList = ((XmlElement)wsNode).GetElementsByTagName("SGMatrixEntry");
				ws.SetupGroupMatrixEntries = new SetupGroupMatrixEntry[transitionTimeList.Count];

				XmlNode tranTimeNode;
				SetupGroupMatrixEntry tranTime;
				for (j = 0; j < transitionTimeList.Count; j++)
				{					
					tranTimeNode = transitionTimeList[j];
					tranTime = new SetupGroupMatrixEntry();

					tranTime.SetupGroupIdBefore		= tranTimeNode.Attributes["SGIDBefore"].Value;
					tranTime.SetupGroupIdAfter		= tranTimeNode.Attributes["SGIDAfter"].Value;
					tranTime.TransitionDuration		= XmlConvert.ToInt32(tranTimeNode.Attributes["TransTime"].Value);

					ws.SetupGroupMatrixEntries[j] = tranTime;
				}


				XmlNodeList shiftList = ((XmlElement)wsNode).GetElementsByTagName("ShiftList");
				// Keys are the integer StartTime values, so two ShiftList elements with the same
				// StartTime make Hashtable.Add throw an ArgumentException.
				ws.ShiftCalendar = new Hashtable(shiftList.Count);
				for (j = 0; j < shiftList.Count; j++)
				{					
					int startTime = XmlConvert.ToInt32(shiftList[j].Attributes["StartTime"].Value);

					XmlNodeList shifts = ((XmlElement)shiftList[j]).GetElementsByTagName("Shift");
					WorkstationShift[] wsShifts = new WorkstationShift[shifts.Count];

					for (int k = 0; k < shifts.Count; k++)
					{
						wsShifts[k] = new WorkstationShift();
						wsShifts[k].ShiftId = shifts[k].Attributes["ShiftId"].Value;
						
						// Efficiency defaults to 1 when absent. Otherwise XmlConvert parses it
						// with a dot as the decimal separator, so 0.85 reads as eighty-five
						// percent.
						if(shifts[k].Attributes["Efficiency"]==null)
							wsShifts[k].EfficiencyRate = 1;
						else
							wsShifts[k].EfficiencyRate = XmlConvert.ToDouble(shifts[k].Attributes["Efficiency"].Value);
					}
				
					ws.ShiftCalendar.Add(startTime, wsShifts);
				}

				// A repeated WsID makes Hashtable.Add throw, which abandons the whole read and
				// returns no partial table.
				hash.Add(ws.WorkstationId, ws);
			}

			return hash;
		}
	}
}
