/*
 * Collects CommandDatabase's error-reporting holders. Each nested sealed class has public fields,
 * always an Exception plus one to three strings, and in some an owning CommandDatabase. Its
 * parameterless methods pass those values to one ErrorHelper method each. Which helper runs
 * depends only on which method the caller picks, so one filled holder can report different kinds
 * of error from the same data. No holder checks or copies its fields, and each method reads them
 * when it is called, so fields must be assigned before that call; null goes through unchanged.
 */
using System;
using System.Globalization;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;

public partial class CommandDatabase : RaltaDor.IceNet.Core.Database.Implementation.IDatabase,
  ICommandFactory {
  /// <summary>
  /// Holds one message and the exception. LogMessage passes both to ThrowRelationNotFound, with
  /// Error first, the argument position every ErrorHelper call in this file uses.
  /// </summary>
  private sealed class SingleMessageErrorScope {
    public string Message;
    /// <summary>
    /// The exception is passed straight through to ErrorHelper; nothing here reads, wraps or
    /// replaces it.
    /// </summary>
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowRelationNotFound(Error, Message);
    }
  }

  /// <summary>
  /// Keeps two texts that are reported separately. Message goes to the relation helper and
  /// DetailMessage to the attribute helper, and the two calls share only Error.
  /// </summary>
  private sealed class DualMessageErrorScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowRelationNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowAttributeNotFound(Error, DetailMessage);
    }
  }

  /// <summary>
  /// Offers three reports from one pair of texts: each text alone through ThrowRelationNotFound, or
  /// both at once through LogBoth.
  /// </summary>
  private sealed class CombinedMessageErrorScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowRelationNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowRelationNotFound(Error, DetailMessage);
    }

    internal void LogBoth() {
      // Message is passed before DetailMessage, so filling the fields the other way round swaps
      // the two names in the report.
      ErrorHelper.ThrowRelationAndAttributeNotFound(Error, Message, DetailMessage);
    }
  }

  /// <summary>
  /// Same fields and single-text methods as CombinedMessageErrorScope. Only LogBoth differs: it
  /// calls ThrowRelationWithAttributeNotFound, in the same argument order.
  /// </summary>
  private sealed class PairedMessageErrorScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowRelationNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowRelationNotFound(Error, DetailMessage);
    }

    internal void LogBoth() {
      ErrorHelper.ThrowRelationWithAttributeNotFound(Error, Message, DetailMessage);
    }
  }

  /// <summary>
  /// Behaves exactly like SingleMessageErrorScope and ErrorDetailScope: one message reported
  /// through ThrowRelationNotFound.
  /// </summary>
  private sealed class ErrorTextScope {
    public string Message;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowRelationNotFound(Error, Message);
    }
  }

  private sealed class ErrorDetailScope {
    public string Message;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowRelationNotFound(Error, Message);
    }
  }

  /// <summary>
  /// Message is reported as a missing relation, while DetailMessage goes to
  /// ThrowAttributeVersionNotFound.
  /// </summary>
  private sealed class ErrorSecondaryTextScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowRelationNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowAttributeVersionNotFound(Error, DetailMessage);
    }
  }

  /// <summary>
  /// One message with two possible reports. LogMessage treats it as a missing relation definition
  /// and LogAlternate as a missing column definition, so the caller picks the kind by method.
  /// </summary>
  private sealed class ErrorCodeScope {
    public string Message;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowRelationDefinitionNotFound(Error, Message);
    }

    internal void LogAlternate() {
      ErrorHelper.ThrowColumnDefinitionNotFound(Error, Message);
    }
  }

  /// <summary>
  /// Like ErrorSecondaryTextScope, except that Message goes through ThrowRelationDefinitionNotFound
  /// instead of ThrowRelationNotFound.
  /// </summary>
  private sealed class ErrorLabelScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowRelationDefinitionNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowAttributeVersionNotFound(Error, DetailMessage);
    }
  }

  /// <summary>
  /// Message goes to the definition helper and DetailMessage to the plain relation helper.
  /// </summary>
  private sealed class ErrorTitleScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowRelationDefinitionNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowRelationNotFound(Error, DetailMessage);
    }
  }

  /// <summary>
  /// LogMessage reports Message alone. LogBoth reuses it as the first name and adds DetailMessage
  /// as the second.
  /// </summary>
  private sealed class ErrorTripleScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowRelationDefinitionNotFound(Error, Message);
    }

    internal void LogBoth() {
      ErrorHelper.ThrowAliasAttributeNotFound(Error, Message, DetailMessage);
    }
  }

  /// <summary>
  /// Message alone is a missing relation definition. Both texts together, Message first, go to
  /// ThrowAliasAttributeVersionNotFound.
  /// </summary>
  private sealed class ErrorFormatScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowRelationDefinitionNotFound(Error, Message);
    }

    internal void LogBoth() {
      ErrorHelper.ThrowAliasAttributeVersionNotFound(Error, Message, DetailMessage);
    }
  }

  /// <summary>
  /// Same fields and calls as ErrorFormatScope, so the two are interchangeable as shown.
  /// </summary>
  private sealed class ErrorContextScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowRelationDefinitionNotFound(Error, Message);
    }

    internal void LogBoth() {
      ErrorHelper.ThrowAliasAttributeVersionNotFound(Error, Message, DetailMessage);
    }
  }

  /// <summary>
  /// DetailMessage goes to ThrowMultiRowAttributeVersionNotFound, the same helper
  /// ErrorHintScope.LogDetail uses. Message is a plain relation report.
  /// </summary>
  private sealed class ErrorSourceScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowRelationNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowMultiRowAttributeVersionNotFound(Error, DetailMessage);
    }
  }

  /// <summary>
  /// A single message reported through ThrowGenericRelationNotFound.
  /// </summary>
  private sealed class ErrorOriginScope {
    public string Message;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowGenericRelationNotFound(Error, Message);
    }
  }

  /// <summary>
  /// Like ErrorSourceScope, except that Message goes to the generic relation helper.
  /// </summary>
  private sealed class ErrorHintScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowGenericRelationNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowMultiRowAttributeVersionNotFound(Error, DetailMessage);
    }
  }

  /// <summary>
  /// The generic helper takes Message and the plain relation helper takes DetailMessage.
  /// </summary>
  private sealed class ErrorDetailPairScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowGenericRelationNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowRelationNotFound(Error, DetailMessage);
    }
  }

  /// <summary>
  /// Both texts can be reported alone through the same generic helper, or together through LogBoth.
  /// </summary>
  private sealed class ErrorChainScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowGenericRelationNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowGenericRelationNotFound(Error, DetailMessage);
    }

    internal void LogBoth() {
      // Arguments go in reverse field order, DetailMessage then Message. With Message "a" and
      // DetailMessage "b", ThrowTooManyRows receives ("b", "a").
      ErrorHelper.ThrowTooManyRows(Error, DetailMessage, Message);
    }
  }

  /// <summary>
  /// Has no single-text report; its only method passes Message then DetailMessage.
  /// </summary>
  private sealed class ErrorPairCallScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogBoth() {
      ErrorHelper.ThrowDeleteFunctionNotFound(Error, Message, DetailMessage);
    }
  }

  /// <summary>
  /// DetailMessage is read only by LogDetail, and ThirdMessage only by LogBoth.
  /// </summary>
  private sealed class ErrorTripleStringScope {
    public string Message;
    public string DetailMessage;
    public string ThirdMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowGenericRelationNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowRelationDefinitionNotFound(Error, DetailMessage);
    }

    internal void LogBoth() {
      // Pairs Message with ThirdMessage and skips DetailMessage, so whatever is in DetailMessage
      // never reaches the alias-version report.
      ErrorHelper.ThrowAliasVersionNotFound(Error, Message, ThirdMessage);
    }
  }

  /// <summary>
  /// Message goes to the generic relation helper and DetailMessage to ThrowVersionNotFound.
  /// </summary>
  private sealed class ErrorReasonScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowGenericRelationNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowVersionNotFound(Error, DetailMessage);
    }
  }

  /// <summary>
  /// Message is reported alone as a missing version.
  /// </summary>
  private sealed class ErrorMarkerScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowVersionNotFound(Error, Message);
    }

    internal void LogWithMarker() {
      // The literal "?" is the first argument and DetailMessage the second, so this report carries
      // one caller-supplied string; Message is not read here.
      ErrorHelper.ThrowAliasVersionNotFound(Error, "?", DetailMessage);
    }
  }

  private sealed class ErrorNoticeScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowVersionNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowRelationDefinitionNotFound(Error, DetailMessage);
    }
  }

  /// <summary>
  /// Three reports: Message as a missing version, DetailMessage as a missing generic relation, or
  /// DetailMessage with a placeholder.
  /// </summary>
  private sealed class ErrorAlertScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowVersionNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowGenericRelationNotFound(Error, DetailMessage);
    }

    internal void LogWithMarker() {
      // Unlike ErrorMarkerScope.LogWithMarker, DetailMessage is the first argument here and "?"
      // the second.
      ErrorHelper.ThrowAliasVersionNotFound(Error, DetailMessage, "?");
    }
  }

  /// <summary>
  /// A single message reported through ThrowVersionNotFound.
  /// </summary>
  private sealed class ErrorWarningScope {
    public string Message;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowVersionNotFound(Error, Message);
    }
  }

  /// <summary>
  /// Message goes to the relation helper and DetailMessage to ThrowVersionOverloadNotFound.
  /// </summary>
  private sealed class ErrorAdviceScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowRelationNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowVersionOverloadNotFound(Error, DetailMessage);
    }
  }

  /// <summary>
  /// A single message reported as a missing function overload.
  /// </summary>
  private sealed class ErrorHelpScope {
    public string Message;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowFunctionOverloadNotFound(Error, Message);
    }
  }

  /// <summary>
  /// Message goes to the function-overload helper and DetailMessage to the version-overload helper.
  /// </summary>
  private sealed class ErrorInfoScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowFunctionOverloadNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowVersionOverloadNotFound(Error, DetailMessage);
    }
  }

  /// <summary>
  /// Message goes to the function-overload helper and DetailMessage to the plain relation helper.
  /// </summary>
  private sealed class ErrorNotesScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowFunctionOverloadNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowRelationNotFound(Error, DetailMessage);
    }
  }

  /// <summary>
  /// Direction is read only by LogDirected, which passes both texts and the direction in one call.
  /// The other two methods report one text each.
  /// </summary>
  private sealed class DirectedErrorScope {
    public string Message;
    public string DetailMessage;
    public Direction Direction;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowFunctionOverloadNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowGenericRelationNotFound(Error, DetailMessage);
    }

    internal void LogDirected() {
      ErrorHelper.ThrowHintAttributeVersionNotFound(Error, Message, DetailMessage, Direction);
    }
  }

  /// <summary>
  /// Same as DirectedErrorScope, except that LogDirected calls
  /// ThrowHintAttributeSpecifiedVersionNotFound.
  /// </summary>
  private sealed class DirectedErrorDetailScope {
    public string Message;
    public string DetailMessage;
    public Direction Direction;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowFunctionOverloadNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowGenericRelationNotFound(Error, DetailMessage);
    }

    internal void LogDirected() {
      ErrorHelper.ThrowHintAttributeSpecifiedVersionNotFound(Error, Message, DetailMessage, Direction);
    }
  }

  /// <summary>
  /// Laid out like ErrorTripleStringScope, but the one-text report uses the function-overload
  /// helper.
  /// </summary>
  private sealed class ErrorThreeFieldScope {
    public string Message;
    public string DetailMessage;
    public string ThirdMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowFunctionOverloadNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowRelationDefinitionNotFound(Error, DetailMessage);
    }

    internal void LogBoth() {
      // Pairs Message with ThirdMessage, leaving DetailMessage to LogDetail alone.
      ErrorHelper.ThrowVersionsNotFound(Error, Message, ThirdMessage);
    }
  }

  /// <summary>
  /// Message goes to the function-overload helper and DetailMessage to ThrowHintNotFound.
  /// </summary>
  private sealed class ErrorSpanScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowFunctionOverloadNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowHintNotFound(Error, DetailMessage);
    }
  }

  private sealed class ErrorSpanDetailScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowHintNotFound(Error, Message);
    }

    internal void LogWithMarker() {
      // Sends "?" first and DetailMessage second to ThrowVersionsNotFound; Message is not read by
      // this method.
      ErrorHelper.ThrowVersionsNotFound(Error, "?", DetailMessage);
    }
  }

  /// <summary>
  /// Message goes to the hint helper and DetailMessage to the relation-definition helper.
  /// </summary>
  private sealed class ErrorStepScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowHintNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowRelationDefinitionNotFound(Error, DetailMessage);
    }
  }

  /// <summary>
  /// A single message reported through ThrowHintNotFound.
  /// </summary>
  private sealed class ErrorStepDetailScope {
    public string Message;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowHintNotFound(Error, Message);
    }
  }

  /// <summary>
  /// Holds a reference back to the database so one report can name the owner's session instead of a
  /// stored text.
  /// </summary>
  private sealed class CountedErrorScope {
    public CommandDatabase Owner;
    public string Message;
    public Exception Error;

    internal void LogCount() {
      // The session Id is formatted with CultureInfo.InvariantCulture, so the text does not depend
      // on the current thread's culture. Owner must be assigned, or this member access throws
      // NullReferenceException before ErrorHelper is reached.
      ErrorHelper.ThrowUnsupportedBundleParamType(Error, Owner.Session.Id.ToString(CultureInfo.InvariantCulture));
    }

    internal void LogMessage() {
      ErrorHelper.ThrowUnsupportedParamType(Error, Message);
    }
  }

  /// <summary>
  /// LogMessage reports Message as an unsupported parameter type, and LogAlternate reports the same
  /// text as a parse failure.
  /// </summary>
  private sealed class ErrorCountScope {
    public string Message;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowUnsupportedParamType(Error, Message);
    }

    internal void LogAlternate() {
      ErrorHelper.ThrowParamParseError(Error, Message);
    }
  }

  /// <summary>
  /// Same members and calls as CountedErrorScope.
  /// </summary>
  private sealed class OwnedErrorScope {
    public CommandDatabase Owner;
    public string Message;
    public Exception Error;

    internal void LogCount() {
      ErrorHelper.ThrowUnsupportedBundleParamType(Error, Owner.Session.Id.ToString(CultureInfo.InvariantCulture));
    }

    internal void LogMessage() {
      ErrorHelper.ThrowUnsupportedParamType(Error, Message);
    }
  }

  /// <summary>
  /// Same members and calls as CountedErrorScope and OwnedErrorScope.
  /// </summary>
  private sealed class OwnedErrorDetailScope {
    public CommandDatabase Owner;
    public string Message;
    public Exception Error;

    internal void LogCount() {
      ErrorHelper.ThrowUnsupportedBundleParamType(Error, Owner.Session.Id.ToString(CultureInfo.InvariantCulture));
    }

    internal void LogMessage() {
      ErrorHelper.ThrowUnsupportedParamType(Error, Message);
    }
  }

  /// <summary>
  /// Both texts go to the same unsupported-type helper, one per method, so they can be reported
  /// independently.
  /// </summary>
  private sealed class ErrorStatusScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowUnsupportedParamType(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowUnsupportedParamType(Error, DetailMessage);
    }
  }

  /// <summary>
  /// A single message reported through ThrowUnsupportedParamType.
  /// </summary>
  private sealed class ErrorStatusDetailScope {
    public string Message;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowUnsupportedParamType(Error, Message);
    }
  }

  /// <summary>
  /// Adds a second text to the owned pattern. LogDetail reports it as a missing generic relation,
  /// while LogCount still uses only the session Id.
  /// </summary>
  private sealed class OwnedStatusErrorScope {
    public CommandDatabase Owner;
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogCount() {
      ErrorHelper.ThrowUnsupportedBundleParamType(Error, Owner.Session.Id.ToString(CultureInfo.InvariantCulture));
    }

    internal void LogMessage() {
      ErrorHelper.ThrowUnsupportedParamType(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowGenericRelationNotFound(Error, DetailMessage);
    }
  }

  /// <summary>
  /// A single message reported through ThrowBundleNotFound.
  /// </summary>
  private sealed class ErrorLogScope {
    public string Message;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowBundleNotFound(Error, Message);
    }
  }

  /// <summary>
  /// Three reports: the session Id through the owner, Message as a missing bundle, and
  /// DetailMessage as a missing generic relation.
  /// </summary>
  private sealed class OwnedErrorLogScope {
    public CommandDatabase Owner;
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogCount() {
      ErrorHelper.ThrowUnsupportedBundleParamType(Error, Owner.Session.Id.ToString(CultureInfo.InvariantCulture));
    }

    internal void LogMessage() {
      ErrorHelper.ThrowBundleNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowGenericRelationNotFound(Error, DetailMessage);
    }
  }

  /// <summary>
  /// Fields are declared in a different order from OwnedErrorTagScope, but both methods make the
  /// same calls.
  /// </summary>
  private sealed class OwnedErrorNameScope {
    public string Message;
    public CommandDatabase Owner;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowBundleNotFound(Error, Message);
    }

    internal void LogCount() {
      ErrorHelper.ThrowUnsupportedBundleParamType(Error, Owner.Session.Id.ToString(CultureInfo.InvariantCulture));
    }
  }

  private sealed class OwnedErrorTagScope {
    public CommandDatabase Owner;
    public string Message;
    public Exception Error;

    internal void LogCount() {
      ErrorHelper.ThrowUnsupportedBundleParamType(Error, Owner.Session.Id.ToString(CultureInfo.InvariantCulture));
    }

    internal void LogMessage() {
      ErrorHelper.ThrowBundleNotFound(Error, Message);
    }
  }

  /// <summary>
  /// Message goes to the bundle helper and DetailMessage to the unsupported-type helper.
  /// </summary>
  private sealed class ErrorTagScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowBundleNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowUnsupportedParamType(Error, DetailMessage);
    }
  }

  /// <summary>
  /// Message goes to the bundle helper and DetailMessage to ThrowVersionNotFound.
  /// </summary>
  private sealed class ErrorKeyScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowBundleNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowVersionNotFound(Error, DetailMessage);
    }
  }

  /// <summary>
  /// Same fields and calls as ErrorKeyScope.
  /// </summary>
  private sealed class ErrorValueScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowBundleNotFound(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowVersionNotFound(Error, DetailMessage);
    }
  }

  /// <summary>
  /// A single message reported through ThrowHintNoVersionNotFound.
  /// </summary>
  private sealed class ErrorValueDetailScope {
    public string Message;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowHintNoVersionNotFound(Error, Message);
    }
  }

  /// <summary>
  /// Message can be reported two ways, as a missing bundle or as a bundle state error.
  /// DetailMessage goes to the bundle parameter-type helper that the owned holders feed with a
  /// session Id.
  /// </summary>
  private sealed class ErrorStateScope {
    public string Message;
    public string DetailMessage;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowBundleNotFound(Error, Message);
    }

    internal void LogAlternate() {
      ErrorHelper.ThrowBundleStateError(Error, Message);
    }

    internal void LogDetail() {
      ErrorHelper.ThrowUnsupportedBundleParamType(Error, DetailMessage);
    }
  }

  /// <summary>
  /// One message with two reports: a missing bundle, or a bundle execute error chosen through
  /// LogAlternate.
  /// </summary>
  private sealed class ErrorStateDetailScope {
    public string Message;
    public Exception Error;

    internal void LogMessage() {
      ErrorHelper.ThrowBundleNotFound(Error, Message);
    }

    internal void LogAlternate() {
      ErrorHelper.ThrowBundleExecuteError(Error, Message);
    }
  }

  private sealed partial class ErrorScope01 {
    /// <summary>
    /// Fields of ErrorScope01: the owning database, three texts and the exception, all public and
    /// set directly by the enclosing class.
    /// </summary>
    public CommandDatabase Owner;
    public string Message;
    public string DetailMessage;
    public string ThirdMessage;
    public Exception Error;
  }
}
