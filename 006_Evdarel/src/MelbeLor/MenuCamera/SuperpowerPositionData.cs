/*
 * Maps superpower names to the world positions of scene transforms through a serialized list of
 * name and transform pairs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Evdarel.MelbeLor.MenuCamera
{
    public sealed class SuperpowerPositionData : MonoBehaviour
    {
        [Serializable]
        private struct SuperpowerPosition
        {
            public string Name;
            public Transform Transform;
        }

        [SerializeField] private List<SuperpowerPosition> _superpowerPositions;


        public Vector3 GetSuperpowerPosition(string superpowerName)
        {
            // FindIndex returns the first entry whose name matches exactly (case-sensitive), so
            // duplicate names after it are never used.
            var index = _superpowerPositions.FindIndex(s => s.Name == superpowerName);
            // An unknown name logs an error and falls back to the first entry's position. An empty
            // list makes the indexer throw.
            if (index < 0)
            {
                Debug.LogError($"Couldnt find position for superpower: {superpowerName}");
                return _superpowerPositions[0].Transform.position;
            }

            return _superpowerPositions[index].Transform.position;
        }
    }
}
