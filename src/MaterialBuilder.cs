/*
 * Turns each Material element of an XML stream into a Material object and returns them in a
 * Hashtable keyed by material id. Required attributes are read directly and throw when they are
 * absent, while optional ones fall back to fixed defaults of 0, -1 or None. Supplier data comes
 * from the material's Suppliers and SupInfo descendants. A SupInfo with no child nodes takes the
 * DefaultLoadPeriod of the matching entry in the suppliers table passed in. Expected purchases
 * fill a missing customer order id or customer id from processor settings, which are read once per
 * call.
 */
using System;
using System.Xml;
using System.Collections;

using MideVio.Neo.ModelData;
using MideVio.Neo.SharedLibrary;
using MideVio.Neo.SharedLibrary.Configuration;

namespace MideVio.Neo.ModelDataBuilderXML
{
    /// <summary>
    /// Provides methods for converting XML based material objects to object in standard library
    /// </summary>
    public class MaterialBuilder
    {
        public MaterialBuilder()
        {
        }

        /// <summary>
        /// Converts XML Based material objects to objects in standard library
        /// </summary>
        /// <param name="xmlStream">input xml template</param>
        /// <returns>Materials in standard library</returns>
        public Hashtable CreateMaterials(System.IO.Stream xmlStream, Hashtable suppliers)
        {
            Hashtable ret = new Hashtable();

            // load XML file
            XmlDocument xmlDoc = new XmlDocument();
            // Clearing the resolver keeps Load from fetching any external DTD or entity that the
            // stream refers to.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlStream);

            // get configuration
            ProcessorSettings conf = ProcessorConfigurationView.GetProcessorSettings();

            // get document root
            XmlElement root = xmlDoc.DocumentElement;

            // get all materials
            XmlNodeList allMaterialNodes = root.GetElementsByTagName("Material");

            // convert all materials
            Material material;
            // allSupplierNodes is reused within each material: it first holds the Suppliers
            // elements and is then reassigned to the SupInfo elements.
            XmlNodeList allSupplierNodes, allExpectedPurchaseNodes;
            int i, j, k;
            string tmpPriority;
            int childNodeCount;
            XmlNode tmpLoadPeriod;
            foreach (XmlNode node in allMaterialNodes)
            {
                material = new Material();
                material.MaterialId = node.Attributes["MaterialID"].Value;
                // MaterialID, CurrentStock, IsTraceable, IsIntQty and PlanningType are required;
                // when one is missing the indexer returns null, reading Value throws, and nothing
                // is returned for the whole stream.
                material.CurrentStockQty = XmlConvert.ToDouble(node.Attributes["CurrentStock"].Value);
                material.IsTraceableOrders = XmlConvert.ToBoolean(node.Attributes["IsTraceable"].Value);
                material.IsIntegerQuantity = XmlConvert.ToBoolean(node.Attributes["IsIntQty"].Value);

                // MinLotSize defaults to 0 when it is absent, whereas MaxStockQty, OrderQty and
                // SafetyStockQty below default to -1.
                if (node.Attributes.GetNamedItem("MinLotSize") == null)
                    material.MinLotSize = 0;
                else
                    material.MinLotSize = XmlConvert.ToDouble(node.Attributes["MinLotSize"].Value);

                if (node.Attributes.GetNamedItem("MaxStockQty") == null)
                    material.MaxStockQty = -1;
                else
                    material.MaxStockQty = XmlConvert.ToDouble(node.Attributes["MaxStockQty"].Value);

                if (node.Attributes.GetNamedItem("OrderQty") == null)
                    material.OrderQty = -1;
                else
                    material.OrderQty = XmlConvert.ToDouble(node.Attributes["OrderQty"].Value);

                if (node.Attributes.GetNamedItem("SafetyStockQty") == null)
                    material.SafetyStockQty = -1;
                else
                    material.SafetyStockQty = XmlConvert.ToDouble(node.Attributes["SafetyStockQty"].Value);

                // ProductScrapRate defaults to 0 when it is absent.
                if (node.Attributes.GetNamedItem("ProductScrapRate") == null)
                    material.ProductScrapRate = 0;
                else
                    material.ProductScrapRate = XmlConvert.ToDouble(node.Attributes["ProductScrapRate"].Value);                    

                // Codes are matched case-sensitively; anything else, for example a lowercase
                // spelling of PBased, gives PlanningType.None.
                switch (node.Attributes["PlanningType"].Value)
                {
                    case "PBased":
                        material.PlanningType = PlanningType.PBased;
                        break;
                    case "CBased":
                        material.PlanningType = PlanningType.CBased;
                        break;
                    default:
                        material.PlanningType = PlanningType.None;
                        break;
                }

                // A missing MakeOrBuy attribute and an unrecognised code both give None; only M,
                // B, MThenB and BThenM map to the other four values.
                if (node.Attributes.GetNamedItem("MakeOrBuy") == null)
                    material.MakeOrBuy = MakeOrBuyType.None;
                else
                {
                    switch (node.Attributes["MakeOrBuy"].Value)
                    {
                        case "M":
                            material.MakeOrBuy = MakeOrBuyType.Make;
                            break;
                        case "B":
                            material.MakeOrBuy = MakeOrBuyType.Buy;
                            break;
                        case "MThenB":
                            material.MakeOrBuy = MakeOrBuyType.MakeThenBuy;
                            break;
                        case "BThenM":
                            material.MakeOrBuy = MakeOrBuyType.BuyThenMake;
                            break;
                        default:
                            material.MakeOrBuy = MakeOrBuyType.None;
                            break;
                    }
                }

                // GetElementsByTagName searches all descendants, not just direct children, and
                // only the first Suppliers element found supplies PurchasingType.
                allSupplierNodes = ((XmlElement)node).GetElementsByTagName("Suppliers");

                // When no Suppliers element exists, neither PurchasingPreference nor SupplyDetails
                // is assigned here, so both keep whatever the Material constructor gave them.
                if (allSupplierNodes.Count > 0)
                {
                    switch (allSupplierNodes[0].Attributes["PurchasingType"].Value)
                    {
                        case "Q":
                            material.PurchasingPreference = SupplierPreferenceType.QuotaBased;
                            break;
                        case "P":
                            material.PurchasingPreference = SupplierPreferenceType.Preferred;
                            break;
                        case "PC":
                            material.PurchasingPreference = SupplierPreferenceType.PreferredConditional;
                            break;
                        default:
                            material.PurchasingPreference = SupplierPreferenceType.None;
                            break;
                    }

                    // SupInfo elements are collected from the whole material subtree, not only
                    // from inside the first Suppliers element; the array gets one SupplyDetail per
                    // SupInfo, in document order.
                    allSupplierNodes = ((XmlElement)node).GetElementsByTagName("SupInfo");

                    material.SupplyDetails = new SupplyDetail[allSupplierNodes.Count];

                    for (i = 0; i < allSupplierNodes.Count; i++)
                    {
                        material.SupplyDetails[i] = new SupplyDetail();
                        material.SupplyDetails[i].SupplierId = allSupplierNodes[i].Attributes["SupplierId"].Value;

                        // MinOrderQty and PurchasingCost default to 0 when they are absent, while
                        // MaxOrderQty and PackQty default to -1. SupplierId and ProductionTime
                        // have no default.
                        if (allSupplierNodes[i].Attributes.GetNamedItem("MinOrderQty") == null)
                            material.SupplyDetails[i].MinOrderQty = 0;
                        else
                            material.SupplyDetails[i].MinOrderQty = XmlConvert.ToDouble(allSupplierNodes[i].Attributes["MinOrderQty"].Value);

                        if (allSupplierNodes[i].Attributes.GetNamedItem("MaxOrderQty") == null)
                            material.SupplyDetails[i].MaxOrderQty = -1;
                        else
                            material.SupplyDetails[i].MaxOrderQty = XmlConvert.ToDouble(allSupplierNodes[i].Attributes["MaxOrderQty"].Value);

                        if (allSupplierNodes[i].Attributes.GetNamedItem("PackQty") == null)
                            material.SupplyDetails[i].PackQty = -1;
                        else
                            material.SupplyDetails[i].PackQty = XmlConvert.ToDouble(allSupplierNodes[i].Attributes["PackQty"].Value);

                        if (allSupplierNodes[i].Attributes.GetNamedItem("PurchasingCost") == null)
                            material.SupplyDetails[i].PurchasingCost = 0;
                        else
                            material.SupplyDetails[i].PurchasingCost = XmlConvert.ToDouble(allSupplierNodes[i].Attributes["PurchasingCost"].Value);

                        // ProductionTime is required.
                        material.SupplyDetails[i].ProductionTime = XmlConvert.ToInt32(allSupplierNodes[i].Attributes["ProductionTime"].Value);

                        // PeekInterval is stored in TimeScale and defaults to 0; Quota also
                        // defaults to 0.
                        if (allSupplierNodes[i].Attributes.GetNamedItem("PeekInterval") == null)
                            material.SupplyDetails[i].TimeScale = 0;
                        else
                            material.SupplyDetails[i].TimeScale = XmlConvert.ToInt32(allSupplierNodes[i].Attributes["PeekInterval"].Value);

                        if (allSupplierNodes[i].Attributes.GetNamedItem("Quota") == null)
                            material.SupplyDetails[i].Quota = 0;
                        else
                            material.SupplyDetails[i].Quota = XmlConvert.ToDouble(allSupplierNodes[i].Attributes["Quota"].Value);

                        // A missing Priority and a name not defined in PriorityType both give
                        // NonCritical. IsDefined compares names case-sensitively, so a correct
                        // name in a different case also ends as NonCritical, even though Parse is
                        // told to ignore case.
                        if (allSupplierNodes[i].Attributes.GetNamedItem("Priority") == null)
                            material.SupplyDetails[i].Priority = PriorityType.NonCritical;
                        else
                        {
                            tmpPriority = allSupplierNodes[i].Attributes["Priority"].Value;
                            if (Enum.IsDefined(typeof(PriorityType), tmpPriority))
                                material.SupplyDetails[i].Priority = (PriorityType)Enum.Parse(typeof(PriorityType), tmpPriority, true);
                            else
                                material.SupplyDetails[i].Priority = PriorityType.NonCritical;
                        }

                        // Any kind of child node of SupInfo counts here, and the first one is read
                        // as the load period, which must carry a Type attribute.
                        childNodeCount = allSupplierNodes[i].ChildNodes.Count;
                        if (childNodeCount > 0)
                        {
                            material.SupplyDetails[i].LoadPeriod = new LoadPeriod();
                            tmpLoadPeriod = allSupplierNodes[i].ChildNodes[0];
                            // D, W and M map to Daily, Weekly and Monthly; any other code gives
                            // None.
                            switch (tmpLoadPeriod.Attributes["Type"].Value)
                            {
                                case "D":
                                    material.SupplyDetails[i].LoadPeriod.Type = PeriodType.Daily;
                                    break;
                                case "W":
                                    material.SupplyDetails[i].LoadPeriod.Type = PeriodType.Weekly;
                                    break;
                                case "M":
                                    material.SupplyDetails[i].LoadPeriod.Type = PeriodType.Monthly;
                                    break;
                                default:
                                    material.SupplyDetails[i].LoadPeriod.Type = PeriodType.None;
                                    break;
                            }

                            // Each child of the load period node adds one int, parsed from the
                            // value of its own first child; for example, two children holding 1
                            // and 3 give Periods {1, 3}. An empty child has a null FirstChild, so
                            // the read throws.
                            childNodeCount = tmpLoadPeriod.ChildNodes.Count;
                            material.SupplyDetails[i].LoadPeriod.Periods = new int[childNodeCount];
                            for (j = 0; j < childNodeCount; j++)
                                material.SupplyDetails[i].LoadPeriod.Periods[j] = XmlConvert.ToInt32(tmpLoadPeriod.ChildNodes[j].FirstChild.Value);
                        }
                        else
                        {
                            // get load period from the supplier, default value
                            Object supobj = suppliers[material.SupplyDetails[i].SupplierId];
                            // The Hashtable indexer returns null for a key that is not present, so
                            // a SupplierId missing from suppliers leaves LoadPeriod unset instead
                            // of failing.
                            if (supobj != null)
                            {
                                Supplier sup = (Supplier)supobj;
                                material.SupplyDetails[i].LoadPeriod = sup.DefaultLoadPeriod;
                            }

                        }                      
                    }
                }

                // ExpPurchase elements are also gathered from all descendants; with none,
                // ExpectedPurchases becomes an empty array rather than null.
                allExpectedPurchaseNodes = ((XmlElement)node).GetElementsByTagName("ExpPurchase");

                material.ExpectedPurchases = new ExpectedPurchase[allExpectedPurchaseNodes.Count];

                for (k = 0; k < allExpectedPurchaseNodes.Count; k++)
                {
                    material.ExpectedPurchases[k] = new ExpectedPurchase();
                    // Date, Qty, PurchaseOrderID and SupplierID are required on every expected
                    // purchase.
                    material.ExpectedPurchases[k].ExpectedDate = XmlConvert.ToDateTime(allExpectedPurchaseNodes[k].Attributes["Date"].Value);
                    material.ExpectedPurchases[k].ExpectedQuantity = XmlConvert.ToDouble(allExpectedPurchaseNodes[k].Attributes["Qty"].Value);

                    // A missing CustomerOrderID falls back to OrderIdForMakeToStock from the
                    // settings read before the loop.
                    if (allExpectedPurchaseNodes[k].Attributes.GetNamedItem("CustomerOrderID") == null)
                        material.ExpectedPurchases[k].CustomerOrderId = conf.OrderIdForMakeToStock;
                    else
                        material.ExpectedPurchases[k].CustomerOrderId = allExpectedPurchaseNodes[k].Attributes["CustomerOrderID"].Value;

                    material.ExpectedPurchases[k].PurchaseOrderId = allExpectedPurchaseNodes[k].Attributes["PurchaseOrderID"].Value;
                    material.ExpectedPurchases[k].SupplierId = allExpectedPurchaseNodes[k].Attributes["SupplierID"].Value;

                    // A missing CustomerID falls back to the company code from the same settings.
                    if (allExpectedPurchaseNodes[k].Attributes.GetNamedItem("CustomerID") == null)
                        material.ExpectedPurchases[k].CustomerId = conf.CompanyInfo.CompanyCode;
                    else
                        material.ExpectedPurchases[k].CustomerId = allExpectedPurchaseNodes[k].Attributes["CustomerID"].Value;
                }

                // Hashtable.Add throws ArgumentException for a second material with the same id,
                // so a duplicate stops the build instead of overwriting the earlier entry.
                ret.Add(material.MaterialId.ToString(), material);
            }

            return ret;
        }
    }
}
