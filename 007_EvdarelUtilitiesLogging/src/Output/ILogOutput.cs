/*
 * A destination that receives entries one at a time and can be flushed.
 */
namespace Evdarel.Utilities.Logging.Output
{
	public interface ILogOutput
	{
		void Log(LogEntry entry);

		void Flush();
	}
}
