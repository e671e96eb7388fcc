/*
 * Sends notification mail in the background: once started, a System.Timers.Timer raises Elapsed
 * every interval, and each tick opens repository access, runs a Mailer over the repository and
 * logs any failure. StartTimer and StopTimer only toggle Enabled, so the same instance can be
 * paused and resumed.
 */
using System;
using System.Timers;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Subscription.Notify
{
    internal class SendMailTimer
    {
        protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.nf.ml");

        private Timer m_Timer;

        private TimeSpan m_Interval = TimeSpan.FromMinutes( 5 );

        // Constructor
        public SendMailTimer(TimeSpan interval) {
            m_Timer = new Timer();
            m_Timer.Enabled = false;
            m_Timer.Elapsed += OnTimerElapsed;
            // The timer copies the interval only here; setting Interval later changes the stored
            // value but not the running timer's period.
            Interval = interval;
            m_Timer.Interval = Interval.TotalMilliseconds;
        }

        ///
        /// Properties
        ///
        public TimeSpan Interval
        {
            get { return m_Interval; }
            set { m_Interval = value; }
        }

        // Methods

        ///
        /// Starts the timer
        ///
        public void StartTimer() {
            m_Timer.Enabled = true;
        }

        ///
        /// Stops the timer
        ///
        public void StopTimer() {
            m_Timer.Enabled = false;
        }

        private void OnTimerElapsed( object sender, ElapsedEventArgs e ) {
            // Exceptions are logged and swallowed so that one failed run does not stop later
            // ticks.
            try {
                using ( IceNetApplication.AccessRepository() ) {
                    Mailer mailer = new Mailer( IceNetApplication.Repository );
                    mailer.SendMail();
                }
            }
            catch ( Exception ex ) {
                s_pLog.Error( ex.Message, ex );
            }
        }
    }
}
