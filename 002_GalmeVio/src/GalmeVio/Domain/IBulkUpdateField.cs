/*
 * Declares settings for one bulk update field: mapped field and property names, aliases, a field
 * type, fixed, blank-allowed and include flags, UI hints including a runtime Type, and an object
 * default with a separate string one.
 */
using System;

namespace GalmeVio.Domain
{
	public interface IBulkUpdateField
	{
		string MapField { get; set; }
		string Property { get; set; }
		string DescriptionFieldName { get; set; }
		string Alias { get; set; }
		string DescriptionAliase { get; set; }
		G.BulkUpdateFieldType FieldType { get; set; }
		bool IsFixed { get; set; }
		bool IsBlankAllowed { get; set; }
		object DefaultValue { get; set; }
		string UiClass { get; set; }
		string UiChildType { get; set; }
		Type UiUnderlyingType { get; set; }
		string TempDefaultValue { get; set; }
		bool IncludeField { get; set; }
	}
}
