/*
 * Declares an ICodeEntity contract that adds only a settable Description string.
 */
namespace GalmeVio.Domain
{
    public interface IServiceNote : ICodeEntity {
		string Description { get; set; }
	}
}
