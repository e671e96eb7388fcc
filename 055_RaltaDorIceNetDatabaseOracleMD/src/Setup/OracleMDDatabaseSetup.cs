/*
 * Exposes Oracle database setup through IDatabaseSetup. Each instance owns one OracleDatabaseSetup
 * for a single connection string, and the connection test, status query, create, upgrade and drop
 * calls go straight to it. The two static helpers build or split connection strings without an
 * instance, so a string can be composed before the constructor is called. The constructor
 * subscribes both relay handlers, so messages and application-event ticks that the inner object
 * raises during any call reach this object's subscribers.
 */
using System;
using RaltaDor.IceNet.CoreImpl.Database.OracleMD;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Database.OracleMD.Setup
{
    /// <summary>
    /// Public set-up facade over OracleDatabaseSetup (047). It re-raises the inner object's events
    /// with this instance as the sender.
    /// </summary>
    public class OracleMDDatabaseSetup : IDatabaseSetup
    {
        private static readonly ILogger Log = qwqhmi.semqkr("ic.db.or.sp");
        
        /// <summary>
        /// Fixed for the object's life; because of the constructor's subscriptions, the inner
        /// object holds references back to this wrapper.
        /// </summary>
        private readonly OracleDatabaseSetup m_pSetup;
        
        public event EventHandler<MessageEventArgs> DisplayMessage;
        public event EventHandler<EventArgs> TimeForApplicationEvents;
        
        public OracleMDDatabaseSetup(String connectionString)
        {            
            m_pSetup = new OracleDatabaseSetup(connectionString);            
            m_pSetup.DisplayMessage += OracleMDDatabaseSetup_DisplayMessage;    
            m_pSetup.TimeForApplicationEvents += OracleMDDatabaseSetup_TimeForApplicationEvents;    
        }                

        /// <summary>
        /// Static, so callers can turn a TNS name, user and password into the string the
        /// constructor expects; the format is entirely up to OracleDatabaseSetup, and
        /// SplitConnectionString reverses it through the same class.
        /// </summary>
        public static String GetConnectionString(string dbTnsName, string dbUser, string dbPassword)
        {        
            return OracleDatabaseSetup.BuildConnectionString(dbTnsName, dbUser, dbPassword);    
        }

        public static void SplitConnectionString(string connectionString, 
                                                 out string dbTnsName, 
                                                 out string dbUser, 
                                                 out string dbPassword)
        {
            OracleDatabaseSetup.ParseConnectionString(connectionString, 
                                                            out dbTnsName, 
                                                            out dbUser, 
                                                            out dbPassword);
        }

        /// <summary>
        /// The boolean result and errorMessage are exactly what the inner test produced; nothing is
        /// added or checked here.
        /// </summary>
        public bool TestServerConnection(out string errorMessage)
        {
            return m_pSetup.TestServerConnection(out errorMessage);
        }
        
        /// <summary>
        /// All four outputs come straight from the inner object, and no combination of the flags is
        /// checked or adjusted here.
        /// </summary>
        public void GetDatabaseStatus(out bool isIceNetDatabase, 
                                      out string databaseVersion, 
                                      out bool isMatching, 
                                      out bool isUpgradeable)
        {
            m_pSetup.GetDatabaseStatus(out isIceNetDatabase, 
                                       out databaseVersion, 
                                       out isMatching, 
                                       out isUpgradeable);
        }
        
        public void UpgradeDatabase()
        {            
            m_pSetup.UpgradeDatabase();
        }        

        public void CreateDatabase()
        {
            m_pSetup.CreateDatabase();
        }

        public void DropDatabase()
        {
            m_pSetup.DropDatabase();
        }

        /// <summary>
        /// Subscribers receive a fresh MessageEventArgs carrying only the message text, with this
        /// wrapper as sender, never the inner object's args instance; if nobody is subscribed, the
        /// message is dropped.
        /// </summary>
        private void OracleMDDatabaseSetup_DisplayMessage(Object pSender, MessageEventArgs pArgs)
        {
            if (DisplayMessage != null)
            {
                DisplayMessage(this, new MessageEventArgs(pArgs.Message));
            }
        }       
        
        /// <summary>
        /// When nobody is subscribed, the tick is ignored; otherwise subscribers get a new empty
        /// EventArgs with this wrapper as sender.
        /// </summary>
        private void OracleMDDatabaseSetup_TimeForApplicationEvents(Object pSender, EventArgs pArgs)
        {
            if (TimeForApplicationEvents != null)
            {
                TimeForApplicationEvents(this, new EventArgs());
            }
        }       
    }
}
