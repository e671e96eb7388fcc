/// <summary>
/// Represents errors as an ApplicationException subtype, optionally keeping the causing exception
/// as InnerException.
/// </summary>
internal class DomainWebException : System.ApplicationException {
    public DomainWebException(string message) : base(message) {
    }

    public DomainWebException(string message, System.Exception innerException)
        : base(message, innerException) {
    }
}
