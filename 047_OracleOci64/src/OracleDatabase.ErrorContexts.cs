/*
 * Nested helper classes for OracleDatabase, most of which hold a stored Exception plus one or more
 * strings (or a database reference) and pass them to a chosen ArgumentValidator method through a
 * parameterless instance method. The fields are public and the constructors set nothing, so the
 * caller must assign every field a method reads before calling it; any unassigned reference is
 * null. The void, argument-free methods fit Action, which lets a caller hand one as a delegate and
 * pick the validator call by picking the method. A few classes hold filter state instead:
 * CreateAttrDefClosure, AttrFilter and GetAttrValuesContext return bool for attribute records or
 * definitions. InfoMessageClosure bridges Oracle info-message events to a MessageEventArgs
 * handler.
 */
using System;
using System.Globalization;
using Oracle.ManagedDataAccess.Client;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

public partial class OracleDatabase : IDatabase, ICommandFactory
{
   private sealed partial class DatabaseFault
   {
      /// <summary>
      /// Error and Database come from the other part of this partial class.
      /// Database.Session.UserIdInteger is formatted with the invariant culture, so the text passed
      /// along does not depend on the current thread's culture. If Database or its Session is null,
      /// the method fails with NullReferenceException before it reaches ArgumentValidator.
      /// </summary>
      internal void ThrowFormattedValue()
      {
         ArgumentValidator.pruifpgxhhli(Error, Database.Session.UserIdInteger.ToString(
            CultureInfo.InvariantCulture));
      }
   }

   /// <summary>
   /// Carries a key string and a database reference next to the stored exception. ThrowKey and
   /// ThrowDatabaseValue send different text to the same ArgumentValidator method, so the caller's
   /// choice of method decides which text goes with Error.
   /// </summary>
   private sealed class KeyFault
   {
      public string Key;
      /// <summary>
      /// Read only by ThrowDatabaseValue. ThrowKey works even when this field is left null.
      /// </summary>
      public OracleDatabase Database;
      public Exception Error;

      public KeyFault()
      {
      }

      internal void ThrowKey()
      {
         ArgumentValidator.pruifpgxhhli(Error, Key);
      }

      /// <summary>
      /// Same formatting as DatabaseFault.ThrowFormattedValue. The user id comes from
      /// Database.Session at the moment of the call, not when the object was filled.
      /// </summary>
      internal void ThrowDatabaseValue()
      {
         ArgumentValidator.pruifpgxhhli(Error, Database.Session.UserIdInteger.ToString(
            CultureInfo.InvariantCulture));
      }
   }


   /// <summary>
   /// Holds a name/value pair. Each of the first two methods passes one string, and ThrowNameValue
   /// passes both.
   /// </summary>
   private sealed class PairFault
   {
      public string Name;
      public string Value;
      public Exception Error;

      public PairFault()
      {
      }

      internal void ThrowName()
      {
         ArgumentValidator.pruifpgxhhli(Error, Name);
      }

      internal void ThrowValue()
      {
         ArgumentValidator.pruifpgxhhli(Error, Value);
      }

      internal void ThrowNameValue()
      {
         // The argument order is Value first and Name second, the reverse of the field order.
         // Swapping the fields here would swap the arguments ArgumentValidator receives.
         ArgumentValidator.pruifpgxhhlj(Error, Value, Name);
      }
   }


   /// <summary>
   /// Holds the two ends of a range as strings. No ordering or format is checked here.
   /// </summary>
   private sealed class PartyRemoveContext
   {
      public string Start;
      public string End;
      public Exception Error;

      public PartyRemoveContext()
      {
      }

      internal void ThrowRange()
      {
         // Start is passed before End, following the field order.
         ArgumentValidator.pruifpgxhhlk(Error, Start, End);
      }
   }


   /// <summary>
   /// Holds one text value for a single ArgumentValidator call.
   /// </summary>
   private sealed class SysAuthCreateState
   {
      public string Text;
      public Exception Error;

      public SysAuthCreateState()
      {
      }

      internal void ThrowText()
      {
         ArgumentValidator.pruifpgxhhll(Error, Text);
      }
   }


   /// <summary>
   /// ThrowLabel and ThrowDetail route their strings to two different validator methods, so the two
   /// fields are not interchangeable.
   /// </summary>
   private sealed class LabelDetailFault
   {
      public string Label;
      public string Detail;
      public Exception Error;

      public LabelDetailFault()
      {
      }

      internal void ThrowLabel()
      {
         ArgumentValidator.pruifpgxhhlm(Error, Label);
      }

      internal void ThrowDetail()
      {
         ArgumentValidator.pruifpgxhhll(Error, Detail);
      }
   }


   /// <summary>
   /// Single-name holder whose method uses the same validator method as
   /// LabelDetailFault.ThrowLabel.
   /// </summary>
   private sealed class NameFault
   {
      public string Name;
      public Exception Error;

      public NameFault()
      {
      }

      internal void ThrowName()
      {
         ArgumentValidator.pruifpgxhhlm(Error, Name);
      }
   }


   /// <summary>
   /// Holds two strings and has seven methods. ThrowPrimary sends Primary, and each of the other
   /// six sends Secondary to a distinct ArgumentValidator method. ThrowSecondaryRange calls the
   /// same method as ThrowPrimary, but with Secondary. The caller picks the outcome by choosing
   /// which method to invoke or pass as a delegate.
   /// </summary>
   private sealed class AuthAddContext
   {
      /// <summary>
      /// Read only by ThrowPrimary. Every other method reads Secondary.
      /// </summary>
      public string Primary;
      public string Secondary;
      public Exception Error;

      public AuthAddContext()
      {
      }

      internal void ThrowPrimary()
      {
         ArgumentValidator.pruifpgxhhli(Error, Primary);
      }

      internal void ThrowSecondary()
      {
         ArgumentValidator.pruifpgxhhkt(Error, Secondary);
      }

      internal void ThrowSecondaryNotNull()
      {
         ArgumentValidator.pruifpgxhhkp(Error, Secondary);
      }

      internal void ThrowSecondaryNonEmpty()
      {
         ArgumentValidator.pruifpgxhhju(Error, Secondary);
      }

      internal void ThrowSecondaryRange()
      {
         ArgumentValidator.pruifpgxhhli(Error, Secondary);
      }

      internal void ThrowSecondaryOrdered()
      {
         ArgumentValidator.pruifpgxhhlm(Error, Secondary);
      }

      internal void ThrowSecondaryValid()
      {
         ArgumentValidator.pruifpgxhhma(Error, Secondary);
      }
   }


   /// <summary>
   /// Mirrors AuthAddContext member for member, and each method calls the same ArgumentValidator
   /// method with the same field. A change to one class's call mapping is not carried over to the
   /// other.
   /// </summary>
   private sealed class AuthRemoveContext
   {
      public string Primary;
      public string Secondary;
      public Exception Error;

      public AuthRemoveContext()
      {
      }

      internal void ThrowPrimary()
      {
         ArgumentValidator.pruifpgxhhli(Error, Primary);
      }

      internal void ThrowSecondary()
      {
         ArgumentValidator.pruifpgxhhkt(Error, Secondary);
      }

      internal void ThrowSecondaryNotNull()
      {
         ArgumentValidator.pruifpgxhhkp(Error, Secondary);
      }

      internal void ThrowSecondaryNonEmpty()
      {
         ArgumentValidator.pruifpgxhhju(Error, Secondary);
      }

      internal void ThrowSecondaryRange()
      {
         ArgumentValidator.pruifpgxhhli(Error, Secondary);
      }

      internal void ThrowSecondaryOrdered()
      {
         ArgumentValidator.pruifpgxhhlm(Error, Secondary);
      }

      internal void ThrowSecondaryValid()
      {
         ArgumentValidator.pruifpgxhhma(Error, Secondary);
      }
   }


   /// <summary>
   /// Holds one lookup string for a single validator call.
   /// </summary>
   private sealed class LookupFault
   {
      public string Lookup;
      public Exception Error;

      public LookupFault()
      {
      }

      internal void ThrowLookup()
      {
         ArgumentValidator.pruifpgxhhln(Error, Lookup);
      }
   }


   /// <summary>
   /// Column and Alias go to different validator methods. The validator method ThrowAlias uses is
   /// the same one LookupFault uses.
   /// </summary>
   private sealed class ColumnFault
   {
      public string Column;
      public string Alias;
      public Exception Error;

      public ColumnFault()
      {
      }

      internal void ThrowColumn()
      {
         ArgumentValidator.pruifpgxhhlo(Error, Column);
      }

      internal void ThrowAlias()
      {
         ArgumentValidator.pruifpgxhhln(Error, Alias);
      }
   }


   /// <summary>
   /// Single-item holder. ThrowItem uses the same validator method as NameFault and
   /// LabelDetailFault.ThrowLabel.
   /// </summary>
   private sealed class ListFault
   {
      public string Item;
      public Exception Error;

      public ListFault()
      {
      }

      internal void ThrowItem()
      {
         ArgumentValidator.pruifpgxhhlm(Error, Item);
      }
   }


   /// <summary>
   /// The first five methods each pass only Code, to five different validator methods. The last
   /// three pass Owner, Code and Alias in that order, so all three fields must be set before any of
   /// them runs.
   /// </summary>
   private sealed class AssignmentContext
   {
      public string Code;
      public string Owner;
      public string Alias;
      public Exception Error;

      public AssignmentContext()
      {
      }

      internal void ThrowCode()
      {
         ArgumentValidator.pruifpgxhhli(Error, Code);
      }

      internal void ThrowCodeNotNull()
      {
         ArgumentValidator.pruifpgxhhlo(Error, Code);
      }

      internal void ThrowCodeNonEmpty()
      {
         ArgumentValidator.pruifpgxhhkt(Error, Code);
      }

      internal void ThrowCodeValid()
      {
         ArgumentValidator.pruifpgxhhkp(Error, Code);
      }

      internal void ThrowCodeRange()
      {
         ArgumentValidator.pruifpgxhhma(Error, Code);
      }

      internal void ThrowCodeSpan()
      {
         // The argument order is Owner, Code, Alias, which differs from the field declaration
         // order of Code, Owner, Alias.
         ArgumentValidator.pruifpgxhhlq(Error, Owner, Code, Alias);
      }

      internal void ThrowCodeOrdered()
      {
         ArgumentValidator.pruifpgxhhls(Error, Owner, Code, Alias);
      }

      internal void ThrowCodeMatch()
      {
         ArgumentValidator.pruifpgxhhlu(Error, Owner, Code, Alias);
      }
   }


   /// <summary>
   /// Same shape as AssignmentContext with Name in place of Code. The single-string methods use the
   /// same validator methods, but the three three-argument methods call hhlp, hhlr and hhlt instead
   /// of hhlq, hhls and hhlu.
   /// </summary>
   private sealed class AssignmentRemoveContext
   {
      public string Name;
      public string Owner;
      public string Alias;
      public Exception Error;

      public AssignmentRemoveContext()
      {
      }

      internal void ThrowName()
      {
         ArgumentValidator.pruifpgxhhli(Error, Name);
      }

      internal void ThrowNameNotNull()
      {
         ArgumentValidator.pruifpgxhhlo(Error, Name);
      }

      internal void ThrowNameNonEmpty()
      {
         ArgumentValidator.pruifpgxhhkt(Error, Name);
      }

      internal void ThrowNameValid()
      {
         ArgumentValidator.pruifpgxhhkp(Error, Name);
      }

      internal void ThrowNameRange()
      {
         ArgumentValidator.pruifpgxhhma(Error, Name);
      }

      internal void ThrowNameSpan()
      {
         // Owner is passed first, then Name, then Alias, matching the order used in
         // AssignmentContext.ThrowCodeSpan.
         ArgumentValidator.pruifpgxhhlp(Error, Owner, Name, Alias);
      }

      internal void ThrowNameOrdered()
      {
         ArgumentValidator.pruifpgxhhlr(Error, Owner, Name, Alias);
      }

      internal void ThrowNameMatch()
      {
         ArgumentValidator.pruifpgxhhlt(Error, Owner, Name, Alias);
      }
   }


   /// <summary>
   /// Holds one source string. Its validator method is shared with
   /// PolicyClassUpdateContext.ThrowDestination.
   /// </summary>
   private sealed class PolicyClassCreateContext
   {
      public string Source;
      public Exception Error;

      public PolicyClassCreateContext()
      {
      }

      internal void ThrowSource()
      {
         ArgumentValidator.pruifpgxhhlv(Error, Source);
      }
   }


   /// <summary>
   /// Target and Destination go to different validator methods, so assigning one field's value to
   /// the other changes which call runs.
   /// </summary>
   private sealed class PolicyClassUpdateContext
   {
      public string Target;
      public string Destination;
      public Exception Error;

      public PolicyClassUpdateContext()
      {
      }

      internal void ThrowTarget()
      {
         ArgumentValidator.pruifpgxhhlw(Error, Target);
      }

      internal void ThrowDestination()
      {
         ArgumentValidator.pruifpgxhhlv(Error, Destination);
      }
   }


   /// <summary>
   /// The same Stream value can be sent to two different validator methods, and the method invoked
   /// decides which one.
   /// </summary>
   private sealed class PolicyClassDeleteState
   {
      public string Stream;
      public Exception Error;

      public PolicyClassDeleteState()
      {
      }

      internal void ThrowStream()
      {
         ArgumentValidator.pruifpgxhhlw(Error, Stream);
      }

      internal void ThrowStreamState()
      {
         ArgumentValidator.pruifpgxhhly(Error, Stream);
      }
   }


   /// <summary>
   /// Buffer and Segment each have their own validator method. The one ThrowSegment uses is shared
   /// with PolicyClassDeleteState.ThrowStream and PolicyClassUpdateContext.ThrowTarget.
   /// </summary>
   private sealed class BufferFault
   {
      public string Buffer;
      public string Segment;
      public Exception Error;

      public BufferFault()
      {
      }

      internal void ThrowBuffer()
      {
         ArgumentValidator.pruifpgxhhlz(Error, Buffer);
      }

      internal void ThrowSegment()
      {
         ArgumentValidator.pruifpgxhhlw(Error, Segment);
      }
   }


   /// <summary>
   /// Connection and Endpoint are sent to separate validator methods. Each method reads only its
   /// own field.
   /// </summary>
   private sealed class ConnectionFault
   {
      public string Connection;
      public string Endpoint;
      public Exception Error;

      public ConnectionFault()
      {
      }

      internal void ThrowConnection()
      {
         ArgumentValidator.pruifpgxhhma(Error, Connection);
      }

      internal void ThrowEndpoint()
      {
         ArgumentValidator.pruifpgxhhlz(Error, Endpoint);
      }
   }


   /// <summary>
   /// Holds one cursor string for a single validator call.
   /// </summary>
   private sealed class CursorFault
   {
      public string Cursor;
      public Exception Error;

      public CursorFault()
      {
      }

      internal void ThrowCursor()
      {
         ArgumentValidator.pruifpgxhhma(Error, Cursor);
      }
   }


   /// <summary>
   /// The first three methods each pass one field. ThrowTableOwner passes Table then Owner
   /// together, so both must be assigned before it runs.
   /// </summary>
   private sealed class PolicyItemArgs
   {
      public string Table;
      public string Owner;
      public Exception Error;

      public PolicyItemArgs()
      {
      }

      internal void ThrowTable()
      {
         ArgumentValidator.pruifpgxhhma(Error, Table);
      }

      internal void ThrowOwner()
      {
         ArgumentValidator.pruifpgxhhkt(Error, Owner);
      }

      internal void ThrowOwnerNonEmpty()
      {
         ArgumentValidator.pruifpgxhhkp(Error, Owner);
      }

      internal void ThrowTableOwner()
      {
         ArgumentValidator.pruifpgxhhmc(Error, Table, Owner);
      }
   }


   /// <summary>
   /// Parallel to PolicyItemArgs but without a non-empty variant. ThrowNameOwner passes Name before
   /// Owner to its own validator method.
   /// </summary>
   private sealed class PolicyRemoveItemArgs
   {
      public string Name;
      public string Owner;
      public Exception Error;

      public PolicyRemoveItemArgs()
      {
      }

      internal void ThrowName()
      {
         ArgumentValidator.pruifpgxhhma(Error, Name);
      }

      internal void ThrowOwner()
      {
         ArgumentValidator.pruifpgxhhkt(Error, Owner);
      }

      internal void ThrowNameOwner()
      {
         ArgumentValidator.pruifpgxhhmd(Error, Name, Owner);
      }
   }


   /// <summary>
   /// Holds one parameter string for a single validator call.
   /// </summary>
   private sealed class AnnotationUpdateArgs
   {
      public string Parameter;
      public Exception Error;

      public AnnotationUpdateArgs()
      {
      }

      internal void ThrowParameter()
      {
         ArgumentValidator.pruifpgxhhko(Error, Parameter);
      }
   }


   /// <summary>
   /// Holds one session string. Its validator method is shared with
   /// TransactionFault.ThrowSavepoint.
   /// </summary>
   private sealed class SessionFault
   {
      public string Session;
      public Exception Error;

      public SessionFault()
      {
      }

      internal void ThrowSession()
      {
         ArgumentValidator.pruifpgxhhlc(Error, Session);
      }
   }


   /// <summary>
   /// Transaction and Savepoint go to different validator methods. ThrowTransaction shares its
   /// method with SchemaNameFault and ObjectFault.
   /// </summary>
   private sealed class TransactionFault
   {
      public string Transaction;
      public string Savepoint;
      public Exception Error;

      public TransactionFault()
      {
      }

      internal void ThrowTransaction()
      {
         ArgumentValidator.pruifpgxhhld(Error, Transaction);
      }

      internal void ThrowSavepoint()
      {
         ArgumentValidator.pruifpgxhhlc(Error, Savepoint);
      }
   }


   /// <summary>
   /// Holds one schema name for a single validator call.
   /// </summary>
   private sealed class SchemaNameFault
   {
      public string SchemaName;
      public Exception Error;

      public SchemaNameFault()
      {
      }

      internal void ThrowSchemaName()
      {
         ArgumentValidator.pruifpgxhhld(Error, SchemaName);
      }
   }


   /// <summary>
   /// Holds one object name for a single validator call.
   /// </summary>
   private sealed class ObjectFault
   {
      public string ObjectName;
      public Exception Error;

      public ObjectFault()
      {
      }

      internal void ThrowObjectName()
      {
         ArgumentValidator.pruifpgxhhld(Error, ObjectName);
      }
   }

   /// <summary>
   /// Holds the handler that receives converted messages. The signature of ForwardInfoMessage
   /// matches an Oracle info-message event handler, so it can be subscribed to a connection's
   /// event.
   /// </summary>
   private sealed class InfoMessageClosure
   {
      public EventHandler<MessageEventArgs> MessageReceived;

      public InfoMessageClosure()
      {
      }

      /// <summary>
      /// Only e.Message is copied into the new MessageEventArgs, and sender is passed through
      /// unchanged. If MessageReceived was never assigned, invoking it raises
      /// NullReferenceException inside the Oracle event.
      /// </summary>
      internal void ForwardInfoMessage(object sender, OracleInfoMessageEventArgs e)
      {
         MessageReceived(sender, new MessageEventArgs(e.Message));
      }
   }

   /// <summary>
   /// Holds one index string for a single validator call.
   /// </summary>
   private sealed class IndexFault
   {
      public string Index;
      public Exception Error;

      public IndexFault()
      {
      }

      internal void ThrowIndex()
      {
         ArgumentValidator.pruifpgxhhkd(Error, Index);
      }
   }

   /// <summary>
   /// Holds a view name. It uses the same validator method as IndexFault.
   /// </summary>
   private sealed class ObjTypeDeleteClosure
   {
      public string ViewName;
      public Exception Error;

      public ObjTypeDeleteClosure()
      {
      }

      internal void ThrowViewName()
      {
         ArgumentValidator.pruifpgxhhkd(Error, ViewName);
      }
   }

   /// <summary>
   /// Filter state for attribute records, with its predicate shaped to fit Func or Predicate of
   /// ObjAttrDefRecord.
   /// </summary>
   private sealed class CreateAttrDefClosure
   {
      public string ExcludedId;
      public string ExcludedName;

      public CreateAttrDefClosure()
      {
      }

      /// <summary>
      /// Returns true only when both tests pass. For example, with ExcludedId "A", a Standard
      /// record with Id "A" gives false, a Standard record with Id "B" gives true, and a record
      /// with Id "B" but another storage type gives false. The string != compares values, not
      /// references. ExcludedName is not read here.
      /// </summary>
      internal bool MatchesPlainAttr(ObjAttrDefRecord record)
      {
         return record.Id != ExcludedId && record.StorageType == AttrStorageType.Standard;
      }
   }


   /// <summary>
   /// Keeps a reference to the filter rather than copies of its strings. The error methods
   /// therefore read whatever ExcludedName and ExcludedId hold at call time, and a null Filter
   /// fails before the validator call.
   /// </summary>
   private sealed class CreateAttrDefErrorClosure
   {
      public Exception Error;
      public CreateAttrDefClosure Filter;

      public CreateAttrDefErrorClosure()
      {
      }

      /// <summary>
      /// Sends the filter's excluded name to the same validator method that IndexFault uses.
      /// </summary>
      internal void ThrowExcludedName()
      {
         ArgumentValidator.pruifpgxhhkd(Error, Filter.ExcludedName);
      }

      /// <summary>
      /// Sends the filter's excluded id to a different validator method from ThrowExcludedName.
      /// </summary>
      internal void ThrowExcludedId()
      {
         ArgumentValidator.pruifpgxhhkh(Error, Filter.ExcludedId);
      }
   }

   /// <summary>
   /// Holds the same data as CreateAttrDefClosure and uses the same test, as a separate type.
   /// </summary>
   private sealed class AttrFilter
   {
      public string ExcludedId;
      public string ExcludedName;

      public AttrFilter()
      {
      }

      /// <summary>
      /// Same rule as CreateAttrDefClosure.MatchesPlainAttr. The record passes only if its Id is
      /// not ExcludedId and its storage type is Standard.
      /// </summary>
      internal bool MatchesAttr(ObjAttrDefRecord record)
      {
         return record.Id != ExcludedId && record.StorageType == AttrStorageType.Standard;
      }
   }


   /// <summary>
   /// Pairs an exception with an AttrFilter by reference, the same way CreateAttrDefErrorClosure
   /// pairs one with its closure.
   /// </summary>
   private sealed class AttrFilterFault
   {
      public Exception Error;
      public AttrFilter Filter;

      public AttrFilterFault()
      {
      }

      internal void ThrowExcludedName()
      {
         ArgumentValidator.pruifpgxhhkd(Error, Filter.ExcludedName);
      }

      internal void ThrowExcludedId()
      {
         ArgumentValidator.pruifpgxhhkh(Error, Filter.ExcludedId);
      }
   }

   /// <summary>
   /// Procedure and Owner go to the two validator methods also used by the attribute-filter error
   /// classes for name and id.
   /// </summary>
   private sealed class ObjTypeIndexArgs
   {
      public string Procedure;
      public string Owner;
      public Exception Error;

      public ObjTypeIndexArgs()
      {
      }

      internal void ThrowProcedure()
      {
         ArgumentValidator.pruifpgxhhkd(Error, Procedure);
      }

      internal void ThrowOwner()
      {
         ArgumentValidator.pruifpgxhhkh(Error, Owner);
      }
   }


   /// <summary>
   /// Same field roles and validator mapping as ObjTypeIndexArgs, with Function in place of
   /// Procedure.
   /// </summary>
   private sealed class FunctionFault
   {
      public string Function;
      public string Owner;
      public Exception Error;

      public FunctionFault()
      {
      }

      internal void ThrowFunction()
      {
         ArgumentValidator.pruifpgxhhkd(Error, Function);
      }

      internal void ThrowOwner()
      {
         ArgumentValidator.pruifpgxhhkh(Error, Owner);
      }
   }

   /// <summary>
   /// Holds one module string. Its validator method, hhkj, is the one shared by the next several
   /// classes.
   /// </summary>
   private sealed class ModuleFault
   {
      public string Module;
      public Exception Error;

      public ModuleFault()
      {
      }

      internal void ThrowModule()
      {
         ArgumentValidator.pruifpgxhhkj(Error, Module);
      }
   }

   /// <summary>
   /// Holds one script string for the shared hhkj validator call.
   /// </summary>
   private sealed class RelTypeDeleteArgs
   {
      public string Script;
      public Exception Error;

      public RelTypeDeleteArgs()
      {
      }

      internal void ThrowScript()
      {
         ArgumentValidator.pruifpgxhhkj(Error, Script);
      }
   }

   /// <summary>
   /// Holds one trigger string for the shared hhkj validator call.
   /// </summary>
   private sealed class RelTypeRoleDeleteArgs
   {
      public string Trigger;
      public Exception Error;

      public RelTypeRoleDeleteArgs()
      {
      }

      internal void ThrowTrigger()
      {
         ArgumentValidator.pruifpgxhhkj(Error, Trigger);
      }
   }

   /// <summary>
   /// Sequence and Step both go to the same validator method, so the method chosen only selects
   /// which string accompanies Error.
   /// </summary>
   private sealed class RelTypeAttrDefArgs
   {
      public string Sequence;
      public string Step;
      public Exception Error;

      public RelTypeAttrDefArgs()
      {
      }

      internal void ThrowSequence()
      {
         ArgumentValidator.pruifpgxhhkj(Error, Sequence);
      }

      internal void ThrowStep()
      {
         ArgumentValidator.pruifpgxhhkj(Error, Step);
      }
   }

   /// <summary>
   /// Holds one synonym string for the hhkj validator call.
   /// </summary>
   private sealed class CreateBulkContext
   {
      public string Synonym;
      public Exception Error;

      public CreateBulkContext()
      {
      }

      internal void ThrowSynonym()
      {
         ArgumentValidator.pruifpgxhhkj(Error, Synonym);
      }
   }

   /// <summary>
   /// Package and Body both use hhkj. Each method reads only its own field.
   /// </summary>
   private sealed class DeleteAttrDefContext
   {
      public string Package;
      public string Body;
      public Exception Error;

      public DeleteAttrDefContext()
      {
      }

      internal void ThrowPackage()
      {
         ArgumentValidator.pruifpgxhhkj(Error, Package);
      }

      internal void ThrowBody()
      {
         ArgumentValidator.pruifpgxhhkj(Error, Body);
      }
   }

   /// <summary>
   /// Holds one grant string for the hhkj validator call.
   /// </summary>
   private sealed class DeleteBulkContext
   {
      public string Grant;
      public Exception Error;

      public DeleteBulkContext()
      {
      }

      internal void ThrowGrant()
      {
         ArgumentValidator.pruifpgxhhkj(Error, Grant);
      }
   }

   /// <summary>
   /// Role and Grantee both go to hhkj, one string per method.
   /// </summary>
   private sealed class CreateAttrDefIndexContext
   {
      public string Role;
      public string Grantee;
      public Exception Error;

      public CreateAttrDefIndexContext()
      {
      }

      internal void ThrowRole()
      {
         ArgumentValidator.pruifpgxhhkj(Error, Role);
      }

      internal void ThrowGrantee()
      {
         ArgumentValidator.pruifpgxhhkj(Error, Grantee);
      }
   }

   /// <summary>
   /// Privilege and Target both go to hhkj, one string per method.
   /// </summary>
   private sealed class DeleteAttrDefIndexContext
   {
      public string Privilege;
      public string Target;
      public Exception Error;

      public DeleteAttrDefIndexContext()
      {
      }

      internal void ThrowPrivilege()
      {
         ArgumentValidator.pruifpgxhhkj(Error, Privilege);
      }

      internal void ThrowPrivilegeTarget()
      {
         ArgumentValidator.pruifpgxhhkj(Error, Target);
      }
   }

   /// <summary>
   /// ObjectType must be assigned before IsPlainAttr is called, since the predicate dereferences
   /// it.
   /// </summary>
   private sealed class GetAttrValuesContext
   {
      public IObjType ObjectType;

      public GetAttrValuesContext()
      {
      }

      /// <summary>
      /// IsBulk is tested first, so for a bulk object type every definition gives false whatever
      /// its storage. For a non-bulk type, only definitions with Standard storage give true.
      /// </summary>
      internal bool IsPlainAttr(IAttrDef attrDef)
      {
         return !ObjectType.IsBulk && attrDef.StorageType == AttrStorageType.Standard;
      }
   }


   /// <summary>
   /// Holds one extent string for a single validator call.
   /// </summary>
   private sealed class ExtentFault
   {
      public string Extent;
      public Exception Error;

      public ExtentFault()
      {
      }

      internal void ThrowExtent()
      {
         ArgumentValidator.pruifpgxhhkt(Error, Extent);
      }
   }


   /// <summary>
   /// Holds one index key for a single validator call. It uses the same validator method as
   /// ExtentFault.
   /// </summary>
   private sealed class IndexKeyFault
   {
      public string Key;
      public Exception Error;

      public IndexKeyFault()
      {
      }

      internal void ThrowIndexKey()
      {
         ArgumentValidator.pruifpgxhhkt(Error, Key);
      }
   }

   /// <summary>
   /// Combines a database reference with three strings. ThrowDatabaseValue needs Database, and the
   /// other methods each need only their own string field.
   /// </summary>
   private sealed class RebuildFault
   {
      public OracleDatabase Database;
      public string Table;
      public string Tablespace;
      public string Partition;
      public Exception Error;

      public RebuildFault()
      {
      }

      /// <summary>
      /// Formats Session.UserIdInteger with the invariant culture at call time, as the other
      /// DatabaseValue methods do.
      /// </summary>
      internal void ThrowDatabaseValue()
      {
         ArgumentValidator.pruifpgxhhli(Error, Database.Session.UserIdInteger.ToString(
            CultureInfo.InvariantCulture));
      }

      internal void ThrowTable()
      {
         ArgumentValidator.pruifpgxhhkj(Error, Table);
      }

      internal void ThrowTablespace()
      {
         // Tablespace and Partition go to the same validator method, while Table goes to hhkj.
         ArgumentValidator.pruifpgxhhkt(Error, Tablespace);
      }

      internal void ThrowPartition()
      {
         ArgumentValidator.pruifpgxhhkt(Error, Partition);
      }
   }

   /// <summary>
   /// Holds one constraint string for a single validator call.
   /// </summary>
   private sealed class CheckFault
   {
      public string Constraint;
      public Exception Error;

      public CheckFault()
      {
      }

      internal void ThrowConstraint()
      {
         ArgumentValidator.pruifpgxhhky(Error, Constraint);
      }
   }

   /// <summary>
   /// ThrowDatabaseValue needs Database set, while ThrowFileName needs only FileName.
   /// </summary>
   private sealed class ExportFault
   {
      public OracleDatabase Database;
      public string FileName;
      public Exception Error;

      public ExportFault()
      {
      }

      internal void ThrowDatabaseValue()
      {
         ArgumentValidator.pruifpgxhhli(Error, Database.Session.UserIdInteger.ToString(
            CultureInfo.InvariantCulture));
      }

      internal void ThrowFileName()
      {
         ArgumentValidator.pruifpgxhhky(Error, FileName);
      }
   }

   /// <summary>
   /// Same layout and calls as ExportFault, kept as a separate type.
   /// </summary>
   private sealed class ImportFault
   {
      public OracleDatabase Database;
      public string FileName;
      public Exception Error;

      public ImportFault()
      {
      }

      internal void ThrowDatabaseValue()
      {
         ArgumentValidator.pruifpgxhhli(Error, Database.Session.UserIdInteger.ToString(
            CultureInfo.InvariantCulture));
      }

      internal void ThrowFileName()
      {
         ArgumentValidator.pruifpgxhhky(Error, FileName);
      }
   }

   /// <summary>
   /// Holds one report string, sent to the same validator method as the file-name methods above.
   /// </summary>
   private sealed class RelationshipSetPosContext2
   {
      public string Report;
      public Exception Error;

      public RelationshipSetPosContext2()
      {
      }

      internal void ThrowReport()
      {
         ArgumentValidator.pruifpgxhhky(Error, Report);
      }
   }

   private sealed partial class ErrorLogEntry
   {
      /// <summary>
      /// Only fields are declared in this part of the partial class. The constructor leaves Log and
      /// Error null until the caller assigns them.
      /// </summary>
      public string Log;
      public Exception Error;

      public ErrorLogEntry()
      {
      }
   }
}
