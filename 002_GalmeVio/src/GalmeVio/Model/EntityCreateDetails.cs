/*
 * Holds a user id, an entity code and a nullable date, with the time kept separately as a string.
 */
using System;

namespace GalmeVio.Model
{
    public class EntityCreateDetails
    {
        public string UserId { get; set; }
        public string EntityCode { get; set; }        
        public DateTime? ActualDate { get; set; }
        public string ActualTime { get; set; }
    }
}
