/*
 * Hands out sequential long values from a named range held by an in-process repository.
 * currentValue starts at minValue, and GetNextValueBlock returns it and advances it by the block
 * size under a lock, throwing when the block would pass maxValue. A negative maxValue skips every
 * upper-bound check. Reset rewinds to minValue, and PeekNextValue reads the value without
 * advancing it. Destroy removes the range from its repository and then detaches it.
 * IceNetRuntimeException passes through unchanged, while other exceptions are wrapped by
 * ModelErrors.
 */
using System;
using System.Diagnostics;
using System.Linq;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

[DebuggerDisplay("Name:[{Name}], Id:[{Id}]")]
public class NumberRange : MarshalByRefObject, INumberRange {

  // region num-range

  // region ctors

  public NumberRange(CInProcRepository pRepository, string id, string name, string displayName, string description,
    long minValue, long maxValue) {
    rangeId = id;
    rangeName = name;
    this.displayName = displayName;
    this.description = description;
    this.minValue = minValue;
    this.maxValue = maxValue;
    currentValue = minValue;

    OwnerRepository = pRepository;
    isActive = true;
  }

  // endregion

  // region props impl

  public string Id {
    get { return rangeId; }
  }

  public string Name {
    get { return rangeName; }
    set {
      ArgumentGuard.RequireValidString("Name", value, true);

      ArgumentGuard.RequireMaxLength("Name", value, DefaultValues.MaxNumberRangeNameLength);

      // Assigning the current name returns early, before the uniqueness scan. Otherwise the scan
      // would find this range itself and report a duplicate.
      if (rangeName == value)
        return;

      ArgumentGuard.RequireInteger("Name", value);
      ArgumentGuard.RequireValidIdentifier("Name", value);

      // make sure name is unique per repository.

      if (Repository.NumberRanges.Any(range => range.Name == value))
        ModelErrors.ThrowDuplicateNumberRangeName(null, value);

      rangeName = value;
    }
  }

  public string DisplayName {
    get { return displayName; }
    set {
      ArgumentGuard.RequireValidString("DisplayName", value, true);

      ArgumentGuard.RequireMaxLength("DisplayName", value, DefaultValues.MaxDisplayNameLength);

      ArgumentGuard.RequireInteger("DisplayName", value);

      displayName = value;
    }
  }

  public string Description {
    get { return description; }
    set {
      ArgumentGuard.RequireValidString("Description", value, false);

      ArgumentGuard.RequireMaxLength("Description", value, DefaultValues.MaxDescriptionLength);

      ArgumentGuard.RequireInteger("Description", value);

      description = value;
    }
  }

  public long MinValue {
    get { return minValue; }
    // Changing a bound does not move currentValue. GetNextValueBlock checks the value against the
    // new bounds on its next call.
    set { minValue = value; }
  }

  public long MaxValue {
    get { return maxValue; }
    set { maxValue = value; }
  }

  // endregion

  // region IObject impl

  public bool IsActive {
    get { return isActive; }
  }

  public void Deactivate() {
    isActive = false;
    OwnerRepository = null;
  }

  public void Destroy() {
    try {
      // Removal must come before Deactivate, because Deactivate clears OwnerRepository and
      // Repository would then return null.
      Repository.NumberRanges.Remove(this);

      Deactivate();
    } catch (IceNetRuntimeException) {
      throw;
    } catch (Exception exc) {
      throw ModelErrors.WrapException(exc);
    }
  }

  // endregion

  // region number range impl

  public void Reset() {
    try {
      currentValue = minValue;
    } catch (IceNetRuntimeException) {
      throw;
    } catch (Exception exc) {
      throw ModelErrors.WrapException(exc);
    }
  }

  public long NextValuePreview {
    get { return PeekNextValue(); }
  }

  public long PeekNextValue() {
    long result = -1;
    try {
      result = currentValue;
    } catch (IceNetRuntimeException) {
      throw;
    } catch (Exception exc) {
      throw ModelErrors.WrapException(exc);
    }
    return result;
  }

  public long GetNextValue() {
    return GetNextValueBlock(1);
  }

  public long GetNextValueBlock(int blockSize) {
    // blockSize must be at least 1. GetNextValue passes exactly 1.
    if (blockSize <= 0)
      ModelErrors.ThrowInvalidBlockSize(null, blockSize);

    long result = -1;

    try {
      // This check and the exhaustion checks below apply only when maxValue is zero or more.
      if (maxValue >= 0 && minValue > maxValue)
        ModelErrors.ThrowInvalidNumberRange(null, rangeName);

      lock (valueLock) {
        long curr = currentValue;

        if (curr < minValue)
          ModelErrors.ThrowInvalidNumberRange(null, rangeName);

        // Example: with min 1, max 10 and currentValue 9, a blockSize of 2 gives 9 + 2 - 1 = 10,
        // which passes, so 9 is returned and currentValue becomes 11. A following single-value
        // call fails because 11 > 10.
        if (maxValue >= 0 && curr + blockSize - 1 > maxValue)
          ModelErrors.ThrowNumberRangeExhausted(null, rangeName);

        result = currentValue;

        currentValue += blockSize;

        if (maxValue >= 0 && result + blockSize - 1 > maxValue)
          ModelErrors.ThrowNumberRangeExhausted(null, rangeName);
      }
    } catch (IceNetRuntimeException) {
      throw;
    } catch (Exception exc) {
      throw ModelErrors.WrapException(exc);
    }

    return result;
  }

  public CInProcRepository Repository {
    get { return OwnerRepository; }
  }

  // endregion

  // endregion

  // region fields

  public CInProcRepository OwnerRepository;

  private static readonly ILogger Log = qwqhmi.semqkr("ic.md.nr");

  private string rangeId;
  private string rangeName;
  private string displayName;
  private string description;

  private long minValue;
  private long maxValue;
  private long currentValue;
  private readonly object valueLock = new object();

  private bool isActive;

  // endregion
}
