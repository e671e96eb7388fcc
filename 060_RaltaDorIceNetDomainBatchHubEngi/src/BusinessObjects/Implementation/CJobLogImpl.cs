/*
 * Keeps a job's log text as file content on this same object, reached through Cast<IFile>, with
 * text stored as UTF-8 bytes. Append writes the first content with fixed arguments, including the
 * name joblog.txt, and appends after that; GetText reads the content back.
 */
using System.Data;
using System.Data.Common;
using System.Text;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Implementation
{
    /// <summary>
    /// Implementation class for IJobLog
    /// </summary>
    public class CJobLogImpl : CJobLogImplBase, IJobLog, IJobLogBase
    {
        public CJobLogImpl(IRepository pRepository, IObjectImpl pObject)
            : base(pRepository, pObject)
        {
        }
        /// <summary>
        /// No separator is added, so Append("a") followed by Append("b") reads back as "ab"; put a
        /// newline in text to keep lines apart.
        /// </summary>
        public void Append(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            IFile fileObj = this.Cast<IFile>();

            // Kolla om det finns något innehåll
            ContentVersion[] versions = fileObj.GetContentVersions();

            if (versions.Length == 0)
            {
                // Ingen fil finns, skapa med default meddelande
                fileObj.WriteContent(
                    true,
                    "BatchHub Job Log (automatically generated). Do not change.",
                    "IceNet.BatchHub.Logs",
                    "joblog.txt",
                    bytes
                );
            }
            else
            {
                // Lägg till raden
                fileObj.AppendContent(bytes);
            }
        }
        public string GetText()
        {
            IFile fileObj = this.Cast<IFile>();

            string text = "";

            // Om ingen version finns returnera tom text
            ContentVersion[] versions = fileObj.GetContentVersions();
            // When content exists, the bytes ReadContent returns are decoded as UTF-8, matching
            // how Append encoded them.
            if (versions.Length != 0)
            {
                byte[] content;
                fileObj.ReadContent(out content);
                text = Encoding.UTF8.GetString(content);
            }

            return text;
        }
    }
}
