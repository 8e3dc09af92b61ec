/*
 * Declares a coded bulk update item with an entity type, a list of IBulkUpdateField entries and a
 * SavedSearch.
 */
using System.Collections.Generic;
using GalmeVio.Model;

namespace GalmeVio.Domain
{
	public interface IBulkUpdateItem : ICodeEntity
	{
		G.Entities Type { get; set; }
		string Description { get; set; }
		List<IBulkUpdateField> FieldList { get; set; }
		/// <summary>
		/// Four methods return field sequences grouped as mandatory, optional, hidden and fixed.
		/// </summary>
		IEnumerable<IBulkUpdateField> GetFieldsMandatory();
		IEnumerable<IBulkUpdateField> GetFieldsOptional();
		IEnumerable<IBulkUpdateField> GetFieldsHidden();
		IEnumerable<IBulkUpdateField> GetFieldsFixed();
		SavedSearch Search { get; set; }
	}
}
