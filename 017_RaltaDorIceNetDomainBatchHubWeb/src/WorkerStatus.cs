/*
 * Shows batch worker status as XML on a page. When WorkerStatus.xml exists under the application
 * root, it is loaded, and each worker named in the batchWorkers configuration section that has no
 * entry gets a worker element marked dead. The document is then handed to the Xml control. Without
 * the file, the Xml control is swapped for a label saying status is not monitored.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Web.UI;

using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Domain.BatchHub.Web
{
    public class WorkerStatus : IceNetWebPage
    {
        protected System.Web.UI.WebControls.Xml aspXmlWorkerStatus;
        protected System.Web.UI.WebControls.Button Button1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (System.IO.File.Exists(this.Server.MapPath("~/WorkerStatus.xml")))
            {
                XmlDocument xmlWorkerInfo = new XmlDocument();
                xmlWorkerInfo.Load(this.Server.MapPath("~/WorkerStatus.xml"));
                                
                //add worker entries for workers that haven't written their states because they are dead
                System.Collections.Specialized.NameValueCollection workerConfig = System.Configuration.ConfigurationManager.GetSection("batchWorkers") as System.Collections.Specialized.NameValueCollection;
                foreach (string workerName in workerConfig.Keys)
                {
                    string xpath = "/report/worker[@name='" + System.Security.SecurityElement.Escape(workerName) + "']";
                    // Only workers missing from the report are added, so existing entries keep the
                    // state they wrote.
                    if (xmlWorkerInfo.SelectSingleNode(xpath) == null)
                    {
                        System.Xml.XmlElement xeWorker = xmlWorkerInfo.CreateElement("worker");
                        xmlWorkerInfo.DocumentElement.AppendChild(xeWorker);
                        xeWorker.SetAttribute("name", workerName);
                        xeWorker.SetAttribute("dead", "true");
                    }
                }                

                // Binding happens after the additions so the dead entries are rendered too.
                aspXmlWorkerStatus.XPathNavigator = xmlWorkerInfo.CreateNavigator();
            }
            else
            {
                // Inserting the label at the control's index before removing the control keeps the
                // label in the same place on the page.
                aspXmlWorkerStatus.Parent.Controls.AddAt(aspXmlWorkerStatus.Parent.Controls.IndexOf(aspXmlWorkerStatus), new RaltaDor.IceNet.Web.UI.Controls.IceNetLabel("Worker status is not monitored."));
                aspXmlWorkerStatus.Parent.Controls.Remove(aspXmlWorkerStatus);
            }
        }
    }
}
