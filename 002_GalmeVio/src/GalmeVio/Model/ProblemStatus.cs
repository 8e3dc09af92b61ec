/*
 * Stores a code with its description as two unattributed auto-properties, both initially null.
 */
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class ProblemStatus :

        IGarveviaStatus,
        ICodeEntity


    {
        #region IGarveviaStatus

        public string Code { get; set; }


        public string Description { get; set; }

        #endregion IGarveviaStatus

    }
}
