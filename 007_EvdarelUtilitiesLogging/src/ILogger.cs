/*
 * A logger that can be disposed and told to flush its outputs.
 */
using System;


namespace Evdarel.Utilities.Logging
{
	public interface ILogger : IDisposable
	{
		void SubmitLogs();
	}
}
