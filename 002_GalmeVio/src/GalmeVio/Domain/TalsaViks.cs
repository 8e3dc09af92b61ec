using System;
using GalmeVio;

namespace GalmeVio.Domain
{
    public class TalsaVik : ITalsaVik
    {
        /// <summary>
        /// Text members start as empty strings rather than null, so they can be read straight after
        /// construction without a null check.
        /// </summary>
        public TalsaVik()
        {
            EntityType = G.Entities.None;
            ActionType = G.EntityAction.read;
            EntityCode = "";
            EntityActionCode = "";
            // A value of -1 marks that no tab or page has been chosen yet, which keeps it apart
            // from 0.
            SelectedMainTab = -1;
            SelectedPage = -1;

            RawUrl = "";
            NavUrl = "";

            // Local time is converted to UTC, so the stamp does not depend on the server's time
            // zone. One tick is 100 nanoseconds, so two instances made 1 ms apart differ by 10,000
            // in this value.
            DateTime dt = DateTime.Now;
            dt = dt.ToUniversalTime();
            TimeStamp = dt.Ticks.ToString();
        }

        public G.Entities EntityType { get; set; }

        public G.EntityAction ActionType { get; set; }

        public string EntityCode { get; set; }

        /// <summary>
        /// Used with areas - comma separated list of key entities
        /// </summary>
        public string EntityActionCode { get; set; }

        public int SelectedMainTab { get; set; }

        public int SelectedPage { get; set; }

        /// <summary>
        /// Is there a SAVE attempt pending?
        /// Clears itself after next entity load 
        /// (i.e. useful for checking for 'pending save' and then does it's own session save)
        /// </summary>
        public bool IsSaveAttempt { get; set; }

        public string LastError { get; set; }

        public string Notes { get; set; }

        public string RawUrl { get; set; }

        public string NavUrl { get; set; }

        /// <summary>
        /// timestamp stored in ticks - used to avoid number caching with ajax refreshes
        /// </summary>
        public string TimeStamp { get; set; }
    }
    
}
