/*
 * Converts values between the client interface datatypes (alias ClientInterface) and the fulltext
 * engine datatypes, in both directions: ToCore_ methods go from interface to engine, and
 * ToInterface_ methods go back. Composite types are rebuilt member by member, and each member goes
 * through the converter for its own type. Converting a search result therefore runs down through
 * the index item into its string, date, number, enum and list converters. Null objects stay null,
 * null lists and arrays become empty ones, enums are matched by member name, and a value with no
 * matching member throws ArgumentException. Scalars and strings pass through unchanged.
 */
using System;
using RaltaDor.IceNet.Sdk;

using ClientInterface = RaltaDor.IceNet.Domain.Fulltext.Service.Interface;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Domain.Fulltext.Service.DatabaseClient
{
    public partial class FulltextServiceDatabaseClient
    {
        /// <summary>
        /// Enthält Methoden zum Konvertieren struktuierter Datentypen.
        /// </summary>
        internal static class Convert
        {
            #region Private Properties.
            /// <summary>
            /// Reads IceNetApplication.Repository on every access, so it returns the repository the
            /// application holds at that moment rather than a value captured earlier.
            /// </summary>
            private static IDatabaseRepository Repository
            {
                get { return IceNetApplication.Repository; }
            }
            #endregion Private Properties.
			// Datatypes
			
			public static Boolean ToInterface_Boolean(Boolean input)
			{
				// Both sides use System.Boolean, so the value is returned as is; the composite
				// converters still call it so that every member goes through a converter named
				// after its type.
				return input;
			}

			/// <summary>
			/// Same pass-through in the interface-to-engine direction; the Boolean members of
			/// FulltextSearchParameters, EscapeQueryString and RequestPreview, go through it.
			/// </summary>
			public static Boolean ToCore_Boolean(Boolean input)
			{
				return input;
			}

			/// <summary>
			/// The DateTime is returned unchanged, including its Kind, so no time zone adjustment
			/// happens between the two sides.
			/// </summary>
			public static DateTime ToInterface_DateTime(DateTime input)
			{
				return input;
			}

			/// <summary>
			/// Pass-through for the engine direction; ToCore_FulltextIndexItem routes
			/// ObjectChangedOn through it.
			/// </summary>
			public static DateTime ToCore_DateTime(DateTime input)
			{
				return input;
			}

			/// <summary>
			/// Builds a new engine step. The relation type name is copied as the same string, and
			/// the direction goes through ToCore_RelDirection. That method throws ArgumentException
			/// for anything other than Forward or Reverse, so one bad step aborts the conversion of
			/// the whole authorization path.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextAuthorizationStep ToCore_FulltextAuthorizationStep(ClientInterface.FulltextAuthorizationStep input)
			{
				return new RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextAuthorizationStep()
				{
					RelTypeName	= ToCore_String(input.RelTypeName),
					Direction	= ToCore_RelDirection(input.Direction)
				};
			}

			/// <summary>
			/// Mirror of the step conversion in the engine-to-interface direction, with
			/// ToInterface_RelDirection applying the same two-value rule.
			/// </summary>
			public static ClientInterface.FulltextAuthorizationStep ToInterface_FulltextAuthorizationStep(RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextAuthorizationStep input)
			{
				return new ClientInterface.FulltextAuthorizationStep()
				{
					RelTypeName	= ToInterface_String(input.RelTypeName),
					Direction	= ToInterface_RelDirection(input.Direction)
				};
			}

			/// <summary>
			/// Maps by member name rather than by numeric value, so the two enums' underlying
			/// numbers may differ without harm. A member added to either enum needs a matching case
			/// here and in the reverse method, or that value throws.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextAuthorizationTarget ToCore_FulltextAuthorizationTarget(ClientInterface.FulltextAuthorizationTarget input)
			{
				switch(input)
				{
					case ClientInterface.FulltextAuthorizationTarget.None: return RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextAuthorizationTarget.None;
					case ClientInterface.FulltextAuthorizationTarget.Object: return RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextAuthorizationTarget.Object;
					case ClientInterface.FulltextAuthorizationTarget.Folder: return RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextAuthorizationTarget.Folder;
					case ClientInterface.FulltextAuthorizationTarget.Both: return RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextAuthorizationTarget.Both;
					// Reached for a value with no named member, e.g. the integer 9 cast to the
					// enum; the exception names the parameter "input".
					default: throw new ArgumentException("Unexpected value!", nameof(input));
				}
			}

			/// <summary>
			/// Reverse mapping over the same four members. ToInterface_FulltextIndexItem and
			/// ToInterface_FulltextIndexTask call it, so an unknown engine value makes the whole
			/// item or task conversion fail.
			/// </summary>
			public static ClientInterface.FulltextAuthorizationTarget ToInterface_FulltextAuthorizationTarget(RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextAuthorizationTarget input)
			{
				switch(input)
				{
					case RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextAuthorizationTarget.None: return ClientInterface.FulltextAuthorizationTarget.None;
					case RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextAuthorizationTarget.Object: return ClientInterface.FulltextAuthorizationTarget.Object;
					case RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextAuthorizationTarget.Folder: return ClientInterface.FulltextAuthorizationTarget.Folder;
					case RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextAuthorizationTarget.Both: return ClientInterface.FulltextAuthorizationTarget.Both;
					default: throw new ArgumentException("Unexpected value!", nameof(input));
				}
			}

			/// <summary>
			/// Returns null for null input. Otherwise it builds a new engine field: the field type
			/// is mapped through ToCore_FulltextIndexFieldType and the three strings are copied
			/// unchanged.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexField ToCore_FulltextIndexField(ClientInterface.FulltextIndexField input)
			{
				// Returning null instead of throwing means a null entry in an AdditionalFields
				// list comes out as a null entry at the same position in the converted list.
				if (input == null) return null;
				return new RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexField()
				{
					FieldType		= ToCore_FulltextIndexFieldType(input.FieldType),
					AttrDefDeclTypeName= ToCore_String(input.AttrDefDeclTypeName),
					AttrDefName		= ToCore_String(input.AttrDefName),
					Value		= ToCore_String(input.Value)
				};
			}

			/// <summary>
			/// Same field-by-field copy in the engine-to-interface direction, with the same null
			/// rule.
			/// </summary>
			public static ClientInterface.FulltextIndexField ToInterface_FulltextIndexField(RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexField input)
			{
				if (input == null) return null;
				return new ClientInterface.FulltextIndexField()
				{
					FieldType		= ToInterface_FulltextIndexFieldType(input.FieldType),
					AttrDefDeclTypeName= ToInterface_String(input.AttrDefDeclTypeName),
					AttrDefName		= ToInterface_String(input.AttrDefName),
					Value		= ToInterface_String(input.Value)
				};
			}

			/// <summary>
			/// Covers eight members. A field type added on the interface side without a case here
			/// makes ToCore_FulltextIndexField throw ArgumentException, and with it the conversion
			/// of the whole task.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexFieldType ToCore_FulltextIndexFieldType(ClientInterface.FulltextIndexFieldType input)
			{
				switch(input)
				{
					case ClientInterface.FulltextIndexFieldType.Name: return RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexFieldType.Name;
					case ClientInterface.FulltextIndexFieldType.Description: return RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexFieldType.Description;
					case ClientInterface.FulltextIndexFieldType.TypeDisplayName: return RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexFieldType.TypeDisplayName;
					case ClientInterface.FulltextIndexFieldType.CreatedBy: return RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexFieldType.CreatedBy;
					case ClientInterface.FulltextIndexFieldType.ChangedBy: return RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexFieldType.ChangedBy;
					case ClientInterface.FulltextIndexFieldType.FolderName: return RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexFieldType.FolderName;
					case ClientInterface.FulltextIndexFieldType.FileName: return RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexFieldType.FileName;
					case ClientInterface.FulltextIndexFieldType.Attribute: return RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexFieldType.Attribute;
					default: throw new ArgumentException("Unexpected value!", nameof(input));
				}
			}

			/// <summary>
			/// Reverse of the eight-member mapping; ToInterface_FulltextIndexField uses it when
			/// search results are returned.
			/// </summary>
			public static ClientInterface.FulltextIndexFieldType ToInterface_FulltextIndexFieldType(RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexFieldType input)
			{
				switch(input)
				{
					case RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexFieldType.Name: return ClientInterface.FulltextIndexFieldType.Name;
					case RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexFieldType.Description: return ClientInterface.FulltextIndexFieldType.Description;
					case RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexFieldType.TypeDisplayName: return ClientInterface.FulltextIndexFieldType.TypeDisplayName;
					case RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexFieldType.CreatedBy: return ClientInterface.FulltextIndexFieldType.CreatedBy;
					case RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexFieldType.ChangedBy: return ClientInterface.FulltextIndexFieldType.ChangedBy;
					case RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexFieldType.FolderName: return ClientInterface.FulltextIndexFieldType.FolderName;
					case RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexFieldType.FileName: return ClientInterface.FulltextIndexFieldType.FileName;
					case RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexFieldType.Attribute: return ClientInterface.FulltextIndexFieldType.Attribute;
					default: throw new ArgumentException("Unexpected value!", nameof(input));
				}
			}

			/// <summary>
			/// Null stays null; otherwise each of the fourteen members is converted by its own
			/// converter. The three list members come out non-null even when the input lists are
			/// null, so a null AuthorizationProfiles becomes an empty list. An unmapped
			/// AuthorizationTarget throws and discards the whole item.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexItem ToCore_FulltextIndexItem(ClientInterface.FulltextIndexItem input)
			{
				if (input == null) return null;
				return new RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexItem()
				{
					ObjectId			= ToCore_String(input.ObjectId),
					ObjectName			= ToCore_String(input.ObjectName),
					ObjectDescription		= ToCore_String(input.ObjectDescription),
					ObjectType			= ToCore_String(input.ObjectType),
					ObjectTypeDisplayName		= ToCore_String(input.ObjectTypeDisplayName),
					ObjectChangedOn		= ToCore_DateTime(input.ObjectChangedOn),
					FileVersion			= ToCore_Int64(input.FileVersion),
					FileName			= ToCore_String(input.FileName),
					FileContentSize		= ToCore_Int64(input.FileContentSize),
					FileContentUuid		= ToCore_String(input.FileContentUuid),
					AuthorizationTarget		= ToCore_FulltextAuthorizationTarget(input.AuthorizationTarget),
					AuthorizationPath		= ToCore_List_FulltextAuthorizationStep(input.AuthorizationPath),
					AuthorizationProfiles		= ToCore_List_String(input.AuthorizationProfiles),
					AdditionalFields		= ToCore_List_FulltextIndexField(input.AdditionalFields)
				};
			}

			/// <summary>
			/// Engine-to-interface counterpart of the item conversion.
			/// ToInterface_FulltextSearchResult calls it for each result's Item, so a null Item
			/// stays null in the returned result.
			/// </summary>
			public static ClientInterface.FulltextIndexItem ToInterface_FulltextIndexItem(RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexItem input)
			{
				if (input == null) return null;
				return new ClientInterface.FulltextIndexItem()
				{
					ObjectId			= ToInterface_String(input.ObjectId),
					ObjectName			= ToInterface_String(input.ObjectName),
					ObjectDescription		= ToInterface_String(input.ObjectDescription),
					ObjectType			= ToInterface_String(input.ObjectType),
					ObjectTypeDisplayName		= ToInterface_String(input.ObjectTypeDisplayName),
					ObjectChangedOn		= ToInterface_DateTime(input.ObjectChangedOn),
					FileVersion			= ToInterface_Int64(input.FileVersion),
					FileName			= ToInterface_String(input.FileName),
					FileContentSize		= ToInterface_Int64(input.FileContentSize),
					FileContentUuid		= ToInterface_String(input.FileContentUuid),
					AuthorizationTarget		= ToInterface_FulltextAuthorizationTarget(input.AuthorizationTarget),
					AuthorizationPath		= ToInterface_List_FulltextAuthorizationStep(input.AuthorizationPath),
					AuthorizationProfiles		= ToInterface_List_String(input.AuthorizationProfiles),
					AdditionalFields		= ToInterface_List_FulltextIndexField(input.AdditionalFields)
				};
			}

			/// <summary>
			/// Three members: Object, File and FileVersion. Used for the ItemType of an index task.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexItemType ToCore_FulltextIndexItemType(ClientInterface.FulltextIndexItemType input)
			{
				switch(input)
				{
					case ClientInterface.FulltextIndexItemType.Object: return RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexItemType.Object;
					case ClientInterface.FulltextIndexItemType.File: return RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexItemType.File;
					case ClientInterface.FulltextIndexItemType.FileVersion: return RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexItemType.FileVersion;
					default: throw new ArgumentException("Unexpected value!", nameof(input));
				}
			}

			/// <summary>
			/// Reverse of the three-member item type mapping.
			/// </summary>
			public static ClientInterface.FulltextIndexItemType ToInterface_FulltextIndexItemType(RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexItemType input)
			{
				switch(input)
				{
					case RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexItemType.Object: return ClientInterface.FulltextIndexItemType.Object;
					case RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexItemType.File: return ClientInterface.FulltextIndexItemType.File;
					case RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexItemType.FileVersion: return ClientInterface.FulltextIndexItemType.FileVersion;
					default: throw new ArgumentException("Unexpected value!", nameof(input));
				}
			}

			/// <summary>
			/// Null stays null. Otherwise TaskType, ItemType and AuthorizationTarget must each be a
			/// named member, or ArgumentException is thrown. Null lists become empty lists, while
			/// the strings and FileVersion are copied unchanged.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexTask ToCore_FulltextIndexTask(ClientInterface.FulltextIndexTask input)
			{
				if (input == null) return null;
				return new RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexTask()
				{
					TaskType			= ToCore_FulltextIndexTaskType(input.TaskType),
					ItemType			= ToCore_FulltextIndexItemType(input.ItemType),
					ObjectId			= ToCore_String(input.ObjectId),
					FileVersion			= ToCore_Int64(input.FileVersion),
					AuthorizationTarget		= ToCore_FulltextAuthorizationTarget(input.AuthorizationTarget),
					AuthorizationPath		= ToCore_List_FulltextAuthorizationStep(input.AuthorizationPath),
					AuthorizationProfiles	= ToCore_List_String(input.AuthorizationProfiles),
					AdditionalText		= ToCore_String(input.AdditionalText),
					AdditionalFields		= ToCore_List_FulltextIndexField(input.AdditionalFields)
				};
			}

			/// <summary>
			/// Engine-to-interface counterpart of the task conversion, with the same null and enum
			/// rules.
			/// </summary>
			public static ClientInterface.FulltextIndexTask ToInterface_FulltextIndexTask(RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexTask input)
			{
				if (input == null) return null;
				return new ClientInterface.FulltextIndexTask()
				{
					TaskType			= ToInterface_FulltextIndexTaskType(input.TaskType),
					ItemType			= ToInterface_FulltextIndexItemType(input.ItemType),
					ObjectId			= ToInterface_String(input.ObjectId),
					FileVersion			= ToInterface_Int64(input.FileVersion),
					AuthorizationTarget		= ToInterface_FulltextAuthorizationTarget(input.AuthorizationTarget),
					AuthorizationPath		= ToInterface_List_FulltextAuthorizationStep(input.AuthorizationPath),
					AuthorizationProfiles	= ToInterface_List_String(input.AuthorizationProfiles),
					AdditionalText		= ToInterface_String(input.AdditionalText),
					AdditionalFields		= ToInterface_List_FulltextIndexField(input.AdditionalFields)
				};
			}

			/// <summary>
			/// Only Update and Delete are known. Any other value throws, and through
			/// ToCore_List_FulltextIndexTask it stops the whole batch before
			/// FulltextSubmitIndexTasks hands anything to the engine.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexTaskType ToCore_FulltextIndexTaskType(ClientInterface.FulltextIndexTaskType input)
			{
				switch(input)
				{
					case ClientInterface.FulltextIndexTaskType.Update: return RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexTaskType.Update;
					case ClientInterface.FulltextIndexTaskType.Delete: return RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexTaskType.Delete;
					default: throw new ArgumentException("Unexpected value!", nameof(input));
				}
			}

			/// <summary>
			/// Reverse of the two-value task type mapping.
			/// </summary>
			public static ClientInterface.FulltextIndexTaskType ToInterface_FulltextIndexTaskType(RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexTaskType input)
			{
				switch(input)
				{
					case RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexTaskType.Update: return ClientInterface.FulltextIndexTaskType.Update;
					case RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexTaskType.Delete: return ClientInterface.FulltextIndexTaskType.Delete;
					default: throw new ArgumentException("Unexpected value!", nameof(input));
				}
			}

			/// <summary>
			/// Null stays null. Offset, MaxResults and the fragment settings are passed without any
			/// range check here. The two string arrays go through ToCore_Array_String, so null
			/// arrays become empty arrays but non-null arrays are handed over as the same instance.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextSearchParameters ToCore_FulltextSearchParameters(ClientInterface.FulltextSearchParameters input)
			{
				if (input == null) return null;
				return new RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextSearchParameters()
				{
					QueryString			= ToCore_String(input.QueryString),
					EscapeQueryString		= ToCore_Boolean(input.EscapeQueryString),
					Offset			= ToCore_Int32(input.Offset),
					MaxResults			= ToCore_Int32(input.MaxResults),
					RequestPreview		= ToCore_Boolean(input.RequestPreview),
					FragmentLength		= ToCore_Int32(input.FragmentLength),
					FragmentsCount		= ToCore_Int32(input.FragmentsCount),
					ObjTypes			= ToCore_Array_String(input.ObjTypes),
					Memberships			= ToCore_Array_String(input.Memberships)
				};
			}
			/// <summary>
			/// Engine-to-interface counterpart of the parameter conversion, with the same array
			/// handling.
			/// </summary>
			public static ClientInterface.FulltextSearchParameters ToInterface_FulltextSearchParameters(RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextSearchParameters input)
			{
				if (input == null) return null;
				return new ClientInterface.FulltextSearchParameters()
				{
					QueryString			= ToInterface_String(input.QueryString),
					EscapeQueryString		= ToInterface_Boolean(input.EscapeQueryString),
					Offset			= ToInterface_Int32(input.Offset),
					MaxResults			= ToInterface_Int32(input.MaxResults),
					RequestPreview		= ToInterface_Boolean(input.RequestPreview),
					FragmentLength		= ToInterface_Int32(input.FragmentLength),
					FragmentsCount		= ToInterface_Int32(input.FragmentsCount),
					ObjTypes			= ToInterface_Array_String(input.ObjTypes),
					Memberships			= ToInterface_Array_String(input.Memberships)
				};
			}

			/// <summary>
			/// Null stays null. The nested Item goes through ToCore_FulltextIndexItem, so a null
			/// Item stays null, and PreviewXml is copied unchanged.
			/// </summary>
			public static RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextSearchResult ToCore_FulltextSearchResult(ClientInterface.FulltextSearchResult input)
			{
				if (input == null) return null;
				return new RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextSearchResult()
				{
					Item			= ToCore_FulltextIndexItem(input.Item),
					PreviewXml		= ToCore_String(input.PreviewXml)
				};
			}
			/// <summary>
			/// Called by ToInterface_List_FulltextSearchResult for each engine result that
			/// FulltextSearch returns.
			/// </summary>
			public static ClientInterface.FulltextSearchResult ToInterface_FulltextSearchResult(RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextSearchResult input)
			{
				if (input == null) return null;
				return new ClientInterface.FulltextSearchResult()
				{
					Item			= ToInterface_FulltextIndexItem(input.Item),
					PreviewXml		= ToInterface_String(input.PreviewXml)
				};
			}

			/// <summary>
			/// Int32 pass-through with no clamping, so a negative Offset or MaxResults reaches the
			/// other side unchanged.
			/// </summary>
			public static Int32 ToInterface_Int32(Int32 input)
			{
				return input;
			}

			public static Int32 ToCore_Int32(Int32 input)
			{
				return input;
			}

			/// <summary>
			/// Int64 pass-through, used for FileVersion and FileContentSize.
			/// </summary>
			public static Int64 ToInterface_Int64(Int64 input)
			{
				return input;
			}

			public static Int64 ToCore_Int64(Int64 input)
			{
				return input;
			}

			/// <summary>
			/// Builds a new list with one converted element per input element, in the same order.
			/// For example, [s1, s2] gives [ToCore(s1), ToCore(s2)], so the result is never the
			/// input list itself.
			/// </summary>
			public static System.Collections.Generic.List<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextAuthorizationStep> ToCore_List_FulltextAuthorizationStep(System.Collections.Generic.List<ClientInterface.FulltextAuthorizationStep> input)
			{
				// A null list yields a new empty list, so the composite converters never store
				// null in a list member.
				if (input == null) return new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextAuthorizationStep>();
				System.Collections.Generic.List<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextAuthorizationStep> output = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextAuthorizationStep>();
				// The indexed loop over Count keeps the element order. A conversion error in any
				// element throws out of the loop, and no partial list is returned.
				for (Int32 i = 0; i < input.Count; i++)
				{
					output.Add(ToCore_FulltextAuthorizationStep(input[i]));
				}
				return output;
			}

			/// <summary>
			/// Same shape as the step list conversion, in the engine-to-interface direction.
			/// </summary>
			public static System.Collections.Generic.List<ClientInterface.FulltextAuthorizationStep> ToInterface_List_FulltextAuthorizationStep(System.Collections.Generic.List<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextAuthorizationStep> input)
			{
				if (input == null) return new System.Collections.Generic.List<ClientInterface.FulltextAuthorizationStep>();
				System.Collections.Generic.List<ClientInterface.FulltextAuthorizationStep> output = new System.Collections.Generic.List<ClientInterface.FulltextAuthorizationStep>();
				for (Int32 i = 0; i < input.Count; i++)
				{
					output.Add(ToInterface_FulltextAuthorizationStep(input[i]));
				}
				return output;
			}

			/// <summary>
			/// Null elements survive as null elements because ToCore_FulltextIndexField returns
			/// null for them; [f1, null] becomes [g1, null].
			/// </summary>
			public static System.Collections.Generic.List<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexField> ToCore_List_FulltextIndexField(System.Collections.Generic.List<ClientInterface.FulltextIndexField> input)
			{
				if (input == null) return new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexField>();
				System.Collections.Generic.List<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexField> output = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexField>();
				for (Int32 i = 0; i < input.Count; i++)
				{
					output.Add(ToCore_FulltextIndexField(input[i]));
				}
				return output;
			}

			public static System.Collections.Generic.List<ClientInterface.FulltextIndexField> ToInterface_List_FulltextIndexField(System.Collections.Generic.List<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexField> input)
			{
				if (input == null) return new System.Collections.Generic.List<ClientInterface.FulltextIndexField>();
				System.Collections.Generic.List<ClientInterface.FulltextIndexField> output = new System.Collections.Generic.List<ClientInterface.FulltextIndexField>();
				for (Int32 i = 0; i < input.Count; i++)
				{
					output.Add(ToInterface_FulltextIndexField(input[i]));
				}
				return output;
			}

			/// <summary>
			/// FulltextSubmitIndexTasks converts its whole argument here before calling the engine.
			/// A null task list therefore reaches the engine as an empty list, and a null task
			/// reaches it as a null element.
			/// </summary>
			public static System.Collections.Generic.List<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexTask> ToCore_List_FulltextIndexTask(System.Collections.Generic.List<ClientInterface.FulltextIndexTask> input)
			{
				if (input == null) return new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexTask>();
				System.Collections.Generic.List<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexTask> output = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexTask>();
				for (Int32 i = 0; i < input.Count; i++)
				{
					output.Add(ToCore_FulltextIndexTask(input[i]));
				}
				return output;
			}

			/// <summary>
			/// Engine-to-interface counterpart of the task list conversion.
			/// </summary>
			public static System.Collections.Generic.List<ClientInterface.FulltextIndexTask> ToInterface_List_FulltextIndexTask(System.Collections.Generic.List<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextIndexTask> input)
			{
				if (input == null) return new System.Collections.Generic.List<ClientInterface.FulltextIndexTask>();
				System.Collections.Generic.List<ClientInterface.FulltextIndexTask> output = new System.Collections.Generic.List<ClientInterface.FulltextIndexTask>();
				for (Int32 i = 0; i < input.Count; i++)
				{
					output.Add(ToInterface_FulltextIndexTask(input[i]));
				}
				return output;
			}

			/// <summary>
			/// Interface-to-engine counterpart of the search result list conversion.
			/// </summary>
			public static System.Collections.Generic.List<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextSearchResult> ToCore_List_FulltextSearchResult(System.Collections.Generic.List<ClientInterface.FulltextSearchResult> input)
			{
				if (input == null) return new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextSearchResult>();
				System.Collections.Generic.List<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextSearchResult> output = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextSearchResult>();
				for (Int32 i = 0; i < input.Count; i++)
				{
					output.Add(ToCore_FulltextSearchResult(input[i]));
				}
				return output;
			}

			/// <summary>
			/// FulltextSearch returns the engine results through here, so on success the caller's
			/// searchResults is a list even when the engine returned null.
			/// </summary>
			public static System.Collections.Generic.List<ClientInterface.FulltextSearchResult> ToInterface_List_FulltextSearchResult(System.Collections.Generic.List<RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes.FulltextSearchResult> input)
			{
				if (input == null) return new System.Collections.Generic.List<ClientInterface.FulltextSearchResult>();
				System.Collections.Generic.List<ClientInterface.FulltextSearchResult> output = new System.Collections.Generic.List<ClientInterface.FulltextSearchResult>();
				for (Int32 i = 0; i < input.Count; i++)
				{
					output.Add(ToInterface_FulltextSearchResult(input[i]));
				}
				return output;
			}

			/// <summary>
			/// Creates a new list holding the same string references, null entries included; later
			/// changes to the source list do not affect the copy.
			/// </summary>
			public static System.Collections.Generic.List<String> ToCore_List_String(System.Collections.Generic.List<String> input)
			{
				if (input == null) return new System.Collections.Generic.List<String>();
				System.Collections.Generic.List<String> output = new System.Collections.Generic.List<String>();
				for (Int32 i = 0; i < input.Count; i++)
				{
					output.Add(ToCore_String(input[i]));
				}
				return output;
			}

			/// <summary>
			/// Same list copy in the engine-to-interface direction.
			/// </summary>
			public static System.Collections.Generic.List<String> ToInterface_List_String(System.Collections.Generic.List<String> input)
			{
				if (input == null) return new System.Collections.Generic.List<String>();
				System.Collections.Generic.List<String> output = new System.Collections.Generic.List<String>();
				for (Int32 i = 0; i < input.Count; i++)
				{
					output.Add(ToInterface_String(input[i]));
				}
				return output;
			}

			/// <summary>
			/// Two members, Forward and Reverse; the engine side uses the core model enum.
			/// </summary>
			public static RaltaDor.IceNet.Core.Model.RelDirection ToCore_RelDirection(ClientInterface.RelDirection input)
			{
				switch(input)
				{
					case ClientInterface.RelDirection.Forward: return RaltaDor.IceNet.Core.Model.RelDirection.Forward;
					case ClientInterface.RelDirection.Reverse: return RaltaDor.IceNet.Core.Model.RelDirection.Reverse;
					default: throw new ArgumentException("Unexpected value!", nameof(input));
				}
			}

			/// <summary>
			/// Reverse mapping of the two directions.
			/// </summary>
			public static ClientInterface.RelDirection ToInterface_RelDirection(RaltaDor.IceNet.Core.Model.RelDirection input)
			{
				switch(input)
				{
					case RaltaDor.IceNet.Core.Model.RelDirection.Forward: return ClientInterface.RelDirection.Forward;
					case RaltaDor.IceNet.Core.Model.RelDirection.Reverse: return ClientInterface.RelDirection.Reverse;
					default: throw new ArgumentException("Unexpected value!", nameof(input));
				}
			}

			/// <summary>
			/// Strings pass through unchanged: null stays null, and an empty string stays empty
			/// with no trimming.
			/// </summary>
			public static String ToInterface_String(String input)
			{
				return input;
			}

			/// <summary>
			/// Engine-direction pass-through used by every string member of the composite
			/// converters.
			/// </summary>
			public static String ToCore_String(String input)
			{
				return input;
			}

			/// <summary>
			/// Unlike the list converters, a non-null array is returned as the same instance rather
			/// than copied, so both sides share it and a change made through one side is seen
			/// through the other. Only null is replaced, by a new zero-length array.
			/// </summary>
			public static System.String[] ToCore_Array_String(System.String[] input)
			{
				if (input == null) return new String[0];
				return input;
			}
			/// <summary>
			/// Same array rule in the engine-to-interface direction.
			/// </summary>
			public static System.String[] ToInterface_Array_String(System.String[] input)
			{
				if (input == null) return new String[0];
				return input;
			}

        }
    }
}
