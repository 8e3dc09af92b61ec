using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using GalmeVio;
using GalmeVio.Domain;


namespace GalmeVio.Model
{
    /// <summary>
    /// Work Order Status data
    /// </summary>
    public class WorkOrderStatus : IGarveviaStatus, ICodeEntity
    {
        /// <summary>
        /// Work Order Status Code (Primary Key)
        /// </summary>
        public string Code { get; set; }


        /// <summary>
        /// Work Order Status Description
        /// </summary>
        public string Description { get; set; }

     }
}
