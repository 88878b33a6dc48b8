/*
 * Scene component that lists the mesh renderers and particle systems of one stage part, which
 * DetachStage uses to fade the part and to play and stop its particles.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Evdarel.Stages
{
    public class StageElement : MonoBehaviour
    {
        [SerializeField]
        private MeshRenderer[] _renderers = null;

        [SerializeField]
        private ParticleSystem[] _particles = null;


        public IReadOnlyList<MeshRenderer> Renderers => _renderers;
        public IReadOnlyList<ParticleSystem> Particles => _particles;
    }
}
