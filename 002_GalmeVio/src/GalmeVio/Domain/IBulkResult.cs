/*
 * Declares a bulk outcome with its own Code rather than ICodeEntity, lists of entity codes and
 * errors, an entity type and an output path.
 */
using System.Collections.Generic;

namespace GalmeVio.Domain
{
	public interface IBulkResult
	{
		string Code { get; set; }
		List<string> EmtityCodes { get; set; }
		G.Entities EntityType { get; set; }
		List<string> Errors { get; set; }
		string OutputFullPath { get; set; }
	}
}
