/*
 * Merges the progress streams of several initializables into one overall value from 0 to 1. The
 * value is re-emitted to subscribers on the main thread, and the stream completes once it reaches
 * 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Evdarel.AsyncLoading
{
    public sealed class ProgressReactiveProperty : IReadOnlyReactiveProperty<float>, IObserver<float>, IDisposable
    {
        private readonly Subject<float> _subject;
        private readonly CompositeDisposable _subscriptions;
        private readonly float _progressMultiplier;

        public float Value { get; private set; }
        public bool HasValue => true;

        public ProgressReactiveProperty(IReadOnlyCollection<IAsyncInitializable> initializables)
        {
            _subscriptions = new CompositeDisposable();
            _subject = new Subject<float>();
            
            // Each member weighs equally; with 4 initializables each counts 0.25.
            _progressMultiplier = 1f / initializables.Count;

            // CombineLatest emits only after every source has produced a value, then again on each
            // later change; the subscription lives in _subscriptions until Dispose.
            initializables
                .Select(item => item.Progress)
                .CombineLatest()
                .Select(CalculateProgress)
                .Subscribe(this)
                .AddTo(_subscriptions);
        }

        private float CalculateProgress(IList<float> progressList)
        {
            float progress = 0f;

            // Weighted sum, e.g. three members at 1, 0.5 and 0 give 1/3 + 1/6 + 0 = 0.5.
            for (int i = 0; i < progressList.Count; i++)
                progress += progressList[i] * _progressMultiplier;

            return progress;
        }

        public void OnNext(float value)
        {
            Value = value;

            _subject.OnNext(value);

            // Approximately tolerates float rounding in the sum, so a total like 0.9999999 still
            // completes the stream.
            if(Mathf.Approximately(value, 1f) || value > 1f)
                _subject.OnCompleted();
        }
        public IDisposable Subscribe(IObserver<float> observer)
        {
            // Subscribers get only values emitted after they subscribe; Value holds the latest
            // one.
            return _subject
                .ObserveOnMainThread()
                .Subscribe(observer);
        }
        public void Dispose()
        {
            _subscriptions.Dispose();
        }
        public void OnCompleted()
        {
        }
        public void OnError(Exception error)
        {
        }
    }
}
