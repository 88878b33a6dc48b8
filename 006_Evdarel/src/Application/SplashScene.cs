/*
 * On start, loads the Bootstrap scene additively, so the splash scene stays loaded alongside it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Evdarel.Application
{
    public sealed class SplashScene : MonoBehaviour
    {
        public IEnumerator Start()
        {
            yield return SceneManager.LoadSceneAsync(Game.Scenes.Bootstrap, LoadSceneMode.Additive);
        }
    }
}
