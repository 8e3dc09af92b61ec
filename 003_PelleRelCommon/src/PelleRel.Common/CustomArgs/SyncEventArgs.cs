/*
 * Carries the details of a sync notification: a message plus whichever of entity type, page
 * counts, page summary or exception the chosen constructor takes. Values are fixed at construction
 * and read back through getter methods. Fields that a constructor doesn't set keep their defaults,
 * so GetException and GetPageSummary return null, the page counts return zero and GetMessage
 * returns null after the parameterless constructor.
 */
using PelleRel.Common.Utils;
using System;

namespace PelleRel.Common.CustomArgs
{
    public class SyncEventArgs
    {
        private SyncEntityTypes m_EntityType;
        private string m_Message;
        private int m_TotalPages;
        private int m_TotalPagesLoaded;
        private PageSummary m_PageSummary;
        private Exception m_Exception;

        public SyncEventArgs()
        {

        }

        public SyncEventArgs(string _Message)
        {
            m_Message = _Message;
        }

        public SyncEventArgs(string _Message, SyncEntityTypes _EntityType)
        {
            m_Message = _Message;
            m_EntityType = _EntityType;
        }

        public SyncEventArgs(string _Message, Exception _Exception)
        {
            m_Message = _Message;
            m_Exception = _Exception;
        }

        public SyncEventArgs(string _Message, Exception _Exception, SyncEntityTypes _EntityType)
        {
            m_Message = _Message;
            m_Exception = _Exception;
            m_EntityType = _EntityType;
        }

        /// <summary>
        /// Both counts are stored as given, and nothing checks that the loaded count stays at or
        /// below the total.
        /// </summary>
        public SyncEventArgs(string _Message, int _TotalPages, int _TotalPagesLoaded)
        {
            m_Message = _Message;
            m_TotalPages = _TotalPages;
            m_TotalPagesLoaded = _TotalPagesLoaded;
        }

        public SyncEventArgs(string _Message, PageSummary _PageSummary)
        {
            m_Message = _Message;
            m_PageSummary = _PageSummary;
        }

        public SyncEventArgs(string _Message, SyncEntityTypes _EntityType, PageSummary _PageSummary)
        {
            m_Message = _Message;
            m_EntityType = _EntityType;
            m_PageSummary = _PageSummary;
        }

        public string GetMessage()
        {
            return m_Message;
        }

        public int GetTotalPages()
        {
            return m_TotalPages;
        }

        public int GetTotalPagesLoaded()
        {
            return m_TotalPagesLoaded;
        }

        public PageSummary GetPageSummary()
        {
            return m_PageSummary;
        }

        public Exception GetException()
        {
            return m_Exception;
        }

        /// <summary>
        /// Returns the default (zero) SyncEntityTypes value when the constructor used took no
        /// entity type.
        /// </summary>
        public SyncEntityTypes GetEntity()
        {
            return m_EntityType;
        }
    }
}
