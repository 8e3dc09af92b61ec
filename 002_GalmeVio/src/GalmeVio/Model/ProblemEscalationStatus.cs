/*
 * A code and description pair of auto-properties; neither property carries any attribute.
 */
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class ProblemEscalationStatus :

        IGarveviaStatus,
        ICodeEntity

    {
        #region IGarveviaStatus

        public string Code { get; set; }


        public string Description { get; set; }


        #endregion IGarveviaStatus

    }
}
