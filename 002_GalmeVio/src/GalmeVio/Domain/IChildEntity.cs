/*
 * Declares a generic repository whose single member FindAll returns an IEnumerable of T.
 */
using System.Collections.Generic;

namespace GalmeVio.Domain
{
	public interface IChildEntityRepository<T>
	{
		IEnumerable<T> FindAll();
	}
}
