/*
 * Hosts the notifier as a Windows service: on start it reads the interval from IceNotifyConfig,
 * sets the application user name, then creates and starts a SendMailTimer; on stop it disables
 * that timer.
 */
using System;
using System.ComponentModel;
using System.ServiceProcess;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Subscription.Notify {
    internal class Service1 : ServiceBase {
        protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.nf.ml");
        private SendMailTimer m_pTimer;
        private IContainer components;

        public Service1() {
            InitializeComponent();
        }

        protected override void OnStart( string[] args ) {
            // If reading the configuration or creating the timer throws, the error is only logged
            // and m_pTimer stays null, so the service still starts but sends no mail.
            try {
                TimeSpan interval = IceNotifyConfig.Settings.ServiceInterval;

                IceNetApplication.IceNetUserName = "Administrator";

                m_pTimer = new SendMailTimer( interval );
            }
            catch ( Exception ex ) {
                s_pLog.ErrorFormat( ex, "Error starting service: {0}", ex.Message );
            }

            if ( m_pTimer != null ) {
                m_pTimer.StartTimer();
            }
        }

        protected override void OnStop() {
            // m_pTimer is null when OnStart failed, and this check keeps OnStop from throwing in
            // that case.
            if ( m_pTimer != null ) {
                m_pTimer.StopTimer();
            }
        }

        protected override void Dispose( bool disposing ) {
            if ( disposing && ( components != null ) ) {
                components.Dispose();
            }
            
            base.Dispose( disposing );
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "Service1";
        }
    }
}
