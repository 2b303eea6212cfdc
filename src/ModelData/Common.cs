namespace MideVio.Neo.ModelData
{
	public class Common
	{
		/// <summary>
		/// Returns the entry named blockName, or an empty entry when there is none.
		/// </summary>
		public static DataBlockElement FindElement(DataBlockElement[] elements, string blockName)
		{
			foreach (DataBlockElement element in elements)
			{
				if (element.BlockName == blockName)
					return element;
			}
			return new DataBlockElement();
		}
	}
}
