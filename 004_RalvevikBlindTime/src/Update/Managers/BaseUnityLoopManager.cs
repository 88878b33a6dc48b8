using System;
using Ralvevik.BlindTime.TimeControl;
using JetBrains.Annotations;
using UnityEngine;

namespace Ralvevik.BlindTime.Update.Managers {

  /// <summary>
  ///   Base implementation of a manager for <see cref="ILoopRunner" />.
  /// </summary>
  public abstract class BaseUnityLoopManager : BaseLoopManager, IDisposable {
    GameObject _receiver;

    /// <inheritdoc />
    protected BaseUnityLoopManager(ITimeManager timeManager) : base(timeManager) { }

    /// <summary>
    ///   Create the MonoBehaviour for this manager to use.
    /// </summary>
    protected void Initialise<TReceiver>() where TReceiver : MonoBehaviour, IUnityUpdateReceiver {
      // DontSave keeps this helper object out of any saved scene.
      var gameObject = new GameObject {
        hideFlags = HideFlags.DontSave,
        name = typeof(TReceiver).Name
      };
      var receiver = gameObject.AddComponent<TReceiver>();
      receiver.Construct(this);
      _receiver = receiver.gameObject;
    }

    /// <summary>
    ///   Releases managed, and optionally unmanaged, resources.
    /// </summary>
    /// <param name="disposing">Whether to release managed resources.</param>
    protected virtual void Dispose(bool disposing) {
      // Unity's overloaded null check also matches an already destroyed object, so a repeat
      // Dispose or an externally destroyed receiver skips Destroy.
      if (!disposing || _receiver == null) {
        return;
      }
      UnityEngine.Object.Destroy(_receiver);
      // Clearing the field makes a second Dispose a no-op.
      _receiver = null;
    }

    /// <inheritdoc />
    [PublicAPI]
    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }

}
