namespace RaltaDor.IceNet.AspNetCore.Rest
{
	/// <summary>
	/// Thrown where the code meets a state its logic rules out (e.g. an unknown enum value).
	/// </summary>
	public class LogicException : ApplicationException
	{
		public LogicException(string message) : base(message)
		{
		}

		public static void Raise(string message)
		{
			throw new LogicException(message);
		}
	}
}
