using System;
using UnityEngine;

namespace Evdarel.UiSystem.BaseTypes
{
    /// <summary>
    /// Base contract for every UI panel, whether window or group.
    /// </summary>
    public interface IUiController
    {
        /// <summary>
        /// A unique identifier, that serves to register the UI in the registry and to open it.
        /// </summary>
        string Id { get; }
        bool IsVisible { get; }
        Transform Transform { get; }
        Canvas Canvas { get; }

        /// <summary>
        /// The overload without properties uses the panel's own defaults.
        /// </summary>
        void Show(IUiProperties props);
        void Show();
        void Hide(bool animate);

        /// <summary>
        /// Transitions are ordered in a way, that the 0th element the default enter animation and
        /// the first element the default exit animation.
        /// 
        /// They are patched onto the ui, from code that instantiates the ui panel.
        /// </summary>
        /// <returns>A array of enter/show and exit/hide animations</returns>
        UiTransition[] GetDefaultTransitions();

        /// <summary>
        /// Called by the code that creates the panel; index 0 is the enter transition and index 1
        /// the exit.
        /// </summary>
        void SetDefaultTransitions(UiTransition[] transitions);


        /// <summary>
        /// Raised when the show animation ends, so callers can wait on it before acting.
        /// </summary>
        event Action<IUiController> NotifyEnterTransitionFinished;
        event Action<IUiController> NotifyExitTransitionFinished;
        event Action<IUiController> NotifyClose;
        /// <summary>
        /// Raised when the panel is destroyed; listeners should drop their references.
        /// </summary>
        event Action<IUiController> NotifyUiDestroyed;
    }
}
