/*
 * Outcome of an async step: a Status, plus the exception that caused a failure. Result<T> adds an
 * optional value.
 */
using System;
using Evdarel.Data.PersistentData.IO;

namespace Evdarel.AsyncLoading
{
    public class Result
    {
        public Status Status { get; }
        public Exception Exception { get; }

        public static Result CreateOk()
        {
            return new Result(Evdarel.Data.PersistentData.IO.Status.Ok);
        }

        public Result(Status status)
        {
            Status = status;
        }

        /// <summary>
        /// Building from an exception always sets Status to Error.
        /// </summary>
        public Result(Exception e)
        {
            Status = Evdarel.Data.PersistentData.IO.Status.Error;
            Exception = e;
        }
    }

    public class Result<T> : Result
    {
        public T Value { get; }

        public static Result<T> CreateOk(T value)
        {
            return new Result<T>(Evdarel.Data.PersistentData.IO.Status.Ok, value);
        }

        public Result(Status status, T value = default) : base(status)
        {
            Value = value;
        }

        /// <summary>
        /// Value stays default when built from an exception.
        /// </summary>
        public Result(Exception e) : base(e)
        {
        }
    }
}
