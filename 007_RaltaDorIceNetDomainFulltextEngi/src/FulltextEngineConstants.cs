/*
 * Shared names for queue and data storage. StorageUtils builds queue task files from
 * FolderName.Queue and FileExtension.Task, and raw-text data files from FolderName.Data and
 * FileExtension.RawText.
 */
using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.Fulltext.Engine
{
    public class FulltextEngineConstants
    {
        public static class FileExtension
        {
            public const string Task = ".icefttask";
            public const string Item = ".iceftitem";
            public const string Auth = ".iceftauth";
            public const string Error = ".error";
            public const string RawText = ".txt";
        }

        public static class FolderName
        {
            public const string Queue = "queue";
            public const string Temp = "temp";
            public const string Index = "index";
            public const string Data = "data";
            public const string Error = "error";
        }
    }
}
