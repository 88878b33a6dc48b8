/*
 * Base for bending TMP text. UpdateText rebuilds the mesh and moves each visible character's four
 * vertices so that its baseline midpoint is the origin. It then asks the subclass for a matrix
 * from the character's position across the text bounds, applies it, and pushes the vertices back
 * to the rendered mesh.
 */
using TMPro;
using UnityEngine;

namespace Evdarel.UITools
{
    public abstract class TextOnACurve : MonoBehaviour
    {
        [SerializeField]
        protected TMP_Text TextComponent;

        protected abstract Matrix4x4 ComputeTransformationMatrix(float zeroToOnePos, TMP_TextInfo textInfo, int charIdx);

        protected void UpdateText()
        {
            // Regenerating first gives fresh unbent vertices; without it the transform would be
            // applied on top of the previous bend.
            TextComponent.ForceMeshUpdate();
            var textInfo = TextComponent.textInfo;
            var numCharacters = textInfo.characterCount;

            if (numCharacters == 0 && textInfo.meshInfo.Length != 0)
                return;

            var startX = TextComponent.textBounds.min.x;
            var endX = TextComponent.textBounds.max.x;

            for (var i = 0; i < numCharacters; ++i)
            {
                if (!textInfo.characterInfo[i].isVisible)
                    continue;

                var vertIdx = textInfo.characterInfo[i].vertexIndex;
                var materialIndex = textInfo.characterInfo[i].materialReferenceIndex;

                var sourceVertices = textInfo.meshInfo[materialIndex].vertices;

                Vector3 charMidpoint =
                    new Vector2((sourceVertices[vertIdx].x + sourceVertices[vertIdx + 2].x) / 2,
                        textInfo.characterInfo[i].baseLine);

                // Centring on the midpoint makes the matrix rotate each glyph about its own
                // baseline centre.
                for (var j = 0; j < 4; ++j)
                    sourceVertices[vertIdx + j] -= charMidpoint;

                var zeroToOnePos = Ralvevik.BlindUtilities.Science.BlindMath.Map01(charMidpoint.x, startX, endX);

                var matrix = ComputeTransformationMatrix(zeroToOnePos, textInfo,i);

                for (var j = 0; j < 4; ++j)
                    sourceVertices[vertIdx + j] = matrix.MultiplyPoint3x4(sourceVertices[vertIdx + j]);
            }

            // The edits live in textInfo's vertex arrays; UpdateVertexData uploads them to the
            // rendered mesh.
            TextComponent.UpdateVertexData();
        }
    }
}
