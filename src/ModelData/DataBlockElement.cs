namespace MideVio.Neo.ModelData
{
	/// <summary>
	/// One block of the signed data file: its name, its offset from the start of the file and
	/// its length, both in bytes. A struct, so an unfilled array entry has a null BlockName.
	/// </summary>
	public struct DataBlockElement
	{
		public string BlockName { get; set; }
		public int StartPosition { get; set; }
		public int Length { get; set; }
	}
}
