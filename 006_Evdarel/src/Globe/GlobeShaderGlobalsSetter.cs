using Evdarel.VisualEffects.GlobeEffects;
using UnityEngine;

namespace Evdarel.Globe
{
    public sealed class GlobeShaderGlobalsSetter : MonoBehaviour
    {
        private void OnEnable()
        {
            // Runs on every enable, so both effects start off each time this object is enabled.
            Shader.DisableKeyword("FS_DOTS");
            Shader.DisableKeyword("FOG_OF_WAR");
            
            // null is not allowed in shader, we meed atleast black texture to turn off effect completely
            Shader.SetGlobalTexture(CharredEarthPainter.CharredShaderTex, Texture2D.blackTexture);
        }
    }
}
