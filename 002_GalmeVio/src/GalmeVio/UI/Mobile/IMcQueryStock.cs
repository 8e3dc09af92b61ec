/*
 * Stock query that adds person and person folder lists to the base.
 */
using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    public interface IMcQueryStock : IMcQueryBase
    {
        List<string> People { get; set; }
        List<string> PeopleFolders { get; set; }
    }
}
