/*
 * Callers set ProcessorContextInfo and DataSourceName, call InitiateDataSource, and then pass each
 * block's GetData result to the matching Create method. CreateMaterials needs the Hashtable
 * returned by CreateSuppliers, so suppliers must be built first. Demands and location links come
 * back as arrays, and every other block as a Hashtable.
 */
using System.Collections;
using MideVio.Neo.SharedLibrary;

namespace MideVio.Neo.ModelData
{
	/// <summary>
	/// Reads the host's data source into model objects.
	/// </summary>
	public interface IModelDataBuilder
	{
		InstanceContextInfo ProcessorContextInfo { get; set; }
		object DataSourceName { get; set; }
		bool IsDataValid { get; }

		DataBlockElement[] GetDataBlockElements();
		void InitiateDataSource();
		object GetData(string blockName);

		Hashtable CreateCustomers(object data);
		Demand[] CreateDemands(object data);
		LocationLink[] CreateLocationLinks(object data);
		/// <summary>
		/// suppliers is the Hashtable from CreateSuppliers. The tests also pass an empty one.
		/// </summary>
		Hashtable CreateMaterials(object data, Hashtable suppliers);
		Hashtable CreateOffTimeCalendars(object data);
		Hashtable CreateOperations(object data);
		Hashtable CreatePlannedProductionOrders(object data);
		Hashtable CreateResources(object data);
		Hashtable CreateRoutes(object data);
		Hashtable CreateShifts(object data);
		Hashtable CreateSuppliers(object data);
		Hashtable CreateWorkstations(object data);
	}
}
