namespace RaltaDor.IceNet.Web.Admin.UI.Controls
{
	using System;
	using System.Collections.Generic;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using RaltaDor.IceNet.Core.Database;
	using RaltaDor.IceNet.Core.Database.UserManagement;
	using RaltaDor.IceNet.Sdk;
	using RaltaDor.IceNet.Web.Resources;
	using RaltaDor.IceNet.Web.UI;

	/// <summary>
	/// This control lists all active sessions
	/// </summary>
	public class ConcurrentSessionsListControl : IceNetWebControl, INamingContainer
	{
		/// <summary>
		/// Specifies the time span in which a session is considered active
		/// </summary>
		public TimeSpan SessionTimeSpan { get; set; } = TimeSpan.FromMinutes(60);

		/// <summary>
		/// Specifies whether the description of a user is rendered as a column
		/// </summary>
		public bool ShowUserDescription { get; set; } = false;

		/// <summary>
		/// Message that is rendered if the list is empty.
		/// </summary>
		public static string NoActiveSessionsMessage => SR.Admin_NoActiveSessions;

		/// <summary>
		/// Event that is fired after a row is added. Subscribe this event to add additional controls to the row
		/// </summary>
		public event EventHandler<ConcurrentSessionListRowEventArgs> AfterRowAdd;

		/// <summary>
		/// Renders the contents of the control to the HTML
		/// </summary>
		protected override void CreateChildControls()
		{
			this.CreateChildControlsInternal();
		}

		private void CreateChildControlsInternal()
		{
			var table = new Table();
			this.Controls.Add(table);
			if (!this.Width.IsEmpty)
			{
				table.Width = this.Width;
			}

			// Only sessions whose timestamp is later than now minus SessionTimeSpan are listed;
			// with the default of 60 minutes at 14:00 UTC, the cutoff is 13:00 UTC.
			SessionEntry[] sessionEntries = Repository.GetConcurrentSessions(DateTime.UtcNow - this.SessionTimeSpan);
			// Rows are ordered by user name with a culture-sensitive comparison; a null user name
			// would throw here.
			Array.Sort(sessionEntries, static (x, y) => x.UserName.CompareTo(y.UserName));

			var builder = new TableBuilder(table, Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);

			if (!this.ShowUserDescription)
			{
				builder.NewHeaderCell(IceNetTexts.User);
				builder.NewHeaderCell(IceNetTexts.Timestamp);

				if (sessionEntries.Length != 0)
				{
					foreach (var sessionEntry in sessionEntries)
					{
						builder.NewRow();
						builder.NewCell(sessionEntry.UserName);
						// Timestamps are treated as UTC and converted to server local time; the
						// "u" format still appends a trailing Z even though the value is now
						// local.
						builder.NewCell(sessionEntry.Timestamp.ToLocalTime().ToString("u"));

						// Raised after the row's cells exist, so subscribers can append extra
						// cells to builder.CurrentRow.
						this.AfterRowAdd?.Invoke(this, new ConcurrentSessionListRowEventArgs(sessionEntry.UserName, sessionEntry.Timestamp, builder.CurrentRow));
					}
				}
				else
				{
					string text = SR.Admin_NoActiveSessions;
					// The span of 2 matches the two header cells in this branch.
					AddEmptyRow(builder, 2, text);
				}
			}
			else
			{
				builder.NewHeaderCell(IceNetTexts.User);
				builder.NewHeaderCell(IceNetTexts.Timestamp);
				builder.NewHeaderCell(IceNetTexts.Description);

				if (sessionEntries.Length != 0)
				{
					var userDictionary = new Dictionary<string, IUser>();
					// With more than three sessions, all users are loaded in one call; with three
					// or fewer, each user is looked up individually.
					if (sessionEntries.Length > 3)
					{
						// Caching User Dictionary for the case we might have more than just a few current users
						foreach (var user in Repository.GetUsers())
						{
							// Dictionary.Add throws on a duplicate user name, so user names must
							// be unique in the repository.
							userDictionary.Add(user.Name, user);
						}
					}

					foreach (var sessionEntry in sessionEntries)
					{ // Iterate session entries and try to find the corresponding user
						IUser user = null;
						if (sessionEntries.Length > 3)
						{
							// A session whose user is no longer in the repository leaves user
							// null, and the row shows "-/-".
							userDictionary.TryGetValue(sessionEntry.UserName, out user);
						}
						else
						{// Fewer active users. Local cache will nt pay off. Ask database for the few users
							Repository.TryGetUserByName(sessionEntry.UserName, out user);
						}

						builder.NewRow();
						builder.NewCell(sessionEntry.UserName);
						builder.NewCell(sessionEntry.Timestamp.ToLocalTime().ToString("u"));
						builder.NewCell((user != null) ? user.Description : "-/-");

						this.AfterRowAdd?.Invoke(this, new ConcurrentSessionListRowEventArgs(sessionEntry.UserName, sessionEntry.Timestamp, builder.CurrentRow));
					}

					// Not all users have a description. So we it't abe ideal to have the counter below the description
					if (sessionEntries.Length != 0)
					{
						var infoLabel = new Label()
						{
							Text = SR.Admin_NumberOfActiveUsers + ": " + sessionEntries.Length.ToString(),
							CssClass = "ice_input"
						};
						// The label is added after the table, so it renders below it; it appears
						// only in the description view.
						this.Controls.Add(infoLabel);
					}
				}
				else
				{
					var text = SR.Admin_NoActiveSessions;
					// The span of 3 matches the three header cells of the description view.
					AddEmptyRow(builder, 3, text);
				}
			}
		}

		private static void AddEmptyRow(TableBuilder builder, int columnCount, string text)
		{
			builder.NewRow();
			var cell = builder.NewCell(text);
			cell.Style[HtmlTextWriterStyle.TextAlign] = "center";
			cell.Font.Italic = true;
			cell.ColumnSpan = columnCount;
		}
	}
}
