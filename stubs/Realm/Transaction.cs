// Replacement of the Realm database: a write transaction (Commit keeps the changes, Rollback or Dispose without Commit undoes them).
using System;

namespace Realms
{
    public sealed class Transaction : IDisposable
    {
        private readonly RealmStore m_Store;
        private bool m_Finished;

        internal Transaction(RealmStore _Store) { m_Store = _Store; }

        public void Commit()
        {
            Finish();
            m_Store.EndWrite(true);
        }

        public void Rollback()
        {
            Finish();
            m_Store.EndWrite(false);
        }

        public void Dispose()
        {
            if (!m_Finished) Rollback();
        }

        private void Finish()
        {
            if (m_Finished) throw new InvalidOperationException("The transaction has already been committed or rolled back.");
            m_Finished = true;
        }
    }
}
