/*
 * Submits an email with names and faction, reporting the outcome as an observable Result.
 */
using System;
using Evdarel.AsyncLoading;

namespace Evdarel.Mail
{
    public interface IMailSubmitter
    {
        IObservable<Result> SubmitEmail(string email, string name, string lastName, string faction);
    }
}
