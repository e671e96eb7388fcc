/*
 * Defines the "object" subject of an admin command-line tool. Its nested command classes create,
 * delete, inspect, retype and edit repository objects, and list their relations. Each command
 * derives from ServiceCommandBase with its own nested CommandLineArguments class, which the base
 * builds from the string array given to the constructor. DoExecute then resolves folders, objects
 * and types through the shared Repository, and wraps writes in Repository.ExecuteTransaction
 * delegates. Success returns 0; listrelations returns -1 for a bad direction or when no relation
 * matches, and setattr reports bad input by throwing ApplicationException.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;


namespace RaltaDor.IceNet.Tools.AdminCmd
{
	/// <summary>
	/// A container only: it holds no state, and each command lives in its own nested class.
	/// </summary>
	[Subject("object", Description="Operations on ice.NET objects.")]
	public class ObjectSubject
	{
		public ObjectSubject()
		{
		}


		[Command("create", Description="Creates an object.")]
		public class CreateCommand : ServiceCommandBase<CreateCommand.CommandLineArguments>
		{
			public CreateCommand(string[] args) : base(args) { }

			public class CommandLineArguments : CommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, LongName="folderid", ShortName="fid", HelpText="Folder ID in which object will be created.")]
				public string FolderId;

				[Argument(ArgumentType.Required, LongName="objecttypeid", ShortName="otid", HelpText="Object type ID.")]
				public string ObjectTypeId;

				[Argument(ArgumentType.Required, LongName="name", ShortName="n", HelpText="Object name.")]
				public string Name;

				[Argument(ArgumentType.Optional, LongName="description", ShortName="d", HelpText="Object description.")]
				public string Description;

			}


			/// <summary>
			/// The folder is resolved before the transaction and captured by the delegate. The
			/// object type is looked up inside the delegate twice: once to create the object and
			/// once for the display name in the message.
			/// </summary>
			protected override int DoExecute()
			{
				IFolder parentFolder = Repository.GetFolder(Arguments.FolderId);

				string description;
				// A missing description becomes an empty string: the repository takes no null
				// description.
				if (Arguments.Description != null)
					description = Arguments.Description;
				else
					description = "";

				// The confirmation is written inside the delegate, so it is printed before
				// ExecuteTransaction returns.
				Repository.ExecuteTransaction(new Transactional(delegate
																{
																	
																	Repository.GetObjTypeById(Arguments.ObjectTypeId).CreateObject(parentFolder, Arguments.Name, description);
																	
																 Console.WriteLine("Created object [{0}] of type [{1}] in folder [{2}].", Arguments.Name,  Repository.GetObjTypeById(Arguments.ObjectTypeId).DisplayName, parentFolder.Name);
																 }));

				return 0; //To indicate all is ok.
			}
		}


		[Command("delete", Description="Deletes an object.")]
		public class DeleteCommand : ServiceCommandBase<DeleteCommand.CommandLineArguments>
		{
			public DeleteCommand(string[] args) : base(args) { }

			public class CommandLineArguments : CommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, LongName="objectid", ShortName="oid", HelpText="Object ID.")]
				public string ObjectId;
			}

			protected override int DoExecute()
			{
				// Both the lookup and Destroy run inside the transaction; the message below is
				// printed only after ExecuteTransaction has returned.
				Repository.ExecuteTransaction(new Transactional(delegate {Repository.GetObject(Arguments.ObjectId).Destroy(); }));

				Console.WriteLine("Object [ID={0}] deleted.",Arguments.ObjectId);

				return 0; //To indicate all is ok.
			}
		}

		[Command("gettype", Description="Returns type(s) name of an object.")]
		public class GetTypesCommand : ServiceCommandBase<GetTypesCommand.CommandLineArguments>
		{
			public GetTypesCommand(string[] args) : base(args) { }

			public class CommandLineArguments : CommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, LongName="objectid", ShortName="oid", HelpText="Parent folder ID.")]
				public string ObjectId;
			}

			protected override int DoExecute()
			{
				// The object's own type is printed first, then each of its supertypes by name.
				IObjType objType = Repository.GetObject(Arguments.ObjectId).ObjType;
				Console.WriteLine("Type name: "+objType.Name);
				// Supertypes print in the order GetSupertypes returns them; if the array is empty,
				// only the line above is printed.
				IObjType[] types = objType.GetSupertypes();

				foreach (IObjType obj in types)
				{
					Console.WriteLine("Type name: "+obj.Name);
				}
					
				return 0; //To indicate all is ok.
			}
		}
		[Command("changetype", Description="Change type of an object.")]
		public class ChangeTypeCommand : ServiceCommandBase<ChangeTypeCommand.CommandLineArguments>
		{
			public ChangeTypeCommand(string[] args) : base(args) { }

			public class CommandLineArguments : CommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, LongName="objectid", ShortName="oid", HelpText="Parent folder ID.")]
				public string ObjectId;

				[Argument(ArgumentType.Required, LongName="typeid", ShortName="tid", HelpText="Type ID.")]
				public string TypeId;
			}

			protected override int DoExecute()
			{
				// The object and the target type are resolved outside the transaction, and the
				// delegate captures both references.
				IObject comObject = Repository.GetObject(Arguments.ObjectId);
				IObjType oType = Repository.GetObjTypeById(Arguments.TypeId);
				
				Repository.ExecuteTransaction(new Transactional(delegate 
				{	
					comObject.ChangeObjType(oType);
				
					// Printed from inside the transaction delegate, after ChangeObjType has been
					// called.
					Console.WriteLine("Changed type of object [Name={0}] to [Type name={1}].",comObject.Name,oType.DisplayName);
				}));
				
				return 0; //To indicate all is ok. 
			}
		}

		[Command("info", Description="Gives info about object.")]
		public class GetInfoCommand : ServiceCommandBase<GetInfoCommand.CommandLineArguments>
		{
			public GetInfoCommand(string[] args) : base(args) { }

			public class CommandLineArguments : CommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, LongName="objectid", ShortName="oid", HelpText="Object ID.")]
				public string ObjectId;
			}

			protected override int DoExecute()
			{
				// Read-only, so no transaction is used; CreatedOn is turned into text by plain
				// string concatenation.
				IObject comObject = Repository.GetObject(Arguments.ObjectId);

				Console.WriteLine("Object name: "+comObject.Name);
				Console.WriteLine("Containing folder: "+comObject.Folder.Name);
				Console.WriteLine("Containing folder id: "+comObject.Folder.Id);
				Console.WriteLine("Created by: "+comObject.CreatedBy);
				Console.WriteLine("Created on: "+comObject.CreatedOn);
				Console.WriteLine("Descripton: "+comObject.Description);

				return 0; //To indicate all is ok.
			}
		}

		[Command("setattr", Description="Sets an attribute (or Name or Description) of an object.")]
		public class SetAttrCommand : ServiceCommandBase<SetAttrCommand.CommandLineArguments>
		{
			public SetAttrCommand(string[] args) : base(args) { }

			/// <summary>
			/// ObjectId and ObjectKey are both optional here; DoExecute enforces that at least one
			/// of them is given.
			/// </summary>
			public class CommandLineArguments : CommandLineArgumentsBase
			{
				[Argument(ArgumentType.Optional, LongName="objectid", ShortName="oid", HelpText="Object ID.")]
				public string ObjectId;

				[Argument(ArgumentType.Optional, LongName="objectkey", ShortName="key", HelpText="Object Key.")]
				public string ObjectKey;

				[Argument(ArgumentType.Required, LongName="attrname", ShortName="name", HelpText="The attribute name.")]
				public string AttributeName;

				[Argument(ArgumentType.Optional, LongName="attrdecltypename", ShortName="dtn", HelpText="The optional declaring object type name. This is required when the attribute name is not unique.")]
				public string AttributeDeclTypeName;

				[Argument(ArgumentType.Required, LongName="attrvalue", ShortName="value", HelpText="The text representation of the attribute value.")]
				public string AttributeValue;
			}

			protected override int DoExecute()
			{
				// An empty string counts as absent, the same as an omitted argument.
				if (string.IsNullOrEmpty(Arguments.ObjectId) && string.IsNullOrEmpty(Arguments.ObjectKey))
					throw new ApplicationException("Either [objectid] or [objectkey] argument is required.");

				// When both are given, ObjectId wins and ObjectKey is ignored.
				IObject obj = !string.IsNullOrEmpty(Arguments.ObjectId)
					? Repository.GetObject(Arguments.ObjectId)
					: Repository.GetObjectByKey(Arguments.ObjectKey);
					
				// "Name" and "Description" map to the built-in properties only when no declaring
				// type name is given. With one, they are searched among attribute values like any
				// other name. The comparison is case-sensitive, so "name" goes to the attribute
				// search.
				if (Arguments.AttributeName == "Name" && string.IsNullOrEmpty(Arguments.AttributeDeclTypeName))
				{
					Repository.ExecuteTransaction(new Transactional(delegate 
					{
						obj.Name = Arguments.AttributeValue;	
					}));
				}
				else if (Arguments.AttributeName == "Description" && string.IsNullOrEmpty(Arguments.AttributeDeclTypeName))
				{
					Repository.ExecuteTransaction(new Transactional(delegate 
					{
						obj.Description = Arguments.AttributeValue;	
					}));
				}
				else
				{
					AttrValue[] attrs = obj.GetAttrValues();
					// An attribute matches when its definition's name equals attrname and, if
					// attrdecltypename is set, its declaring type's name equals it too. Example:
					// two types in the object's hierarchy both declare "Color". With no dtn this
					// gives two matches and the not-unique error; with dtn naming one type it
					// gives one match.
					AttrValue[] aAttrs = Array.FindAll(attrs,
						a=> a.AttrDef.Name == Arguments.AttributeName && (string.IsNullOrEmpty(Arguments.AttributeDeclTypeName) || a.AttrDef.ObjType.Name == Arguments.AttributeDeclTypeName));

					if (aAttrs.Length == 0)
						throw new ApplicationException(string.Format("Attribute [Name={0}] [DeclTypeName={1}] not found.", Arguments.AttributeName, Arguments.AttributeDeclTypeName));
					if (aAttrs.Length > 1)
						throw new ApplicationException(string.Format("Attribute [Name={0}] not unique. Use [attrdecltypename] argument.", Arguments.AttributeName));

					Repository.ExecuteTransaction(new Transactional(delegate 
					{
						// The text value is converted with the matched attribute's value type,
						// inside the transaction, so a conversion failure is raised from within
						// ExecuteTransaction.
						obj.SetAttrValue(aAttrs[0].AttrDef, XmlAttrValueConvert.ToModelAttrValue(aAttrs[0].AttrDef.AttrType.ValueType, Arguments.AttributeValue));
					}));
				}

				// Reached by all three branches once their transaction has run.
				Console.WriteLine("Done.");
				return 0;
			}
		}

		[Command("listrelations", Description="List relations of an object.")]
		public class ListRelationsCommand : ServiceCommandBase<ListRelationsCommand.CommandLineArguments>
		{
			public ListRelationsCommand(string[] args) : base(args) { }

			public class CommandLineArguments : CommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, LongName="objectid", ShortName="oid", HelpText="Object ID.")]
				public string ObjectId;
				[Argument(ArgumentType.Required,LongName="direction",ShortName="d",HelpText="Direction of relation. forward/reverse.")]
				public string Direction;
				[Argument(ArgumentType.Optional,LongName="relationtype",ShortName="rtid",HelpText="ID of relations type which will be listed.")]
				public string RelationTypeID;
				[Argument(ArgumentType.Optional,LongName="limit",ShortName="l",HelpText="Limits number of relations for which info will be displayed.")]
				public string Limit;
			}
			/// <summary>
			/// Prints id, endpoints and type name for each relation. With a limit, int.Parse turns
			/// it into a count, and a non-numeric value throws FormatException. The loop stops at
			/// the count or the array length, whichever comes first. For example, limit "3" with 5
			/// relations prints the first 3, and limit "0" or a negative value prints none.
			/// </summary>
			private void showRelationInfo(IRelationship[] relations,string limit)
			{
				if (string.IsNullOrEmpty(limit))
				{
					foreach(IRelationship rel in relations)
					{						
						Console.WriteLine("Relation ID: "+rel.Id);
						Console.WriteLine("From: "+rel.ObjectFrom.Name+"  [ID={0}]",rel.ObjectFrom.Id);
						Console.WriteLine("To: "+rel.ObjectTo.Name+"  [ID={0}]",rel.ObjectTo.Id);
						Console.WriteLine("Rel type name: "+rel.GetRelType().Name);
						Console.WriteLine("\n----------------------------------------------\n");
					}
				}
				else
				{
					// A limit larger than the array is harmless because the loop also checks
					// relations.Length.
					int limitNmb = int.Parse(limit);
					for (int i=0;i<limitNmb && i<relations.Length;i++)
					{
						Console.WriteLine("Relation ID: "+relations[i].Id);
						Console.WriteLine("From: "+relations[i].ObjectFrom.Name+"  [ID={0}]",relations[i].ObjectFrom.Id);
						Console.WriteLine("To: "+relations[i].ObjectTo.Name+"  [ID={0}]",relations[i].ObjectTo.Id);
						Console.WriteLine("Rel type name: "+relations[i].GetRelType().Name);
						Console.WriteLine("\n----------------------------------------------\n");						
					}
				}
					
			}
			protected override int DoExecute()
			{
				IObject obj = Repository.GetObject(Arguments.ObjectId);
				IRelationship[] rels = null;
				List<IRelationship> relList = new List<IRelationship>();
				IRelType relType = null;
				
				// Direction is matched case-sensitively, so "Forward" falls through to the error
				// branch and -1.
				if (Arguments.Direction.Equals("forward"))
				{
					rels = obj.GetRelationships(RelDirection.Forward);
				}
				else if (Arguments.Direction.Equals("reverse"))
				{
					rels = obj.GetRelationships(RelDirection.Reverse);					
				}
				else
				{
					Console.WriteLine("Wrong direction parameter. Can only be forward/reverse.");
					return -1;
				}
				// The filter compares relation type names, not ids: every relation whose type has
				// the same name as the type looked up by id is kept.
				if (!string.IsNullOrEmpty(Arguments.RelationTypeID))
				{
					relType = Repository.GetRelTypeById(Arguments.RelationTypeID);
					for(int i=0; i<rels.Length; i++)
					{
						if (rels[i].RelType.Name.Equals(relType.Name))
							relList.Add(rels[i]);
					}
					// Passing null instead of an empty Limit behaves the same, since
					// showRelationInfo tests with IsNullOrEmpty.
					if (relList.Count>0)
					{
						if (!string.IsNullOrEmpty(Arguments.Limit))
							showRelationInfo(relList.ToArray(),Arguments.Limit);
						else
							showRelationInfo(relList.ToArray(),null);
					}
					else
					{
						// Returns -1 when the filter leaves nothing, so an empty result differs
						// from success only in this filtered path.
						Console.WriteLine("Couldn't find relations [ID={0}], for object [Name={1}][ID={2}].",Arguments.RelationTypeID,obj.Name,obj.Id);
						return -1;
					}			
				}
				else if (string.IsNullOrEmpty(Arguments.RelationTypeID))
				{
					if (!string.IsNullOrEmpty(Arguments.Limit))
						showRelationInfo(rels,Arguments.Limit);
					else
						showRelationInfo(rels,null);
				}
				// Also returned when the unfiltered relation array is empty, in which case nothing
				// is printed.
				return 0;
			}
		}
	}
}
