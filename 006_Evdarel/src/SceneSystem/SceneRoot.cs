/*
 * Toggles the active state of one scene's root GameObjects as a group. Disable refills the cached
 * list from the scene and deactivates each root; Enable reactivates only what the latest Disable
 * captured, so before any Disable it does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Evdarel.SceneSystem
{
    public sealed class SceneRoot
    {
        #region Fields

        private readonly Scene _scene;
        /// <summary>
        /// Reused buffer, filled only in Disable and read back in Enable.
        /// </summary>
        private readonly List<GameObject> _roots;

        #endregion

        #region Constructor

        public SceneRoot(Scene scene)
        {
            _scene = scene;
            _roots = new List<GameObject>();
        }

        #endregion

        #region Methods

        public void Enable()
        {
            for (var i = 0; i < _roots.Count; i++)
            {
                _roots[i].SetActive(true);   
            }
        }

        public void Disable()
        {
            _scene.GetRootGameObjects(_roots);
            for (var i = 0; i < _roots.Count; i++)
            {
                _roots[i].SetActive(false);
            }
        }

        #endregion
    }
}
