using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;


namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects
{
	/// <summary>
	///  Job Log - A log (JSON) file for a batch job.
	/// </summary>
    public interface IJobLog : IJobLogBase, IObject
    {
		/// <summary>
		/// Append text.
		/// </summary>
		void Append(string text);

		/// <summary>
		/// Get text content.
		/// </summary>
		string GetText();
    }
}
