/*
 * Plays a whiteout and zoom-in when the cross-promotion window appears, and handles its three
 * answer buttons. StartAnimation hands the fade coroutine to the injected dispatcher. Close resets
 * the whiteout so the next showing starts fully white. Each button closes the window and runs
 * ContinueCommand, which must be assigned before any button is pressed. Two of the buttons also
 * set Block on the promo service.
 */
using System.Collections;
using Ralvevik.BlindTime.Coroutines;
using Ralvevik.MVRP.Command;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.CrossPromotion;
using Evdarel.UiSystem.Window;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.UiImplementation.Windows
{
    public class CrossPromotionWindow : WindowController
    {
        private const string ARCADE_URL = "https://store.example/app/arcade";
        
        [SerializeField]
        private Image _whiteoutImage;

        [SerializeField] 
        private float _fadeTime;
        
        public ICommand ContinueCommand { private get; set; }
        
        private ICoroutineDispatcher _coroutineDispatcher; 
        private IStellarPromo _stellarPromo;
        
        [Inject]
        private void Initialise(ICoroutineDispatcher coroutineDispatcher, IStellarPromo stellarPromo)
        {
            _coroutineDispatcher = coroutineDispatcher.AssertNotNull(nameof(Initialise));
            _stellarPromo = stellarPromo.AssertNotNull(nameof(Initialise));
        }

        public void StartAnimation(ParticleSystem hyperspaceParticles, Transform globeTransform)
        {
            _coroutineDispatcher.Run(FadeInAnimation(hyperspaceParticles, globeTransform));
        }
        
        private IEnumerator FadeInAnimation(ParticleSystem hyperspaceParticles, Transform globeTransform)
        {
            // The particles are enabled for one frame and then stopped, so whatever was emitted in
            // that frame plays out while emission ends.
            hyperspaceParticles.gameObject.SetActive(true);
            yield return null;
            hyperspaceParticles.Stop();
            
            _whiteoutImage.color = Color.white;
            float timeElapsed = 0;
            var transparentColor = new Color(1, 1, 1, 0);
            var startScale = globeTransform.localScale;
            
            // Both lerps use elapsed / _fadeTime. With _fadeTime 0.5, after 0.25 s the image is
            // half transparent and the globe is at half its starting scale. A zero or negative
            // _fadeTime skips the loop entirely.
            while (timeElapsed < _fadeTime)
            {
                timeElapsed += Time.deltaTime;
                
                _whiteoutImage.color = Color.Lerp(Color.white, transparentColor, timeElapsed / _fadeTime);
                globeTransform.localScale = Vector3.Lerp(Vector3.zero, startScale, timeElapsed / _fadeTime);
                
                yield return null;
            }
            
            // Lerp clamps its factor at 1, so the last frame's overshoot does no harm. This line
            // also sets the final colour when the loop never ran.
            _whiteoutImage.color = transparentColor;
        }

        public override void Close()
        {
            base.Close();    
            
            _whiteoutImage.color = Color.white;
        }
        
        [UsedImplicitly]
        public void ShowNow()
        {
            Close();
            ContinueCommand.Execute();
            _stellarPromo.Block = true;
            
            UnityEngine.Application.OpenURL(ARCADE_URL);
        }
        
        [UsedImplicitly] 
        public void NotNow()
        {
            Close();
            ContinueCommand.Execute();
        }
        
        [UsedImplicitly] 
        public void NeverShow()
        {
            Close();
            _stellarPromo.Block = true;
            ContinueCommand.Execute();
        }
    }
}
