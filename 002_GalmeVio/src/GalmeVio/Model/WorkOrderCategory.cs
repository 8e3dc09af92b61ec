/*
 * Pairs a work order category's code with its description.
 */
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class WorkOrderCategory : IGarveviaStatus
    {
        public string Code { get; set; }

        public string Description { get; set; }
    }
}
