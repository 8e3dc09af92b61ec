/*
 * Settable record of file metadata: user, entity, page number, record total, a file path and an
 * export time, which is nullable and so may be unset.
 */
using System;

namespace PelleRel.Common.Utils
{
    public class FileApiMetadata
    {
        public string UserId { get; set; }
        public string Entity { get; set; }
        public int PageNumber { get; set; }
        public int TotalRecords { get; set; }
        public DateTime? FileExportDateTime { get; set; }
        public string FilePath { get; set; }
    }
}
