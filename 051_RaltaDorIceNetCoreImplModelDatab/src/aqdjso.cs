/*
 * Keeps a stored link between a source object and a target object under a given type, caching its
 * description and audit fields in memory and sending changes to the type's database access. The
 * constructor registers the link with both end objects, while Destroy and ytktxo unregister it,
 * and ytktxn clears every reference and marks the link invalid. Every write path first calls
 * CheckModifiable. It then picks the _Xpm or plain database call by the type's rcgyxt flag and
 * re-reads the details to refresh the changed-by and changed-on values. Attribute reads and writes
 * go to a per-instance attribute manager.
 */
using System;
using System.Diagnostics;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Model;


namespace RaltaDor.IceNet.CoreImpl.Model.Database;
[DebuggerDisplay("Type:[{RelType.Name}], Id:[{Id}], Description:[{Description}]")]
public class aqdjso : aqdjtq, IRelationship
{

	#region Fields
	/// <summary>
	/// Id of the link, used as the key for every database call and log message.
	/// </summary>
	public string gemxhb;

	public string gemxhc;
	/// <summary>
	/// Validity flag: true from construction, set false by ytktxn and ytktxo.
	/// </summary>
	public bool gemxhd;

	private string _createdBy;

	private System.DateTime _createdOn;

	private string _changedBy;

	private System.DateTime _changedOn;

	/// <summary>
	/// Source end; GetObject returns it for Direction.From.
	/// </summary>
	public aqdjtp gemxhi;

	/// <summary>
	/// Target end; GetObject returns it for any direction other than From.
	/// </summary>
	public aqdjtp gemxhj;

	/// <summary>
	/// Type of the link; wccopo exposes it for storage kind, database access and the rcgyxt flag.
	/// </summary>
	public aqdjtn gemxhk;

	/// <summary>
	/// Attribute manager bound to this instance in the constructor; ytktxn sets it to null.
	/// </summary>
	public CStdRelAttrMgrImpl gemxhl = null;
	#endregion


	#region Constructors
	public aqdjso(aqdjtn pType, aqdjtp pObjFrom, aqdjtp pObjTo, string id, string description, string createdBy, System.DateTime createdOn, string changedBy, System.DateTime changedOn)
	{
		gemxhb = id;
		gemxhc = description;
		gemxhd = true;
		gemxhi = pObjFrom;
		gemxhj = pObjTo;
		gemxhk = pType;
		_createdBy = createdBy;
		_createdOn = createdOn;
		_changedBy = changedBy;
		_changedOn = changedOn;
		gemxhl = new CStdRelAttrMgrImpl(this);
		// Registers the link as outgoing on the source and incoming on the target; the matching
		// vpclpf calls in Destroy and ytktxo remove these entries.
		gemxhi.vpclpe(this, Direction.From);
		gemxhj.vpclpe(this, Direction.To);

		return;
	}

	#endregion


	#region Methods
	public string Id
	{
		get
		{
			return gemxhb;
		}
	}
	public string Description
	{
		get
		{
			return gemxhc;
		}
		set
		{
			// Validation and storage run first, so a rejected value throws before the log line and
			// leaves no log entry.
			UpdateDescription(value);
			qwqhkg.jmevbd("DCL-1000: Relationship [ID={0}] of type [Name={1}]: description set to [{2}] by user [Name={3}].", gemxhb, gemxhk.Name, value, wccopp.UpdateContext.UserName);
			return;
		}
	}
	public IRelType RelType
	{
		get
		{
			return GetRelType();
		}
	}
	public IObject ObjectFrom
	{
		get
		{
			return GetObject(Direction.From);
		}
	}
	public IObject ObjectTo
	{
		get
		{
			return GetObject(Direction.To);
		}
	}
	public bool IsValid
	{
		get
		{
			return gemxhd;
		}
	}
	/// <summary>
	/// Detaches this instance in memory only, with no database call: it drops the ends, the type
	/// and the attribute manager and marks it invalid. Members that go through wccopo, the ends or
	/// the manager depend on these fields afterwards.
	/// </summary>
	public void ytktxn()
	{
		gemxhd = false;
		gemxhi = null;
		gemxhj = null;
		gemxhk = null;
		gemxhl = null;

		return;
	}
	/// <summary>
	/// Refreshes the description and audit fields from storage. Ids that the sql bridge recognises
	/// are read through that bridge, and other ids through RelationshipGetDetails. A record
	/// reported as missing is passed with its id to qwqhkm.gpnwdo.
	/// </summary>
	public void Reload()
	{
		bool pExists = false;
		RelRecord pResult;
		try
		{
			if ((wccopo.rcgyxv.SqlBridge.IsBridgedId(gemxhb)))
			{
				pExists = wccopo.rcgyxv.SqlBridge.GetRelationship(wccopo.rcgyxv, gemxhb, out pResult);
			}
			else
			{
				wccopo.rcgyxu.RelationshipGetDetails(gemxhb, out pExists, out pResult);
			}
			if (!(pExists))
			{
				qwqhkm.gpnwdo(null, gemxhb);
			}
			gemxhc = pResult.Description;
			_createdBy = pResult.CreatedBy;
			_createdOn = pResult.CreatedOn;
			_changedBy = pResult.ChangedBy;
			_changedOn = pResult.ChangedOn;
		}
		catch (IceNetRuntimeException)
		{
			// Runtime exceptions pass through unchanged. Database exceptions go to CCheckImpl,
			// with an id-based handler for the Unexpected code. Any other exception is wrapped by
			// qwqhkm.gpnvzc.
			throw;
		}
		catch (DatabaseImplException ex)
		{
			CCheckImpl.CheckException(ex, DatabaseImplErrorCode.Unexpected, () => { qwqhkm.gpnwdo(ex, gemxhb); });
			CCheckImpl.LogAndThrow(ex);
		}
		catch (Exception ex)
		{
			throw qwqhkm.gpnvzc(ex);
		}

		return;
	}

	public string CreatedBy
	{
		get
		{
			return _createdBy;
		}
	}

	public DateTime CreatedOn
	{
		get
		{
			return _createdOn;
		}
	}

	public string ChangedBy
	{
		get
		{
			return _changedBy;
		}
	}

	public DateTime ChangedOn
	{
		get
		{
			return _changedOn;
		}
	}

	/// <summary>
	/// Updates only the change stamp in storage, then copies back the changed-by and changed-on
	/// values that the database produced. The description is left alone.
	/// </summary>
	public void Touch()
	{
		CheckModifiable();
		try
		{
			bool lActThere;
			RelRecord dummy;
			// Both branches touch the record and then re-read it, so the cached audit fields match
			// what storage recorded rather than local time.
			if (wccopo.rcgyxt)
			{
				wccopo.rcgyxu.RelationshipTouch_Xpm(gemxhb);
				wccopo.rcgyxu.RelationshipGetDetails_Xpm(gemxhb, out lActThere, out dummy);
			}
			else
			{
				wccopo.rcgyxu.RelationshipTouch(gemxhb);
				wccopo.rcgyxu.RelationshipGetDetails(gemxhb, out lActThere, out dummy);
			}
			_changedBy = dummy.ChangedBy;
			_changedOn = dummy.ChangedOn;
			qwqhkg.jmevbd("DCL-1000: Relationship [ID={0}] of type [Name={1}] touched by user [Name={2}].", gemxhb, gemxhk.Name, wccopp.UpdateContext.UserName);
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException ex)
		{
			CCheckImpl.CheckException(ex, DatabaseImplErrorCode.Unexpected, () => { qwqhkm.gpnwdo(ex, gemxhb); });
			CCheckImpl.LogAndThrow(ex);
		}
		catch (Exception ex)
		{
			throw qwqhkm.gpnvzc(ex);
		}

		return;
	}

	public IObject GetObject(Direction dir)
	{
		if ((dir == Direction.From))
		{
			return gemxhi;
		}
		else
		{
			return gemxhj;
		}
	}
	public IRelType GetRelType()
	{
		return gemxhk;
	}
	/// <summary>
	/// Removes the link from both ends before deleting the record, then notifies rcgyxv and logs.
	/// The end fields are still set at log time because this method does not clear them, and
	/// IsValid is not changed here.
	/// </summary>
	public void Destroy()
	{
		CheckModifiable();
		try
		{
			gemxhi.vpclpf(this, Direction.From);
			gemxhj.vpclpf(this, Direction.To);
			// Same storage switch as the other write paths; the exception mapping below matches
			// Reload.
			if (wccopo.rcgyxt)
			{
				wccopo.rcgyxu.RelationshipDelete_Xpm(gemxhb);
			}
			else
			{
				wccopo.rcgyxu.RelationshipDelete(gemxhb);
			}
			wccopo.rcgyxv.NotifyDeleteRelationship(this);
			qwqhkg.jmevbd("DCL-1000: Relationship [ID={0}] of type [Name={1}] from object [ID={2}] to object [ID={3}]: deleted by user [Name={4}].", gemxhb, gemxhk.Name, gemxhi.Id, gemxhj.Id, wccopp.UpdateContext.UserName);
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException ex)
		{
			CCheckImpl.CheckException(ex, DatabaseImplErrorCode.Unexpected, () => { qwqhkm.gpnwdo(ex, gemxhb); });
			CCheckImpl.LogAndThrow(ex);
		}
		catch (Exception e)
		{
			throw qwqhkm.gpnvzc(e);
		}

		return;
	}

	/// <summary>
	/// One logger shared by all instances.
	/// </summary>
	private static readonly ILogger _logger = qwqhmi.semqkr("ic.md");

	/// <summary>
	/// Receives one end object of this link and unregisters the link only from the other end, then
	/// marks it invalid. The ends are matched by reference. An object that is neither end is
	/// reported through qwqhkm.gpnvzf, and if that call returns, the link is still marked invalid.
	/// </summary>
	public void ytktxo(IObject pObject)
	{
		LogDebug("CStdRelationshioImpl.NotifyDestroyObject(...) - Id [" + gemxhb + "] pObject.Id [" + pObject.Id + "], method called.");

		if (((object)pObject == (object)gemxhi))
		{
			gemxhj.vpclpf(this, Direction.To);
		}
		else if (((object)pObject == (object)gemxhj))
		{
			gemxhi.vpclpf(this, Direction.From);
		}
		else
		{
			qwqhkm.gpnvzf(null, "CStdRelationshipImpl.NotifyDestroyObject - wrong parameter: object is not connected");
		}
		gemxhd = false;

		return;
	}

	public aqdjtn wccopo
	{
		get
		{
			return gemxhk;
		}
	}
	/// <summary>
	/// Checks for null, a maximum length of qwqhkq.ynapig and allowed characters before any
	/// database call. The cached description changes only after the update and the re-read both
	/// return.
	/// </summary>
	private void UpdateDescription(string description)
	{
		CheckModifiable();
		CCheckImpl.CheckParamNotNull("description", description, false);
		CCheckImpl.CheckParamNotTooLong("description", description, qwqhkq.ynapig);
		CCheckImpl.CheckParamHasValidChars("description", description);
		try
		{
			bool lActThere;
			RelRecord dummy;
			if (wccopo.rcgyxt)
			{
				wccopo.rcgyxu.RelationshipUpdate_Xpm(gemxhb, description);
				wccopo.rcgyxu.RelationshipGetDetails_Xpm(gemxhb, out lActThere, out dummy);
			}
			else
			{
				wccopo.rcgyxu.RelationshipUpdate(gemxhb, description);
				wccopo.rcgyxu.RelationshipGetDetails(gemxhb, out lActThere, out dummy);
			}
			gemxhc = description;
			_changedBy = dummy.ChangedBy;
			_changedOn = dummy.ChangedOn;
		}
		catch (IceNetRuntimeException)
		{
			throw;
		}
		catch (DatabaseImplException ex)
		{
			CCheckImpl.CheckException(ex, DatabaseImplErrorCode.Unexpected, () => { qwqhkm.gpnwdo(ex, gemxhb); });
			CCheckImpl.LogAndThrow(ex);
		}
		catch (Exception ex)
		{
			throw qwqhkm.gpnvzc(ex);
		}

		return;
	}
	/// <summary>
	/// Attribute reads go straight to the manager without a modifiability check, unlike the Set
	/// methods below.
	/// </summary>
	public object GetAttrValue(string attrDefName)
	{
		return gemxhl.GetAttrValue(attrDefName);
	}
	public object GetAttrValue(IRelAttrDef pAttrDef)
	{
		return gemxhl.GetAttrValue(pAttrDef);
	}
	public object GetAttrValue(string attrDefName, out bool isAssigned)
	{
		return gemxhl.GetAttrValue(attrDefName, out isAssigned);
	}
	public object GetAttrValue(IRelAttrDef pAttrDef, out bool isAssigned)
	{
		return gemxhl.GetAttrValue(pAttrDef, out isAssigned);
	}
	public bool TryGetAttrValue(IRelAttrDef pAttrDef, out object value)
	{
		return gemxhl.TryGetAttrValue(pAttrDef, out value);
	}
	public bool TryGetAttrValue(IRelAttrDef pAttrDef, out string value)
	{
		return gemxhl.TryGetAttrValue(pAttrDef, out value);
	}
	public bool TryGetAttrValue(IRelAttrDef pAttrDef, out bool value)
	{
		return gemxhl.TryGetAttrValue(pAttrDef, out value);
	}
	public bool TryGetAttrValue(IRelAttrDef pAttrDef, out long value)
	{
		return gemxhl.TryGetAttrValue(pAttrDef, out value);
	}
	public bool TryGetAttrValue(IRelAttrDef pAttrDef, out double value)
	{
		return gemxhl.TryGetAttrValue(pAttrDef, out value);
	}
	public bool TryGetAttrValue(IRelAttrDef pAttrDef, out DateTime value)
	{
		return gemxhl.TryGetAttrValue(pAttrDef, out value);
	}
	public bool TryGetAttrValue(string attrDefName, out object value)
	{
		return gemxhl.TryGetAttrValue(attrDefName, out value);
	}
	public bool TryGetAttrValue(string attrDefName, out string value)
	{
		return gemxhl.TryGetAttrValue(attrDefName, out value);
	}
	public bool TryGetAttrValue(string attrDefName, out bool value)
	{
		return gemxhl.TryGetAttrValue(attrDefName, out value);
	}
	public bool TryGetAttrValue(string attrDefName, out long value)
	{
		return gemxhl.TryGetAttrValue(attrDefName, out value);
	}
	public bool TryGetAttrValue(string attrDefName, out double value)
	{
		return gemxhl.TryGetAttrValue(attrDefName, out value);
	}
	public bool TryGetAttrValue(string attrDefName, out DateTime value)
	{
		return gemxhl.TryGetAttrValue(attrDefName, out value);
	}
	/// <summary>
	/// Each attribute write passes CheckModifiable before it reaches the manager.
	/// </summary>
	public void SetAttrValue(string attrDefName, object attrValue)
	{
		CheckModifiable();
		gemxhl.SetAttrValue(attrDefName, attrValue);

		return;
	}
	public void SetAttrValue(IRelAttrDef pAttrDef, object attrValue)
	{
		CheckModifiable();
		gemxhl.SetAttrValue(pAttrDef, attrValue);

		return;
	}
	public RelAttrValue[] GetAttrValues()
	{
		return gemxhl.GetAttrValues();
	}
	public void SetAttrValues(RelAttrValue[] aValues)
	{
		CheckModifiable();
		gemxhl.SetAttrValues(aValues);

		return;
	}
	/// <summary>
	/// Only a type whose storage kind is RelationshipStorageType.Info passes. For any other kind,
	/// qwqhkm.gpnwgv is called before the write goes any further.
	/// </summary>
	private void CheckModifiable()
	{
		if ((wccopo.rcgyxs != RelationshipStorageType.Info))
		{
			qwqhkm.gpnwgv(null);
		}

		return;
	}

	/// <summary>
	/// Reached through the type; its UpdateContext supplies the user name written into each log
	/// message.
	/// </summary>
	public aqdjtv wccopp
	{
		get
		{
			return wccopo.rcgyxv;
		}
	}
	/// <summary>
	/// Calls the logger only when debug output is enabled.
	/// </summary>
	private void LogDebug(string message)
	{
		if (_logger.IsDebugEnabled)
		{
			_logger.Debug(message);
		}

		return;
	}

	#endregion

}
