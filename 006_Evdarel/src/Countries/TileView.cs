/*
 * Drives one country tile's appearance: day colours go into the mesh's vertex colours, night
 * colours go into UV channel 1, the renderer's material is chosen by CountryState, busy or
 * selection, and the border mesh is tinted with the owner's colour. SetIdentity stores the owner
 * colours, lightened for capitals, that later Nation states and busy highlighting use.
 * SetSelected(false) and SetBusy(false) fall back to SetState with the last state it was given.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.VisualUtilities;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.Countries
{
    public sealed class TileView : MonoBehaviour
    {
        public const string BORDER_VISIBLE = "IsVisible";

        public static readonly int BorderVisibleProperty = Animator.StringToHash(BORDER_VISIBLE);

        [SerializeField] private Animator _borderAnimator;
        [SerializeField] private MeshFilter _countryMesh;
        [SerializeField] private MeshRenderer _countryRenderer;

        private CountryMaterialsCollection _materials;
        private MaterialPropertyBlock _propertyBlock;
        private Mesh _mesh;
        private Color _superpowerColor;
        private Color _superpowerNightColor;
        private Color _busyColor;
        private Color _lastColor;
        private bool _isCapital;
        private Color[] _colors;
        private Vector4[] _nightColors;
        private Color[] _borderColors;
        private CountryState _currentState;
        private Mesh _borderMesh;

        [Inject]
        [UsedImplicitly]
        void Init(CountryMaterialsCollection materials)
        {
            _materials = materials.AssertNotNull();
            _mesh = _countryMesh.sharedMesh;
            // The arrays match the shared mesh's vertex count and are reused for every colour
            // write; Awake depends on them and on _materials being set here.
            _colors = new Color[_mesh.vertexCount];
            _nightColors = new Vector4[_mesh.vertexCount];
        }

        private void Awake()
        {
            _propertyBlock = new MaterialPropertyBlock();
            // Starting from black lets the following clear colour pass the equality guard in
            // SetColor, so the mesh is actually reset to transparent.
            _lastColor = Color.black;
            SetColor(Color.clear);
            _countryRenderer.sharedMaterial = _materials.CountryMaterial;
            _borderMesh = _borderAnimator.GetComponent<MeshFilter>().sharedMesh;
            _borderColors = new Color[_borderMesh.vertices.Length];
        }

        public void SetFirstStrikeCount(int rocketCount)
        {
            // Reading the block first keeps any other values already set on the renderer.
            _countryRenderer.GetPropertyBlock(_propertyBlock);
            _propertyBlock.SetFloat(ShaderIDs.FSRocketCount, rocketCount);
            _countryRenderer.SetPropertyBlock(_propertyBlock);
        }

        private void OnDestroy()
        {
            SetColor(Color.clear);
        }

        public void ToggleBorder(bool isVisible)
        {
            _borderAnimator.SetBool(BorderVisibleProperty, isVisible);
        }

        public void SetIdentity(Color superpowerColor, Color superpowerNightColor, bool isCapital)
        {
            // The mesh gets the unlightened colours now; the lightened ones stored below take
            // effect on the next Nation state.
            SetColor(superpowerColor, superpowerNightColor);

            for (int i = 0; i < _borderColors.Length; i++)
            {
                _borderColors[i] = superpowerColor;
            }
            _borderMesh.SetColors(_borderColors);

            // Multiplying a Color scales alpha too, so alpha is restored; e.g. (0.5,0.2,0.2,1)
            // times 1.2 gives (0.6,0.24,0.24,1.2), then alpha returns to 1.
            _superpowerNightColor = superpowerNightColor * (isCapital ? _materials.CapitalLighten : 1);
            _superpowerNightColor.a = superpowerNightColor.a;
            _superpowerColor = superpowerColor * (isCapital ? _materials.CapitalLighten : 1);
            _superpowerColor.a = superpowerColor.a;
            _isCapital = isCapital;

            // The busy colour darkens the base colour, not the capital-lightened one.
            _busyColor = superpowerColor * _materials.BusyDarken;
            _busyColor.a = superpowerColor.a;
        }

        private void SetColor(Color color)
        {
            SetColor(color, color);
        }

        private void SetColor(Color color, Color nightColor)
        {
            // Only the day colour is compared, so a call that changes just the night colour while
            // the day colour is unchanged leaves the mesh as it was.
            if (_lastColor == color) return;
         
            _lastColor = color;

            for (int i = 0; i < _colors.Length; i++)
            {
                _colors[i] = color;
                _nightColors[i] = nightColor;
            }
            _mesh.SetColors(_colors);
            // Night colours are written to UV channel 1 as Vector4 values.
            _mesh.SetUVs(1, _nightColors);
        }

        public void SetSelected(bool isSelected)
        {
            if (isSelected)
            {
                // Only the material changes; vertex colours stay as the current state set them.
                _countryRenderer.sharedMaterial = _materials.SelectedMaterial;
                return;
            }
            SetState(_currentState);
        }

        public void SetBusy(bool isBusy)
        {
            if (isBusy)
            {
                SetColor(_busyColor);
                _countryRenderer.sharedMaterial = GetNationMaterial();
                return;
            }
            SetState(_currentState);
        }

        private Material GetNationMaterial()
        {
            return _isCapital
                ? _materials.CapitalMaterial 
                : _materials.CountryMaterial;
        }

        public void SetState(CountryState state)
        {
            _currentState = state;

            switch (state)
            {
                case CountryState.Free:
                    SetColor(Color.clear);
                    _countryRenderer.sharedMaterial = _materials.CountryMaterial;
                    break;
            
                case CountryState.Nation:
                    SetColor(_superpowerColor, _superpowerNightColor);
                    _countryRenderer.sharedMaterial = GetNationMaterial();
                    break;
                case CountryState.Destroyed:
                    SetColor(Color.clear);
                    _countryRenderer.sharedMaterial = _materials.DestroyedMaterial;
                    break;
                case CountryState.DirtyBomb:
                    SetColor(Color.clear);
                    _countryRenderer.sharedMaterial = _materials.DirtyBombMaterial;
                    break;
                case CountryState.Cobalt:
                    SetColor(Color.clear);
                    _countryRenderer.sharedMaterial = _materials.CobaltMaterial;
                    break;
                default:
                    // Any value outside the five handled states throws.
                    throw new ArgumentOutOfRangeException(nameof(state), state, null);
            }
        }
    }
}
