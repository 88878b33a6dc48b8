/*
 * Marks an attack on the globe: Show places the marker just outside the given point, facing away
 * from the world origin, and scales its animation so the clip plays once over the given time; Hide
 * turns it off and stops the animation.
 */
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.Rockets
{
    public sealed class AttackIndicator : MonoBehaviour, IAttackIndicator
    {
        [UsedImplicitly]
        [Inject]
        public void Init( Animation attackAnimation ) { _animation = attackAnimation; }

        private const float OFFSET = 0.15f;

        [SerializeField]
        private string _animationName;

        private Animation _animation;
        private Transform _trans;

        private void Awake() { _trans = transform; }

        public void Show( Vector3 position, float time )
        {
            Vector3 direction   = position.normalized;
            _trans.position = position + direction * OFFSET;
            _trans.forward  = direction;
            gameObject.SetActive( true );
            AnimationState animationState = _animation[_animationName];
            // Speed is clip length divided by the requested time, so a 2 second clip shown for 4
            // seconds plays at speed 0.5.
            animationState.speed = animationState.clip.length / time;
            _animation.Play( PlayMode.StopAll );
        }

        public void Hide()
        {
            gameObject.SetActive( false );
            _animation.Stop();
        }
    }
}
