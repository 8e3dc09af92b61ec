using System.Collections.Generic;

namespace GalmeVio.Model
{
    /// <summary>
    /// A model used to return the results of a report or import to an external user interface application.
    /// </summary>
    public class BulkResult : IBulkResult
    {
        /// <summary>
        /// Every string starts empty and both lists start allocated, so callers can append to
        /// Errors or EntityCodes and read the strings without null checks. IsOk starts false, so a
        /// result counts as failed until something sets it to true.
        /// </summary>
        public BulkResult()
        {
            Code = "";
            SavedSearchCode = "";
            ReportScopeName = "";
            EntityType = G.Entities.None;
            // The entity type stays None until the caller sets the type being exported or
            // imported.
            Errors = new List<string>();
            EntityCodes = new List<string>();
            OutputFullPath = "";
            IsOk = false;
            LastError = "";
        }
        /// <summary>
        /// Code of the test/report performed previously. Or used when creating a new search.
        /// </summary>
        public string SavedSearchCode { get; set; }
        /// <summary>
        /// Name of the export/report.
        /// </summary>
        public string ReportScopeName { get; set; }

        /// <summary>
        /// Flagged when da report or the import has been performed without any errors (fatal).
        /// It is recommended to always check LastError and the Errors list.
        /// </summary>
        public bool IsOk { get; set; }

        /// <summary>
        /// To specify the type of entity to be exported or imported.
        /// </summary>
        public G.Entities EntityType { get; set; }

        /// <summary>
        /// Not in use.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// A list of errors for each row imported (informational) not fatal.
        /// Errors were detected but the import was not stopped (example bad field values etc).)  
        /// </summary>
        public List<string> Errors { get; set; }

        /// <summary>
        /// A list of codes for each row imported (to help relate field updates and errors to the underlying database).
        /// </summary>
        public List<string> EntityCodes { get; set; }

        /// <summary>
        /// The full path (including filename) of the export (after being written to disk).
        /// </summary>
        public string OutputFullPath { get; set; }
        /// <summary>
        /// An error that prevented/stopped an import or export from occurring.
        /// This field will be populated if IsOk == false.
        /// </summary>
        public string LastError { get; set; }
    }
}
