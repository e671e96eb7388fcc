/*
 * Exception that carries, beside its message, a ResultAction string given at construction and open
 * to later change through its public setter.
 */
namespace RaltaDor.IceNet.AspNetCore {
    internal class UserChecksException : ApplicationException
    {
        private string _ResultAction;
        public string ResultAction
        {
            get => _ResultAction;
            set => _ResultAction = value;
        }

        public UserChecksException(string message, string resultAction) : base(message)
        {
            this.ResultAction = resultAction;
        }

        /// <summary>
        /// Same as the two-argument form but also keeps the causing exception as InnerException.
        /// </summary>
        public UserChecksException(string message, string resultAction, Exception innerException)
            : base(message, innerException)
        {
            this.ResultAction = resultAction;
        }
    }

}
