/*
 * A source that raises log entries, passing itself as the sender.
 */
using System;


namespace Evdarel.Utilities.Logging.Input
{
	public interface ILogInput
	{
		event Action<ILogInput, LogEntry> LogEntryEmitted;
	}
}
