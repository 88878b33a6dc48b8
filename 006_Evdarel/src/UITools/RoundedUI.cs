/*
 * Replaces a UI graphic's rectangular mesh with the part of the rectangle inside the ring given by
 * RoundedUIInfo, adds an outline strip along that shape, and rejects raycasts outside the ring.
 * ModifyMesh leaves the mesh untouched until Zenject calls Init. Start dirties the vertices so
 * that ModifyMesh runs. It resolves the outline colour, then GenerateCutMesh has
 * RoundedUIGenerator fill the shared _cutPoints and triangulates them, and GenerateCutOutline
 * reuses those points. Corner vectors saved during each build are read back by
 * IsRaycastLocationValid for the side cut.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.BlindUtilities.Science;
using Evdarel.Utilities.Logging;
using Jobberwocky.GeometryAlgorithms.Source.API;
using Jobberwocky.GeometryAlgorithms.Source.Core;
using Jobberwocky.GeometryAlgorithms.Source.Parameters;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace Evdarel.UITools
{
    [DisallowMultipleComponent]
	public class RoundedUI : BaseMeshEffect, ICanvasRaycastFilter
	{
		[SerializeField]
		private bool _sideCut = false;

		/// <summary>
		/// Handed to the generator through CutInfo as the recursion limit for adding arc points
		/// between circle intersections; 0 adds none.
		/// </summary>
		[SerializeField]
		private int _maxCutCount;
		
		/// <summary>
		/// Per-axis outline thickness, turned into a vector along this object's right and up axes
		/// and multiplied component-wise into each corner offset.
		/// </summary>
		[SerializeField]
		private Vector2 _outlineSize;
		
		[SerializeField]
		private bool _outline = false;

		[SerializeField]
		[ColorPalette.ColorId]
		private string _outlineColor;

		/// <summary>
		/// Negates every corner offset, moving the outline to the other side of the boundary.
		/// </summary>
		[SerializeField]
		private bool _inverse = false;

		private RoundedUIInfo _info;
        private List<Vector3> _cutPoints;

        private TriangulationAPI _triangulator;

        /// <summary>
        /// Corner vectors from the ring centre, sorted nearest first by the generator; only indices
        /// 2 and 3 are read, for the side-cut wedge.
        /// </summary>
        private Vector2[] _cornerVectors;
        private Vector3[] _graphicCorners;
        private ColorPalette.ColorPalettePreset _colorPalette;

		public bool Outline { 
			get{ 
				return _outline;
			}
			set { 
				if( _outline != value) 
				{
					graphic.SetVerticesDirty(); 
				}
				_outline = value;
			}
		}

		public string OutlineColor{ 
			get{ 
				return _outlineColor; 
			} 
			set { 
				if( _outlineColor != value) 
				{
					graphic.SetVerticesDirty(); 
				}
				_outlineColor = value; 
			} 
		}

		[Inject]
		public void Init(RoundedUIInfo info, ColorPalette.ColorPalettePreset colorPalette)
		{
			_info = info.AssertNotNull();
			_colorPalette = colorPalette.AssertNotNull();
			_cutPoints = new List<Vector3>();
			_triangulator = new TriangulationAPI();
			_graphicCorners = new Vector3[4];
		}

		protected override void Start()
		{
			base.Start();
			UpdateRoundedUIData();
		}

		public void UpdateRoundedUIData()
		{
			graphic.SetVerticesDirty();
		}

		public override void ModifyMesh(VertexHelper vh)
		{
            // Without injected info there is no ring to cut to, so the unmodified mesh is kept.
            if (!IsActive() || _info == null)
            {
                return;
            }

			// When the outline is off, Color.clear still emits the outline geometry, just fully
			// transparent.
			Color color = Color.clear;

			if (_outline) 
			{
				// color found in palette
				if(_colorPalette.HasColorWithId(_outlineColor))
				{
					color = _colorPalette.GetColor(_outlineColor);
				}
				// color palette group is used -> since we cannot hover the solid rounded ui, take normal color
				else if(_colorPalette.HasGroupWithId(_outlineColor))
				{
					color = _colorPalette.GetColorBlock(_outlineColor).normalColor;
				}
				// color is either empty or not referenced by a palette -> use white
				else
				{
					color = Color.white;
				}
			}
			
			// Order matters: the outline is built from _cutPoints, which GenerateCutMesh fills,
			// and its vertex indices follow the mesh vertices.
			GenerateCutMesh(vh);
			GenerateCutOutline(vh, color);
		}

        private void GenerateCutMesh(VertexHelper vh)
        {
            UIVertex vert = default;
            // Vertex colour and the UV corners come from the default mesh's first and third
            // vertices, which must be read before vh.Clear discards them.
            vh.PopulateUIVertex(ref vert, 0);

            var color = vert.color;
            var bottomLeftVertexUv = vert.uv0;
            vh.PopulateUIVertex(ref vert, 2);
            var topRightVertexUv = vert.uv0;

            // Unity returns corners as bottom-left, top-left, top-right, bottom-right, so indices
            // 0 and 2 are the opposite min and max corners.
            graphic.rectTransform.GetWorldCorners(_graphicCorners);
            var thisTransform = transform;

            RoundedUIGenerator.CreatePoints(new CutInfo(_graphicCorners, _info, _sideCut, thisTransform, _maxCutCount), _cutPoints, out _cornerVectors);

            var tessellation2DParams = new Triangulation2DParameters
            {
                Boundary = _cutPoints.ToArray(),
                Side = Side.Left
            };

            var output = _triangulator.Triangulate2DRaw(tessellation2DParams);
            vh.Clear();

            if (output.Vertices == null || output.Vertices.Length <= 2)
            {
                BlindLog.Warning($"Couldn't create a roundedUI. Check if the rectangle on object {gameObject} is inside the defined circles");
                return;
            }
            
            
            var minCorner = _graphicCorners[0].ToPlaneVector2(thisTransform.right, thisTransform.up);
            var maxCorner = _graphicCorners[2].ToPlaneVector2(thisTransform.right, thisTransform.up);
            for (var i = 0; i < output.Vertices.Length; i++)
            {
                var position = output.Vertices[i].Position.ToPlaneVector2(thisTransform.right, thisTransform.up);
                
                Vector2 uv1;
                // Maps the plane position to 0..1 across the rectangle, then into the sprite's UV
                // range; halfway across with UVs 0.25..0.75 gives 0.5.
                uv1.x = Mathf.InverseLerp(minCorner.x, maxCorner.x, position.x);
                uv1.y = Mathf.InverseLerp(minCorner.y, maxCorner.y, position.y); 

                uv1.x = Mathf.Lerp(bottomLeftVertexUv.x, topRightVertexUv.x, uv1.x);
                uv1.y = Mathf.Lerp(bottomLeftVertexUv.y, topRightVertexUv.y, uv1.y);
                
                vh.AddVert(thisTransform.InverseTransformPoint(output.Vertices[i].Position), 
                                     color,
                                     uv1);
            }

            var indices = output.Indices;
            // Indices come in triples, one triangle each, and start at vertex 0 because vh was
            // cleared before the vertices were added.
            for (var i = 0; i < indices.Length; i += 3)
            {
                vh.AddTriangle(indices[i], indices[i + 1], indices[i + 2]);
            }
        }

		private void GenerateCutOutline(VertexHelper vh, Color outlineColor)
		{
			var thisTransform = transform;
			// This seed vertex is boundary point 0. Each loop step then adds the offset copy of
			// point i and boundary point i+1, so point i always sits just before its offset copy.
			// Triangles (point i, offset i, point i+1) and (point i, offset i-1, offset i) fill
			// the strip. The final triangle joins the last pair back to offset 0.
			vh.AddVert(thisTransform.InverseTransformPoint(_cutPoints[0]), outlineColor, Vector2.zero);
			var outlineOffset = _outlineSize.ToPlaneVector3(thisTransform.right, thisTransform.up);

            var offset = vh.currentVertCount;
            var prevSegment = (thisTransform.InverseTransformPoint(_cutPoints[0]) - thisTransform.InverseTransformPoint(_cutPoints[_cutPoints.Count-1])).normalized;
			var wantedNormal = _info.transform.forward;

			var sign = _inverse ? -1f : 1f;

			var prevNormal = Vector3.Cross(prevSegment, Vector3.forward).normalized;
			for (int i = 0, l = _cutPoints.Count; i < l; i++)
			{
				var currentVertex = thisTransform.InverseTransformPoint(_cutPoints[i]);
				var otherVertex = thisTransform.InverseTransformPoint(_cutPoints[(i + 1) % l]);
				
				var currentSegment = (otherVertex - currentVertex).normalized;
				var normal = Vector3.Cross(currentSegment, wantedNormal);

				// This is a miter: the normalised sum of both edge normals is divided by its
				// cosine to either normal. For normals (1,0) and (0,1), the sum (0.71,0.71)
				// divided by 0.71 gives (1,1).
				var vector = (normal + prevNormal).normalized;
				var bisector = Vector3.Dot(vector, prevNormal);

				vector /= bisector;
				vector *= sign;
				vector.Scale(outlineOffset);

				var point = currentVertex + vector;
				vh.AddVert(point, outlineColor, Vector2.zero);
				vh.AddVert(otherVertex, outlineColor, Vector2.zero);
				prevNormal = normal;

				var vertexIndex = offset + i * 2;
				vh.AddTriangle(vertexIndex - 1, vertexIndex, vertexIndex + 1);

				if (i > 0)
				{
					vh.AddTriangle(vertexIndex - 1, vertexIndex - 2, vertexIndex);
				}
			}

			var lastIndex = vh.currentVertCount;
			vh.AddTriangle(lastIndex - 1, lastIndex - 2, offset);
        }

		public bool IsRaycastLocationValid(Vector2 screenPos, Camera eventCamera)
        {
            var rectTransform = transform as RectTransform;
	        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform!, screenPos, eventCamera, out var localMousePosition);
	        if (!rectTransform!.rect.Contains(localMousePosition))
	        {
		        return false;
	        }

	        var circleCenterScreen = RectTransformUtility.WorldToScreenPoint(eventCamera, _info.WorldCenter);
			if (_sideCut)
			{
				// The point must lie in the wedge between corner vectors 2 and 3, so neither angle
				// to it may exceed the wedge angle. With a 90° wedge, a point 30° from one edge
				// passes and one 100° from an edge fails.
				var mousePos = screenPos - circleCenterScreen;
				var angle = Vector2.Angle(_cornerVectors[2], _cornerVectors[3]);
				var angle1 = Vector2.Angle(_cornerVectors[2], mousePos);
				var angle2 = Vector2.Angle(_cornerVectors[3], mousePos);
				if (angle1 > angle || angle2 > angle)
				{
					return false;
				}
			}

			var right = _info.transform.right;
	        // Radii are measured on screen by projecting points one radius along the info's right
	        // axis, so the ring test uses the same pixels as the pointer; squared values avoid
	        // square roots.
	        var outerRadiusEdge = RectTransformUtility.WorldToScreenPoint(eventCamera, _info.WorldCenter + _info.OuterRadius * right);
	        var innerRadiusEdge = RectTransformUtility.WorldToScreenPoint(eventCamera, _info.WorldCenter + _info.InnerRadius * right);

	        var distanceToMouse = (screenPos - circleCenterScreen).sqrMagnitude;
	        var outerRadiusSqrOnCanvas = (outerRadiusEdge - circleCenterScreen).sqrMagnitude;
	        var innerRadiusSqrOnCanvas = (innerRadiusEdge - circleCenterScreen).sqrMagnitude;

	        return distanceToMouse <= outerRadiusSqrOnCanvas && distanceToMouse >= innerRadiusSqrOnCanvas;
        }
	}
}
