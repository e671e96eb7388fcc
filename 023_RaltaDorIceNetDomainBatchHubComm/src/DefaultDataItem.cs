/*
 * Converts between text lines of the form name=value and name/value items, in both directions. Job
 * and result payloads carry lists of these items.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Domain.DX.Excel.Csv;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
    public class DefaultDataItem
    {
        /// <summary>
        /// Name of property
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Value of property
        /// </summary>
        public string Value
        {
            get;
            set;
        }

        public static void TransformData(IEnumerable<string> from, List<DefaultDataItem> to)
        {
            foreach (string d in from)
            {
                // The limit of 2 splits only at the first '=', so "a=b=c" gives Name "a" and Value
                // "b=c".
                string[] kvp = d.Split(new char[] { '=' }, 2);

                // A line with no '=' is skipped without error. A line "=x" gives an empty Name.
                if (kvp.Length == 2)
                {
                    to.Add(new DefaultDataItem()
                    {
                        Name = kvp[0],
                        Value = kvp[1]
                    });
                }
            }
        }

        public static string[] TransformData(List<DefaultDataItem> from)
        {
            return from.ConvertAll<string>(d =>
            {
                // Builds the reverse form, Name + "=" + Value, one string per item in list order.
                return d.Name + "=" + d.Value;
            }).ToArray();
        }
    }
}
