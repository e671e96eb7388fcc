using System;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

// Error scopes of the driver methods that no file declares: each holds the arguments a method
// reports and the caught exception, and its Log*/Report* members throw the error that matches one
// Oracle application error code (DbConversions.HandleOracleError), as the scopes of
// OracleDatabase.26.cs do.
public partial class OracleDatabase
{
	// --- attribute types (OracleDatabase.5.cs) ---

	private sealed class AttrTypeCreateState
	{
		public string Key, Value; public Exception Error;
		internal void LogKey() { ExceptionHelper.ThrowModelError2302(Error, Key); }
		internal void LogValue() { ArgumentValidator.IsPackageId(Error, Value); }
	}

	private sealed class AttrTypeDeleteState
	{
		public string Tag; public Exception Error;
		internal void LogTagWarning() { ArgumentValidator.IsAttrTypeId(Error, Tag); }
		internal void LogTagInfo() { throw new DatabaseImplException("Attribute type [" + Tag + "] is referenced.", DatabaseImplErrorCode.AttrTypeReferenced, new[] { Tag }, "", Error); }
	}

	private sealed class AttrTypeUpdateState
	{
		public string Name, Detail; public Exception Error;
		internal void LogName() { ArgumentValidator.IsAttrTypeId(Error, Name); }
		internal void LogDetail() { ExceptionHelper.ThrowModelError2302(Error, Detail); }
	}

	private sealed class AttrTypeMoveState
	{
		public string Code, Text; public Exception Error;
		internal void LogCode() { ArgumentValidator.IsAttrTypeId(Error, Code); }
		internal void LogText() { ArgumentValidator.IsPackageId(Error, Text); }
	}

	private sealed class AttrTypeAddEnumState
	{
		public string Label, Suffix; public Exception Error;
		internal void LogLabel() { ArgumentValidator.IsAttrTypeId(Error, Label); }
		internal void LogLabelSuffix() { ExceptionHelper.ThrowModelError2307(Error, Label, Suffix); }
	}

	private sealed class AttrTypeRemoveEnumState
	{
		public string Source, Target; public Exception Error;
		internal void LogSource() { ArgumentValidator.IsAttrTypeId(Error, Source); }
		internal void LogSourceTarget() { ExceptionHelper.ThrowModelError2306(Error, Source, Target); }
	}

	private sealed class AttrTypeSetEnumPosState
	{
		public string Left, Right; public Exception Error;
		internal void LogLeft() { ArgumentValidator.IsAttrTypeId(Error, Left); }
		internal void LogLeftRight() { ExceptionHelper.ThrowModelError2306(Error, Left, Right); }
	}
}
