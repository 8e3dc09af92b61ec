/*
 * Declares an entity update record on top of ICodeEntity, with its timestamps held as strings and
 * its field values exposed two ways, as a dictionary and as JSON text.
 */
using System.Collections.Generic;

namespace GalmeVio.Domain
{
    public interface IEntityUpdate : ICodeEntity
    {
        string EntityType { get; set; }
        /// <summary>
        /// ActionCode is the only member here without a setter, so implementations supply it
        /// themselves rather than accept it from callers.
        /// </summary>
        string ActionCode { get; }

        string PhoneCode { get; set; }

        string EntityCode { get; set; }

        string PellerelAction { get; set; }

        string User { get; set; }

        string LastError { get; set; }

        string ActualDateTime { get; set; }

        string ProcessedDateTime { get; set; }

        string JobStatusCode { get; set; }

        Dictionary<string, string> Items { get; set; }
        
        string ItemsJson { get; set; }
    }
}
