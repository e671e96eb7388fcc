namespace RaltaDor.IceNet.Test;

/// <summary>
/// The core's error codes under the names the policy fixtures use for them (the codes ExceptionHelper raises).
/// </summary>
internal static class CoreErrorCodes
{
    /// <summary>A policy id that does not exist (E_PolicyIdNotFound).</summary>
    public const int EntityNotFoundById = 4465;
    /// <summary>A policy name that does not exist (E_PolicyNameNotFound).</summary>
    public const int EntityNotFoundByUniqueField = 4466;
    /// <summary>A policy name that exists already (E_PolicyNameAlreadyExists).</summary>
    public const int UniqueConstraintViolated = 4467;
    /// <summary>A user below the required level on a policy (PolicyAuthorizationException).</summary>
    public const int PolicyAuthorizationFailed = 4426;
}

/// <summary>
/// The parameter checks' error codes under the names the fixtures use for them.
/// </summary>
internal static class EngineErrorCodes
{
    /// <summary>A null parameter (E_Param_IsNull).</summary>
    public const int InvalidParameterValue = 1300;
    /// <summary>An empty parameter (E_Param_IsEmpty).</summary>
    public const int EmptyParameterValue = 1301;
}
