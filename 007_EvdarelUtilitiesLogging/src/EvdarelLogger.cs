/*
 * Routes log entries from configured inputs to their outputs. The constructor subscribes to every
 * input in the map and gathers each output once. Incoming entries below the chosen level are
 * dropped and the rest are queued, because inputs may raise them from any thread. A hidden
 * GameObject's Update then drains the queue on Unity's main loop, and SubmitLogs flushes each
 * gathered output.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Evdarel.Utilities.Logging.Input;
using Evdarel.Utilities.Logging.Output;
using UnityEngine;


namespace Evdarel.Utilities.Logging
{
	public sealed class EvdarelLogger : ILogger
	{
		private readonly Dictionary<ILogInput, ILogOutput[]> _loggerConfig;

		private readonly ConcurrentQueue<QueueEntry> _entriesQueue;
		private readonly GameObject _dispatcherObject;
		private readonly List<ILogOutput> _distinctOutputs;

		private readonly struct QueueEntry
		{
			public readonly LogEntry LogEntry;

			public readonly ILogInput LogInput;


			public QueueEntry(LogEntry logEntry, ILogInput logInput)
			{
				LogEntry = logEntry;
				LogInput = logInput;
			}
		}

		private class LogDispatcher : MonoBehaviour
		{
			private EvdarelLogger Logger { get; set; }


			public static GameObject Create(EvdarelLogger logger)
			{
				var instance = new GameObject();
				// HideAndDontSave keeps the object out of the hierarchy and alive across scene
				// loads, so Dispose has to destroy it explicitly.
				instance.hideFlags = HideFlags.HideAndDontSave;
				var dispatcher = instance.AddComponent<LogDispatcher>();
				dispatcher.Logger = logger;
				return instance;
			}
			
			private void Update() => Logger.Update();
		}

		private LogSeverity LoggingLevel { get; }


		public EvdarelLogger(LogSeverity loggingLevel, Dictionary<ILogInput, ILogOutput[]> loggerConfig)
		{
			LoggingLevel = loggingLevel;

			_loggerConfig = loggerConfig;
			_dispatcherObject = LogDispatcher.Create(this);
			_entriesQueue = new ConcurrentQueue<QueueEntry>();
			_distinctOutputs = new List<ILogOutput>();

			ParseConfig();
		}

		public void Dispose()
		{
			foreach (var input in _loggerConfig.Keys)
				input.LogEntryEmitted -= OnMessageReceived;
			UnityEngine.Object.DestroyImmediate(_dispatcherObject);
		}

		public void SubmitLogs()
		{
			for (var i = 0; i < _distinctOutputs.Count; i++)
				_distinctOutputs[i].Flush();
		}

		private void OnMessageReceived(ILogInput input, LogEntry entry)
		{
			// Severities compare by numeric value: with level Warning (2), Debug (0) and Info (1)
			// are dropped and Warning, Error and Fatal pass.
			if (entry.Severity < LoggingLevel)
				return;

			_entriesQueue.Enqueue(new QueueEntry(entry, input));
		}

		private void Update()
		{
			// Each entry reaches every output mapped to its own input, in array order.
			while (_entriesQueue.TryDequeue(out var entry))
				foreach (var output in _loggerConfig[entry.LogInput])
					output.Log(entry.LogEntry);
		}

		private void ParseConfig()
		{
			foreach (var kVp in _loggerConfig)
			{
				kVp.Key.LogEntryEmitted += OnMessageReceived;
				for (var i = 0; i < kVp.Value.Length; i++)
				{
					var output = kVp.Value[i];
					// An output shared by several inputs is stored once, so SubmitLogs flushes it
					// only once.
					if (!_distinctOutputs.Contains(output))
						_distinctOutputs.Add(output);
				}
			}
		}
	}
}
