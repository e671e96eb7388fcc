/*
 * Reads the batchProcessing XML section into a queue backend choice, an optional web service URL,
 * a retry limit and a name-keyed set of queue definitions. Load reads QueueType first, because the
 * url attribute is required only for WebService, then turns each queues/queue element into a
 * QueueConfig.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Service
{
    [ConfigComponent(Section = "batchProcessing", IsValidWithDefault = false)]
    public class BatchProcessingConfig : IceNetXmlConfigBase<BatchProcessingConfig>
    {
        #region Fields

        public QueueTypeConfig QueueType = QueueTypeConfig.Local;

        /// <summary>
        /// Keyed by queue name; Load uses Add, so two queue elements with the same name make
        /// loading throw ArgumentException.
        /// </summary>
        public Dictionary<string, QueueConfig> Queues = new Dictionary<string, QueueConfig>();

        /// <summary>
        /// Set by Load only when QueueType is WebService; otherwise it stays null.
        /// </summary>
        public string WebServiceUrl;

        /// <summary>
        /// Load never reads it, so it keeps the value 10.
        /// </summary>
        public int MaxRetryCount = 10;

        public enum QueueTypeConfig
        {
            Database,
            Local,
            WebService
        }

        #endregion

        #region Non-Public Methods

        protected override void Load(XmlElement xeConfig)
        {
            QueueType = CollectionUtils.ParseEnum<QueueTypeConfig>(XmlUtils.GetRequiredAttribute(xeConfig, "queueType"));

            if (QueueType == QueueTypeConfig.WebService)
            {
                WebServiceUrl = XmlUtils.GetRequiredAttribute(xeConfig, "url");
            }

            foreach (XmlElement xeQueue in xeConfig.SelectNodes("queues/queue"))
            {
                QueueConfig queue = new QueueConfig();
                queue.Name = XmlUtils.GetRequiredAttribute(xeQueue, "name");
                queue.JobQueuePath = XmlUtils.GetRequiredAttribute(xeQueue, "jobQueuePath");
                queue.ResultQueuePath = XmlUtils.GetRequiredAttribute(xeQueue, "resultQueuePath");
                // GetAttribute returns an empty string when the attribute is absent, so the
                // one-day default stays; "02:30:00" would give two and a half hours, and malformed
                // text throws FormatException.
                string strExpiration = xeQueue.GetAttribute("resultExpiration");
                if (!string.IsNullOrEmpty(strExpiration))
                {
                    queue.ResultExpiration = TimeSpan.Parse(strExpiration);
                }
                Queues.Add(queue.Name, queue);
            }
        }

        #endregion

        #region QueueConfig

        public class QueueConfig
        {
            public string Name;

            public string JobQueuePath;

            public string ResultQueuePath;

            public TimeSpan ResultExpiration = TimeSpan.FromDays(1);
        }

        #endregion
    }
}
