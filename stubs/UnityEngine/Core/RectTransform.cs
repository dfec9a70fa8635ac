// Stands in for UnityEngine.RectTransform: anchors, pivot and size kept as data; rect from the parent's rect.
using System;

namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal = 0, Vertical = 1 }

		Vector2 _anchoredPosition;
		float _z;
		Vector2 _anchorMin = new Vector2(0.5f, 0.5f), _anchorMax = new Vector2(0.5f, 0.5f);
		Vector2 _pivot = new Vector2(0.5f, 0.5f);
		Vector2 _sizeDelta = new Vector2(100f, 100f);

		public Vector2 anchoredPosition { get => _anchoredPosition; set => _anchoredPosition = value; }
		public Vector2 anchorMin { get => _anchorMin; set => _anchorMin = value; }
		public Vector2 anchorMax { get => _anchorMax; set => _anchorMax = value; }
		public Vector2 pivot { get => _pivot; set => _pivot = value; }
		public Vector2 sizeDelta { get => _sizeDelta; set => _sizeDelta = value; }

		Vector2 ParentSize => _parent is RectTransform p ? p.rect.size : Vector2.zero;

		public Rect rect
		{
			get
			{
				Vector2 ps = ParentSize;
				float w = ps.x * (_anchorMax.x - _anchorMin.x) + _sizeDelta.x;
				float h = ps.y * (_anchorMax.y - _anchorMin.y) + _sizeDelta.y;
				return new Rect(-_pivot.x * w, -_pivot.y * h, w, h);
			}
		}

		// localPosition = the anchor reference point in the parent's rect + anchoredPosition.
		Vector2 AnchorReference
		{
			get
			{
				if (!(_parent is RectTransform p)) return Vector2.zero;
				Rect pr = p.rect;
				return new Vector2(pr.x + pr.width * Mathf.Lerp(_anchorMin.x, _anchorMax.x, _pivot.x),
					pr.y + pr.height * Mathf.Lerp(_anchorMin.y, _anchorMax.y, _pivot.y));
			}
		}
		internal override Vector3 LocalPos
		{
			get { Vector2 a = AnchorReference + _anchoredPosition; return new Vector3(a.x, a.y, _z); }
			set { _anchoredPosition = new Vector2(value.x, value.y) - AnchorReference; _z = value.z; }
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			Vector2 s = _sizeDelta, ps = ParentSize;
			if (axis == Axis.Horizontal) s.x = size - ps.x * (_anchorMax.x - _anchorMin.x);
			else s.y = size - ps.y * (_anchorMax.y - _anchorMin.y);
			sizeDelta = s;
		}

		// Corners in world space: bottom-left, top-left, top-right, bottom-right.
		public void GetWorldCorners(Vector3[] corners)
		{
			// A null array or one shorter than four throws here, while Unity logs an error and
			// returns.
			Rect r = rect;
			corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
			corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
			corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
			corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
		}
	}
}
