namespace Evdarel.Utilities.Logging
{
	/// <summary>
	/// Defines the severity of log messages, where higher values are more severe.
	/// </summary>
	public enum LogSeverity
	{
		/// <summary>
		/// Debug messages, which are minor messages.
		/// </summary>
		Debug = 0,

		/// <summary>
		/// Information messages, which contain more detailed information about the state of the program.
		/// </summary>
		Info = 1,

		/// <summary>
		/// The default logging level and a success message: both log as information.
		/// </summary>
		Normal = Info,
		Success = Info,

		/// <summary>
		/// Warn messages, which mean an unexpected behavior has occured but not an error.
		/// </summary>
		Warning = 2,

		/// <summary>
		/// Error messages.
		/// </summary>
		Error = 3,

		/// <summary>
		/// Fatal error messages.
		/// </summary>
		Fatal = 4,
	}
}
