/*
 * Declares file metadata on ICodeEntity, linked to an entity by type and code; dates, times and
 * size are nullable, so absent values stay null rather than zero.
 */
using System;

namespace GalmeVio.Domain
{
    public interface IFiles : ICodeEntity
    {
        string CreatedBy { get; set; }

        DateTime? DateCreated { get; set; }

        DateTime? DateModified { get; set; }

        string FileId { get; set; }

        string FileName { get; set; }

        int? FileSize { get; set; }

        string ModifiedBy { get; set; }

        string Path { get; set; }

        DateTime? TimeCreated { get; set; }

        DateTime? TimeModified { get; set; }

        string EntityType { get; set; }

        string EntityCode { get; set; }

        string IsImage { get; set; }        
    }
}
