/*
 * Lets callers draw several trajectories at once. Each ShowTrajectory call spawns a pooled
 * LineTrajectoryRenderer and keeps track of it. HideTrajectories later hides every tracked
 * renderer and returns it to the pool.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Easings;
using JetBrains.Annotations;
using Zenject;
using Easing = Evdarel.Easings.Easing;

namespace Evdarel.Trajectories
{
    public sealed class TrajectoryRendererCollection : ITrajectoryRenderer
    {
        private readonly IMemoryPool<LineTrajectoryRenderer> _pool;
        private readonly List<ITrajectoryRenderer> _trajectoryRenderers;
        
        [UsedImplicitly]
        public TrajectoryRendererCollection(TrajectoryPool pool)
        {
            _pool = pool.AssertNotNull();
            _trajectoryRenderers = new List<ITrajectoryRenderer>();
        }

        public void ShowTrajectory(Easing trajectoryEasing)
        {
            // Each call takes its own renderer from the pool, so earlier trajectories stay visible
            // until HideTrajectories runs.
            var renderer = _pool.Spawn();
            renderer.ShowTrajectory(trajectoryEasing);
            _trajectoryRenderers.Add(renderer);
        }

        public void HideTrajectories()
        {
            // Each tracked renderer is hidden before it is despawned, and the list is cleared
            // afterwards, so calling this again right away does nothing.
            for (int i = 0; i < _trajectoryRenderers.Count; ++i)
            {
                _trajectoryRenderers[i].HideTrajectories();
                _pool.Despawn(_trajectoryRenderers[i]);
            }

            _trajectoryRenderers.Clear();
        }

        /// <summary>
        /// Zenject pool of LineTrajectoryRenderer components that the collection spawns from and
        /// despawns back into.
        /// </summary>
        public sealed class TrajectoryPool : MonoMemoryPool<LineTrajectoryRenderer>
        {
        }
    }
}
