using System;

namespace GalmeVio.Model
{
	/// <summary>
	/// An object to hold data about properties that are saved together in one update call
	/// </summary>
	[Serializable()]
	public class PropertyUpdateInfo
	{
		public object PropertyValue { get; set; }
		public string PropertyName { get; set; }
		public bool IsValid { get; set; }
		public bool IsMandatory { get; set; }

		public PropertyUpdateInfo()
		{
			// A new entry counts as valid until something sets IsValid to false. IsMandatory
			// starts as false.
			IsValid = true;
		}
	}
}
