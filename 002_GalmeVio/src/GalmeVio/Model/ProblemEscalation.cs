/*
 * Carries a code and a description as two settable strings, with no mapping attributes.
 */
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class ProblemEscalation :

        IGarveviaStatus,
        ICodeEntity

    {
        #region IGarveviaStatus

        public string Code { get; set; }


        public string Description { get; set; }

        #endregion IGarveviaStatus

    }
}
