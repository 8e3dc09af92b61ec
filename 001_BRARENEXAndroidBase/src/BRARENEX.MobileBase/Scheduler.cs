/*
 * Runs callbacks on a repeating period. Each Session owns a System.Timers.Timer that polls every
 * 500 ms and calls its handler once the stored due time has passed, then moves that time one
 * period past the current time. Scheduler keeps sessions in a static dictionary keyed by id, so
 * ids are unique across every Scheduler instance. A session stays registered until DestroySession
 * stops, disposes and removes it, and it does not run until Start is called.
 */
using System;
using System.Collections.Generic;
using System.Timers;

namespace BRARENEX.MobileBase
{
    public class Scheduler
    {
        #region Subclasses

        /// <summary>
        /// Passed to the handler: the time the tick fired and the already-stored time of the next
        /// call.
        /// </summary>
        public struct SessionInfo
        {
            public DateTime InvokedAt;

            public DateTime NextInvokeAt;
        }

        public class Session : IDisposable
        {
            #region Fields

            private readonly Timer m_Timer;
            private readonly Action<SessionInfo> m_Handler;

            private TimeSpan m_Period = TimeSpan.Zero;

            /// <summary>
            /// Field initialisers run before the constructor body, so when the constructor sets
            /// Period the first due time is construction time plus the period, not the time Start
            /// is called.
            /// </summary>
            private DateTime m_Previous = DateTime.Now;
            private DateTime m_Next = DateTime.Now;

            #endregion

            #region Constructor

            public Session(string _Id, TimeSpan _Period, Action<SessionInfo> _Handler)
            {
                if (string.IsNullOrEmpty(_Id))
                {
                    throw new ArgumentException("_Id cannot be null or empty.");
                }

                Id = _Id;
                Period = _Period;
                m_Handler = _Handler;

                m_Timer = new Timer();
                m_Timer.Elapsed += OnTimerEvent;
                // Polling every 500 ms means a call can land up to about half a second after its
                // due time, and a period shorter than that, including zero, fires on every tick.
                m_Timer.Interval = 500;
                m_Timer.AutoReset = true;

                // The next invoke time is stored rather than calculated.
                //  The result of a calculation changes each time it is executed.
                //  Storing the value ensures a consistent invocation time is always
                //  used, avoiding heartbeat sync issues.
            }

            #endregion

            #region Properties

            public string Id
            {
                get;
            }

            public TimeSpan Period
            {
                get { return m_Period; }
                set
                {
                    m_Period = value;
                    UpdateNextInvoke();
                }
            }

            public DateTime NextInvokeAt
            {
                get { return m_Next; }
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// Resets the baseline to now, so the next call is a full period away: with a 30 s
            /// period and 10 s already elapsed, the due time moves from 20 s ahead to 30 s ahead.
            /// </summary>
            public void RecalculateNextInvoke()
            {
                m_Previous = DateTime.Now;
                UpdateNextInvoke();
            }

            public void Start()
            {
                m_Timer.Start();
            }

            public void Stop()
            {
                m_Timer.Stop();
            }

            #endregion

            #region Private Methods

            private void UpdateNextInvoke()
            {
                m_Next = m_Previous.Add(m_Period);
            }

            #endregion

            #region IDisposable implementation

            public void Dispose()
            {
                m_Timer?.Dispose();
            }

            #endregion

            #region Internal Methods

            /// <summary>
            /// Runs on a thread-pool thread, since the timer has no synchronizing object, and the
            /// handler runs there too.
            /// </summary>
            private void OnTimerEvent(object _Sender, ElapsedEventArgs _ElapsedEventArgs)
            {
                DateTime now = DateTime.Now;
                if (m_Next <= now)
                {
                    // The due time is moved before the handler runs so the handler sees the new
                    // NextInvokeAt; RecalculateNextInvoke reads DateTime.Now again, a moment after
                    // now.
                    m_Previous = now;
                    RecalculateNextInvoke();
                    m_Handler?.Invoke(new SessionInfo { InvokedAt = now, NextInvokeAt = m_Next });
                }
            }

            #endregion

        }

        #endregion

        #region Fields

        private static readonly Dictionary<string, Session> m_ActiveSessions = new Dictionary<string, Session>();

        #endregion

        #region Methods

        public Session CreateSession(TimeSpan _Period, Action<SessionInfo> _Handler)
        {
            return CreateSession(Guid.NewGuid().ToString(), _Period, _Handler);
        }

        /// <summary>
        /// A duplicate id throws before any session or timer is created; an empty id passes this
        /// check and is rejected by the Session constructor.
        /// </summary>
        public Session CreateSession(string _Id, TimeSpan _Period, Action<SessionInfo> _Handler)
        {
            if (m_ActiveSessions.ContainsKey(_Id))
            {
                throw new ArgumentException("Session with id=" + _Id + " already exists");
            }

            Session session = new Session(_Id, _Period, _Handler);
            m_ActiveSessions.Add(session.Id, session);

            return session;
        }

        /// <summary>
        /// An id with no session is ignored.
        /// </summary>
        public void DestroySession(string _SessionId)
        {
            Session session = FindSession(_SessionId);
            if (session != null)
            {
                session.Stop();
                session.Dispose();
                m_ActiveSessions.Remove(_SessionId);
            }
        }

        public Session FindSession(string _SessionId)
        {
            return m_ActiveSessions.ContainsKey(_SessionId) ? m_ActiveSessions[_SessionId] : null;
        }

        #endregion
    }
}
