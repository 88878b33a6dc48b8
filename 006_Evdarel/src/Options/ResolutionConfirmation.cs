/*
 * Confirmation prompt shown after a resolution change. It activates itself, stores the accept and
 * reject callbacks and starts a countdown through the coroutine dispatcher. OK runs the accept
 * callback; deny, or letting the countdown run out, runs the reject callback. Either path hides
 * the prompt and stops the countdown by its stored id.
 */
namespace Evdarel.Options
{
    using System;
    using System.Collections;
    using Ralvevik.BlindTime.Coroutines;
    using I2.Loc;
    using JetBrains.Annotations;
    using TMPro;
    using UnityEngine;
    using Zenject;

    public class ResolutionConfirmation : MonoBehaviour
    {
        [SerializeField] private float _defaultTimeout;
        [SerializeField] private TMP_Text _text;
        [SerializeField] private LocalizedString _localizedString;

        private ICoroutineDispatcher _coroutineDispatcher;

        /// <summary>
        /// Id returned by the dispatcher for the running countdown, used to stop it.
        /// </summary>
        private long _routineId;

        private Action _okAction;
        private Action _denyAction;
        
        [Inject]
        private void Init(ICoroutineDispatcher coroutineDispatcher)
        {
            _coroutineDispatcher = coroutineDispatcher;
        }

        public void Show(Action onOk, Action onDeny, float timeout = -1)
        {
            // A negative timeout, which is the default, selects the serialized default timeout.
            // Zero and positive values are used as given.
            if (timeout < 0)
            {
                timeout = _defaultTimeout;
            }
            
            gameObject.SetActive(true);

            _okAction = onOk;
            _denyAction = onDeny;
            
            _routineId = _coroutineDispatcher.Run(TimeoutRoutine(timeout));
        }

        private IEnumerator TimeoutRoutine(float time)
        {
            // Ticks once per second and shows the remaining seconds. With a timeout of 5 it shows
            // 5, 4, 3, 2, 1 and then denies about five seconds after showing.
            while (time > 0)
            {
                // The localized string is used as a format string, with the seconds as its first
                // argument.
                _text.text = string.Format(_localizedString, Mathf.RoundToInt(time).ToString());
                time--;
                yield return new WaitForSeconds(1);
            }
            
            OnDeny();
        }

        [UsedImplicitly]
        public void OnOk()
        {
            gameObject.SetActive(false);
            _okAction();

            // Stopped after the callback, so the countdown cannot also call OnDeny later.
            _coroutineDispatcher.Stop(_routineId);
        }

        [UsedImplicitly]
        public void OnDeny()
        {
            gameObject.SetActive(false);
            _denyAction();

            _coroutineDispatcher.Stop(_routineId);
        }
    }
}
