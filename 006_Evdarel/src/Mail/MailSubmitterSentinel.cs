/*
 * Decorates a mail submitter so a submission survives failures and restarts. Each submit first
 * writes the data as JSON to a file, then forwards it to the inner submitter. An Error result
 * schedules a resubmission after the retry interval, while an Ok result deletes the file and stops
 * tracking. Constructing the sentinel resubmits any data left in the file by an earlier run. Each
 * submit first disposes the previous subscriptions and pending retry, so only the latest
 * submission is tracked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Ralvevik.BlindTime.Coroutines;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.AsyncLoading;
using Evdarel.Data.PersistentData.IO;
using Evdarel.Utilities.Logging;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Evdarel.Mail
{
    [UsedImplicitly]
    public sealed class MailSubmitterSentinel : IMailSubmitter, IDisposable
    {
        private readonly ICoroutineDispatcher _coroutineDispatcher;
        private readonly IMailSubmitter _submitter;
        private readonly CompositeDisposable _subscriptions;
        private readonly string _fileName;
        private readonly float _retryIntervalMinutes;

        /// <summary>
        /// Id of the pending retry coroutine, stopped on Dispose and before another retry is
        /// scheduled.
        /// </summary>
        private long _coroutineId;

        public MailSubmitterSentinel(IMailSubmitter submitter, string fileName, float retryIntervalMinutes,
            ICoroutineDispatcher coroutineDispatcher)
        {
            _submitter = submitter.AssertNotNull();
            _fileName = fileName.AssertNotNull();
            _retryIntervalMinutes = retryIntervalMinutes;
            _coroutineDispatcher = coroutineDispatcher.AssertNotNull();
            _subscriptions = new CompositeDisposable();

            CheckIfReSubmissionNeeded();
        }

        public IObservable<Result> SubmitEmail(string email, string name, string lastName, string faction)
        {
            Dispose();
            MailData data = SaveMailData(email, name, lastName, faction);
            IObservable<Result> submissionResult = _submitter.SubmitEmail(email, name, lastName, faction);

            // Both handlers are added to _subscriptions, so the next submit or Dispose detaches
            // them.
            submissionResult
                .Where(result => result.Status == Status.Error)
                .Subscribe(_ => TryReSubmit(data))
                .AddTo(_subscriptions);

            submissionResult
                .Where(result => result.Status == Status.Ok)
                .Subscribe(_ => OnSubmissionSuccessful())
                .AddTo(_subscriptions);

            return submissionResult;
        }

        public void Dispose()
        {
            _coroutineDispatcher.Stop(_coroutineId);
            _subscriptions.Clear();
        }

        private MailData SaveMailData(string email, string name, string lastName, string faction)
        {
            MailData mailData = new MailData(email, name, lastName, faction);
            string json = JsonUtility.ToJson(mailData);
            // Overwrites any earlier pending data, so only the latest address is kept for retry.
            File.WriteAllText(_fileName, json);
            return mailData;
        }

        private void CheckIfReSubmissionNeeded()
        {
            if (!File.Exists(_fileName))
            {
                return;
            }

            MailData mailData;

            try
            {
                mailData = JsonUtility.FromJson<MailData>(File.ReadAllText(_fileName));
            }
            catch (Exception e)
            {
                // Unreadable data is deleted so the next start does not run into the same error.
                File.Delete(_fileName);
                BlindLog.Error("Error reading saved mail data");
                BlindLog.Fatal(e.Message);
                return;
            }

            SubmitEmail(mailData.Email, mailData.Name, mailData.LastName, mailData.Faction);
        }

        private void OnSubmissionSuccessful()
        {
            // Removing the file marks the submission as done, so no resubmission happens at the
            // next construction.
            File.Delete(_fileName);
            Dispose();
        }


        private void TryReSubmit(MailData mailData)
        {
            _coroutineDispatcher.Stop(_coroutineId);
            _coroutineId = _coroutineDispatcher.Run(ReSubmitCoroutine(mailData));
        }

        private IEnumerator ReSubmitCoroutine(MailData data)
        {
            // The interval is given in minutes; e.g. 5 waits 300 real-time seconds, unaffected by
            // Time.timeScale.
            yield return new WaitForSecondsRealtime(_retryIntervalMinutes * 60);
            SubmitEmail(data.Email, data.Name, data.LastName, data.Faction);
        }
    }
}
