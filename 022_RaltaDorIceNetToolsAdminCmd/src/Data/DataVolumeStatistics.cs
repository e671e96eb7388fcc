/*
 * Counts folders, object instances per type and relationship instances per type, and prints each
 * count. It serializes the counts as a JSON snapshot. In one transaction it then stores the
 * snapshot in one file object and an updated history in another; both are found by fixed keys and
 * created under the root folder if missing. GetTimelineContent reads the existing history JSON,
 * adds one timestamped count to the series whose kind and type match each snapshot entry, starts a
 * series where none matches, and serializes the result. The nested data contract classes define
 * both JSON layouts.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace RaltaDor.IceNet.Tools.AdminCmd.Data
{
    public class DataVolumeStatistics
    {
        /// <summary>
        /// These keys serve both to find and to tag the two files, so each run reuses the files
        /// created by an earlier run.
        /// </summary>
        private const string c_snapshotsObjectKey = "IceNet.DataVolumeStatistics.Snapshots";
        private const string c_timelinesObjectKey = "IceNet.DataVolumeStatistics.Timelines";


        IDatabaseRepository m_pRepository;

        public DataVolumeStatistics(IDatabaseRepository pRepository)
        {
            m_pRepository = pRepository;
        }

        public void Update()
        {
            byte[] aBytes;
            List<Volume> lstVolumes = new List<Volume>();
            var statistics = m_pRepository.GetDatabaseStatistics();
            Console.WriteLine(string.Format("Folder: {0}", statistics.FolderCount));
            // The folder entry gets an empty Type so that every entry carries a kind and a type.
            lstVolumes.Add(new Volume{ Kind = "Folder", Type = "", Count = statistics.FolderCount});
            foreach (var pair  in DatabaseUtils.GetObjectInstancesCount(m_pRepository, false))
            {
                Console.WriteLine(string.Format("Object {0}: {1}", pair.Key, pair.Value));
                lstVolumes.Add(new Volume{Kind = "Object", Type = pair.Key, Count = pair.Value});
            }
            foreach (var pair in DatabaseUtils.GetRelationshipInstancesCount(m_pRepository))
            {
                Console.WriteLine(string.Format("Relationship {0}: {1}", pair.Key, pair.Value));
                lstVolumes.Add(new Volume{Kind = "Relationship", Type = pair.Key, Count = pair.Value});
            }
            Snapshot snapshot = new Snapshot { Items = lstVolumes.ToArray() };
            using (MemoryStream mem = new MemoryStream())
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(Snapshot));

                serializer.WriteObject(mem, snapshot);
                aBytes = mem.ToArray();
            }
            // This string is only printed. The stored snapshot content is the serializer's byte
            // array.
            string data = Encoding.Default.GetString(aBytes);
            Console.WriteLine();
            Console.WriteLine(data);
            
            // Both lookups, any file creation and both content writes run in a single transaction
            // callback.
            m_pRepository.ExecuteTransaction(delegate ()
            {
                IFile pStatsFile;
                if (!m_pRepository.TryGetByKey<IFile>(c_snapshotsObjectKey, out pStatsFile))
                {
                    // Created in the root folder with the key as its name. AddKey then makes the
                    // later TryGetByKey calls find it.
                    pStatsFile = m_pRepository.GetObjTypeByName("Core.File").Create<IFile>(m_pRepository.RootFolder, c_snapshotsObjectKey, "");
                    pStatsFile.AddKey(c_snapshotsObjectKey);
                }
                // The snapshot file receives only the latest counts; the running history goes to
                // the timelines file.
                pStatsFile.WriteContent(true, "", "System.Database", "snapshot.json", aBytes);
                
                IFile pTimelineFile;
                if (!m_pRepository.TryGetByKey<IFile>(c_timelinesObjectKey, out pTimelineFile))
                {
                    pTimelineFile = m_pRepository.GetObjTypeByName("Core.File").Create<IFile>(m_pRepository.RootFolder, c_timelinesObjectKey, "");
                    pTimelineFile.AddKey(c_timelinesObjectKey);
                }
                // GetTimelineContent reads the timelines file's current content, and that happens
                // before this write replaces it.
                pTimelineFile.WriteContent(true, "", "System.Database", "timelines.json", GetTimelineContent(pTimelineFile, snapshot));
            });
        }

        /// <summary>
        /// Builds the new history bytes from the file's stored history and pSnapshot. When the file
        /// has no content version, the history starts empty.
        /// </summary>
        private byte[] GetTimelineContent(IFile pTimelinesFile, Snapshot pSnapshot)
        {
            // Timestamps are written as year-month-day 'T' hour:minute:second plus a zone
            // designator, not in the serializer's default date format.
            var settings = new DataContractJsonSerializerSettings
            {
                DateTimeFormat = new DateTimeFormat("yyyy-MM-dd'T'HH:mm:ssZ")
            };
            var serializer = new DataContractJsonSerializer(typeof(Timelines), settings);
            Timelines oTimelines  = new Timelines();
            ContentVersion pContentVersion;
            if (pTimelinesFile.TryGetContentVersion(-1L, out pContentVersion))
            {
                byte[] bytes;
                pTimelinesFile.ReadContent(out bytes);
                using (var stream = new MemoryStream(bytes))
                {
                  oTimelines = serializer.ReadObject(stream) as Timelines;
                }
            }
            // An empty array lets the HashSet below be built even when the stored JSON has no
            // timelines member or the file had no content.
            if (oTimelines.timelines == null)
            {
                oTimelines.timelines = new TimelineItem[] { };
            }
            HashSet<TimelineItem> timelineItems = new HashSet<TimelineItem>(oTimelines.timelines);
            if (pSnapshot.Items != null)
            {
                foreach (var volume in pSnapshot.Items)
                {
                    // Matching uses both Type and Kind, so an object type and a relationship type
                    // with the same name stay separate series.
                    var timeline = timelineItems.FirstOrDefault(item => item.Type == volume.Type && item.Kind == volume.Kind);
                    if (timeline == null)
                    {
                        // The first value of a new series is stamped with the local time of the
                        // run.
                        timelineItems.Add(new TimelineItem()
                        {
                            Kind = volume.Kind,
                            Type = volume.Type,
                            timeline = new TimelineItemValue[]
                            {
                                new TimelineItemValue{ Timestamp = DateTime.Now, Count = volume.Count}
                            }
                        });
                    }
                    else
                    {
                        // Arrays have a fixed size, so the values are copied into a set, the new
                        // value is added, and the set is turned back into an array. Each run adds
                        // one value to each series found in the snapshot.
                        HashSet<TimelineItemValue> values = new HashSet<TimelineItemValue>(timeline.timeline);
                        values.Add(new TimelineItemValue{Timestamp = DateTime.Now, Count = volume.Count});
                        timeline.timeline = values.ToArray();
                    }
                }
            }
            oTimelines.timelines = timelineItems.ToArray();
            byte[] timelinesData;
            using (MemoryStream mem = new MemoryStream())
            {  
                serializer.WriteObject(mem, oTimelines);
                timelinesData = mem.ToArray();
            }

            return timelinesData;
        }

        /// <summary>
        /// One count entry in a snapshot. The JSON member names are lowercase: kind, type, count.
        /// </summary>
        [DataContract(Name = "volume")]
        public class Volume
        {
            [DataMember(Name = "kind")] public string Kind;
            [DataMember(Name = "type")] public string Type;
            [DataMember(Name = "count")] public long Count;
        }

        [DataContract(Name = "snapshot")]
        public class Snapshot
        {
            [DataMember(Name = "items")]
            public Volume[] Items;
        }

        /// <summary>
        /// One point of a history series: the time of a run and the count at that time.
        /// </summary>
        [DataContract(Name = "timelinevalue")]
        public class TimelineItemValue
        {
            [DataMember(Name = "timestamp")] public DateTime Timestamp;
            [DataMember(Name = "count")] public long Count;
        }
        
        /// <summary>
        /// The history of one kind/type pair, matched against Volume entries by Kind and Type.
        /// </summary>
        [DataContract(Name = "timeline")]
        public class TimelineItem
        {
            [DataMember(Name = "kind")] public string Kind;
            [DataMember(Name = "type")] public string Type;
            [DataMember(Name = "timeline")] public TimelineItemValue[] timeline;
        }
      
        /// <summary>
        /// Root of the stored history, read and written by GetTimelineContent.
        /// </summary>
        public class Timelines
        {
            [DataMember(Name = "timelines")]public TimelineItem[] timelines;
        }

    }   
}
