/*
 * Reads the batchProcessing section of the component XML into per-queue settings keyed by queue
 * name. Load finds the section and walks each queues/queue element, reading its required name and
 * mode. Depending on the mode, it fills the one matching settings object: Database, Msmq or
 * WebService. The other two stay null. The service layer later reads Queues by name to choose an
 * implementation, so each queue name has to appear once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine
{
  /// <summary>
  /// Configuration class for IceNet.BatchProcessing component.
  /// </summary>
  [ConfigComponent(Section = "batchProcessing", IsValidWithDefault = false)]
  public class BatchProcessingConfig : XmlConfigBase<BatchProcessingConfig>
  {
    //
    // members
    //
    public Dictionary<string, QueueConfig> Queues = new Dictionary<string, QueueConfig>();

    //
    // XmlConfigBase methods
    //
    /// <summary>
    /// Load config data from xml.
    /// </summary>
    protected override void Load()
    {
      IceNetConfig.ComponentConfigXml pComponentConfig;
      if (!IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out pComponentConfig))
        ThrowXmlSectionNotFound();
      XmlElement pSection = pComponentConfig.ConfigXml;

      // A section with no queues/queue elements raises no error here and leaves Queues empty.
      foreach (XmlElement pQueue in pSection.SelectNodes("queues/queue"))
      {
        QueueConfig pQueueConfig = new QueueConfig();
        pQueueConfig.Name = XmlUtils.GetRequiredAttribute(pQueue, "name");
        // The mode text has to name a QueueMode member, and the parsed value decides which child
        // element is required below.
        pQueueConfig.Mode = CollectionUtils.ParseEnum<QueueMode>(XmlUtils.GetRequiredAttribute(pQueue, "mode"), true);

        switch (pQueueConfig.Mode)
        {
          case QueueMode.Repository:
            XmlElement pRepository = XmlUtils.GetRequiredElement(pQueue, "repository");
            pQueueConfig.Database = new QueueDatabaseConfig();
            // The attribute names are read exactly as jobFoldeKey and resultFoldeKey, so the XML
            // has to use those spellings.
            pQueueConfig.Database.JobFolderKey = XmlUtils.GetRequiredAttribute(pRepository, "jobFoldeKey");
            pQueueConfig.Database.ResultFolderKey = XmlUtils.GetRequiredAttribute(pRepository, "resultFoldeKey");
            break;

          case QueueMode.Msmq:
            XmlElement pMsmq = XmlUtils.GetRequiredElement(pQueue, "msmq");
            pQueueConfig.Msmq = new QueueMsmqConfig();
            pQueueConfig.Msmq.JobQueuePath = XmlUtils.GetRequiredAttribute(pMsmq, "jobQueuePath");
            pQueueConfig.Msmq.ResultQueuePath = XmlUtils.GetRequiredAttribute(pMsmq, "resultQueuePath");

            // GetAttribute returns an empty string for an absent attribute, so DataPath stays null
            // unless dataPath is given. A given value is resolved against the application folder.
            String sDataPath = pMsmq.GetAttribute("dataPath");
            if (!String.IsNullOrEmpty(sDataPath))
              pQueueConfig.Msmq.DataPath = PathUtils.GetAbsolutePathRelativeToApplication(sDataPath);

            // Without resultExpiration, the one-day default stays. A value such as 02:00:00 parses
            // to two hours, and text that TimeSpan.Parse cannot read throws.
            String sResultExpiration = pMsmq.GetAttribute("resultExpiration");
            if (!String.IsNullOrEmpty(sResultExpiration))
              pQueueConfig.Msmq.ResultExpiration = TimeSpan.Parse(sResultExpiration);
            break;

          case QueueMode.WebService:
            XmlElement pWebService = XmlUtils.GetRequiredElement(pQueue, "webService");
            pQueueConfig.WebService = new QueueWebServiceConfig();
            pQueueConfig.WebService.WebServiceUrl = XmlUtils.GetRequiredAttribute(pWebService, "url");
            pQueueConfig.WebService.AesKey = CollectionUtils.ConvertFromHexString(XmlUtils.GetRequiredAttribute(pWebService, "aesKey"));
            break;
        }

        // Dictionary.Add throws on a second queue with the same name, so a duplicate name stops
        // the load.
        this.Queues.Add(pQueueConfig.Name, pQueueConfig);
      }
    }

    //
    // nested types
    //
    public class QueueDatabaseConfig
    {
      public String JobFolderKey;
      public String ResultFolderKey;
    }

    public class QueueMsmqConfig
    {
      public String JobQueuePath;
      public String ResultQueuePath;
      /// <summary>
      /// These defaults apply when the XML omits the attribute. MaxRetryCount is never read from
      /// the XML here, so it stays 10.
      /// </summary>
      public TimeSpan ResultExpiration = TimeSpan.FromDays(1);
      public String DataPath;
      public int MaxRetryCount = 10;
    }

    public class QueueWebServiceConfig
    {
      public String WebServiceUrl;
      public Byte[] AesKey;
    }

    public class QueueConfig
    {
      public String Name;
      public QueueMode Mode;
      public QueueDatabaseConfig Database;
      public QueueMsmqConfig Msmq;
      public QueueWebServiceConfig WebService;
    }

    public enum QueueMode
    {
      Repository,
      Msmq,
      WebService
    }
  }
}
