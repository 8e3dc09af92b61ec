/*
 * Pairs a standard action's code with its description.
 */
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class WorkOrderActionStandardAction : IGarveviaStatus
    {
        public string Code { get; set; }

        public string Description { get; set; }
    }
}
