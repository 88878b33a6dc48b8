/*
 * Plays the SAM launcher's enable and disable animations. Awake builds one parameter snapshot for
 * each state from the serialized data, and each play method activates the matching snapshot on the
 * injected Animator. Because the snapshots are created in Awake, the play methods rely on Awake
 * having already run.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.VisualEffects.Animations;
using UnityEngine;
using Zenject;

namespace Evdarel.Superweapons.IronDome
{
    public sealed class SamAnimator : MonoBehaviour
    {
        [SerializeField]
        private AnimationParameterSnapshotData _enableSnapshotData;

        [SerializeField]
        private AnimationParameterSnapshotData _disableSnapshotData;

        private Animator _animator;
        private IAnimationParameterSnapshot _enableSnapshot;
        private IAnimationParameterSnapshot _disableSnapshot;

        [Inject]
        private void Init(Animator animator)
        {
            _animator = animator.AssertNotNull();
        }

        private void Awake()
        {
            _enableSnapshot = _enableSnapshotData.CreateSnapshot();
            _disableSnapshot = _disableSnapshotData.CreateSnapshot();
        }

        public void PlayEnableAnimation()
        {
            _enableSnapshot.Activate(_animator);
        }

        public void PlayDisableAnimation()
        {
            _disableSnapshot.Activate(_animator);
        }
    }
}
