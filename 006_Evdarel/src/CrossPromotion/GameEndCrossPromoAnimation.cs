/*
 * Coroutine sequence for the end-of-game cross promotion. It hides the ending window's menu, turns
 * the camera toward a target angle, shows hyperspace particles and fades in a white overlay. It
 * then closes the window and restores the camera, overlay, particles and menu. Timings and the
 * target angle come from serialized fields, while the window and camera data are injected. It has
 * to run as a coroutine, since each loop advances one frame per yield.
 */
using System.Collections;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.MelbeLor.MenuCamera;
using Evdarel.Game.Ending;
using UnityEngine;
using Zenject;

namespace Evdarel.CrossPromotion
{
    public class GameEndCrossPromoAnimation : MonoBehaviour
    {
        [SerializeField] private float _whiteoutTime;
        [SerializeField] private float _whiteoutDelay;
        
        [SerializeField] private float _cameraRotateTime;
        [SerializeField] private Vector3 _cameraAngle;
        
        [SerializeField] private GameObject _hyperspaceParticles;

        private CameraData _cameraData;
        private GameEndingWindow _gameEndingWindow;
        
        [Inject]
        private void Init(GameEndingWindow endingWindow, CameraData cameraData)
        {
            _gameEndingWindow = endingWindow.AssertNotNull();
            _cameraData = cameraData.AssertNotNull();
        }

        public IEnumerator PlayAnimation()
        {
            _gameEndingWindow.MenuParent.SetActive(false);

            var timeElapsed = 0f;
            var originalAngles = _cameraData.CameraTransform.localEulerAngles;
            // A rotate time of zero or less skips this loop, so the camera stays at its original
            // angles.
            while (timeElapsed < _cameraRotateTime)
            {
                // Time is added before the lerp, so the last frame can pass the end; Vector3.Lerp
                // clamps t to 1, so the camera still ends exactly at the target angle.
                timeElapsed += Time.deltaTime;
                _cameraData.CameraTransform.localEulerAngles =
                    Vector3.Lerp(originalAngles, _cameraAngle, timeElapsed / _cameraRotateTime);
                yield return null;
            }

            _hyperspaceParticles.SetActive(true);
            yield return new WaitForSeconds(_whiteoutDelay);
            
            // Same white with zero alpha, so the fade changes only opacity.
            var transparentColor = new Color(1f, 1f, 1f, 0);
            timeElapsed = 0;
            while (timeElapsed < _whiteoutTime)
            {
                timeElapsed += Time.deltaTime;
                _gameEndingWindow.WhiteoutImage.color = Color.Lerp(transparentColor, Color.white, timeElapsed / _whiteoutTime);
                yield return null;
            }

            // After closing, everything is reset so the next run starts from the original camera
            // angles with a clear overlay, hidden particles and a visible menu.
            _gameEndingWindow.Close();

            _cameraData.CameraTransform.localEulerAngles = originalAngles;
            _gameEndingWindow.WhiteoutImage.color = transparentColor;
            _hyperspaceParticles.SetActive(false);
            _gameEndingWindow.MenuParent.SetActive(true);
        }
    }
}
