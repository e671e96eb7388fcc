/*
 * Lists the two authorization strategies, Object and Folder, that the index rebuild command
 * accepts and passes on to the rebuilder.
 */
using System;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Domain.Fulltext.QueueIndexer
{
	public enum AuthorizationStrategy
	{
		Object,
		Folder
	}
}
