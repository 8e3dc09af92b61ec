/*
 * Persists supplier label records in Realm, each keyed by an integer column named "Id" that is
 * exposed as the Ids enum and holding a field key, a default label and a current label.
 * InitialiseTable opens the configured Realm inside a write transaction that commits nothing,
 * logging and rethrowing any failure.
 */
using System.Diagnostics.CodeAnalysis;
using PelleRel.Common.Diagnostics;
using PelleRel.Common.Interfaces;
using Realms;

namespace PelleRel.Common.LocalModel
{
    [Preserve(AllMembers = true)]
    public partial class SupplierLabels : RealmObject, ILabeller
    {
        /// <summary>
        /// Realm stores the key as a plain int; the Id property below casts it to and from Ids on
        /// every access.
        /// </summary>
        [PrimaryKey, MapTo("Id")]
        private int _Id { get; set; }
        public Ids Id
        { 
            get => (Ids) _Id;
            set => _Id = (int) value;
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        [Preserve]
        public SupplierLabels()
        {
                
        }

        /// <summary>
        /// Default construction method
        /// </summary>
        public SupplierLabels(Ids _Id, string _GarveviaFieldKey, string _DefaultLabel)
        {
            GarveviaFieldKey = _GarveviaFieldKey;
            DefaultLabel = _DefaultLabel;
            Id = _Id;
        }
        
        /// <summary>
        /// Initialise the Realm table
        /// </summary>
        public static void InitialiseTable()
        {
            try
            {
                var table = Realm.GetInstance(Configuration.GetRealmConfiguration());
                using (var t = table.BeginWrite())
                {
                    // Nothing is written before this commit, so the only effect is opening the
                    // Realm with the configured settings.
                    t.Commit();
                }
            }
            catch (System.Exception e)
            {
                Log.Exception(e);
                // A bare throw rethrows the same exception with its original stack trace after
                // logging.
                throw;
            }
        }
        public string Label { get; set; }
        public string DefaultLabel { get; set; }
        [Indexed]
        public string GarveviaFieldKey { get; set; }
    }
}
