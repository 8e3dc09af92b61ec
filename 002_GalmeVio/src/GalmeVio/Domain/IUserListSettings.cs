using System;
using System.Collections.Generic;
using System.Linq;
using GalmeVio;
using GalmeVio.Model;

namespace GalmeVio.Domain
{
    /// <summary>
    /// Interface of the business object used to maintain a users list dataGridview column 
    /// settings. 
    /// This interface is required so that this list can be indirectly returned from the 
    /// PellerelDbOfflineController
    /// </summary>
    public interface IUserListSettings
    {
        string HcLogin { get; set; }
        /// <summary>
        /// With HcLogin and ColumMapMode, this identifies one settings entry.
        /// </summary>
        G.Entities Type  { get; set; }        
        int ColumMapMode  { get; set; }              
        int DataGridWidth { get; set; }
        List<UserColumn> Columns { get; set; }
        List<string> GetColumnNames();
        List<int> GetColumnWidths();  // column width per individual column    
        /// <summary>
        /// The sort field and its direction are stored with the column layout.
        /// </summary>
        string OrderByField { get; set; }
        bool IsOrderByAsc { get; set; }
    }
}
