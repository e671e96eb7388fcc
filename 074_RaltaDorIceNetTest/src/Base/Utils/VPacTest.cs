using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using NUnit.Framework;

namespace RaltaDor.IceNet.Test.Base.Utils
{
	// Inside the namespace, so VPacReader/VPacWriter are the SDK's and not RaltaDor.IceNet's (042).
	using RaltaDor.IceNet.Sdk.Utils;

	/// <summary>Tests the VPAC API.</summary>
	public class VPacTest
	{
		/// <summary>Test test data.</summary>
		private static List<Tuple<string, byte[]>> m_lstTestData = new List<Tuple<string, byte[]>>
		{
			Tuple.Create("item1", Encoding.UTF8.GetBytes("This is a weird text.")),
			Tuple.Create("item2", Encoding.UTF8.GetBytes("This is an even stanger text.")),
		};

		/// <summary>Writes the test data into a VPAC stream.</summary>
		[Test]
		public void SimpleTest()
		{
			using (var ms = new MemoryStream())
			{
				using (var w = new VPacWriter(ms))
				{
					// Start writing
					w.StartWrite(m_lstTestData.Count);

					// Write all item infos
					foreach (var tpl in m_lstTestData)
					{
						w.WriteItemInfo(tpl.Item1, tpl.Item2);
					}

					// Write all item payloads
					foreach (var tpl in m_lstTestData)
					{
						w.WriteItem(tpl.Item1, tpl.Item2);
					}

					// End writing
					OutputText.WriteLine(w.EndWrite());
				}

				// ToArray still works here although the writer has been disposed, since
				// MemoryStream keeps its buffer readable after closing.
				var buffer = ms.ToArray();
				OutputText.WriteLine($"VPac size: {buffer.Length}");
			}
		}
	}
}
