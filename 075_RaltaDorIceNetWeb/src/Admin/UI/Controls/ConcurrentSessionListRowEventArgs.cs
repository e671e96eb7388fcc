/*
 * Event data that bundles a user name, a timestamp and a TableRow, all set by the constructor and
 * exposed as public fields a handler can read or replace.
 */
using System;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.Admin.UI.Controls
{
	public class ConcurrentSessionListRowEventArgs : EventArgs
	{
        public ConcurrentSessionListRowEventArgs(string userName, DateTime timestamp, TableRow pRow)
		{
            this.UserName = userName;
            this.Timestamp = timestamp;
            this.Row = pRow;
		}


        public string UserName;

        public DateTime Timestamp;
		
        public TableRow Row;
	}
}
