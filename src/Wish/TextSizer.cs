/*
 * Resizes the RectTransform it sits on to fit the TMP_Text it points at, plus padding, but only on
 * the axes chosen by controlAxes. Each frame, CheckToUpdateTextSize compares the text and the rect
 * size with the values stored by the last UpdateTextSize. It measures again only when one of them
 * changed or when Refresh has set forceRefresh.
 */
using UnityEngine;
using TMPro;

namespace Wish {
	[DefaultExecutionOrder(100000)]
	[ExecuteInEditMode]
	public class TextSizer : MonoBehaviour {
		public TMP_Text text;
		public Vector2 padding;
		public Vector2 minSize;
		public Vector2 maxSize = new Vector2(1000, float.PositiveInfinity);
		/// <summary>
		/// Horizontal (1) and Vertical (2) are single bits and Both (3) is their union, so the
		/// masks below test each axis separately.
		/// </summary>
		public enum Mode { None, Horizontal, Vertical, Both };
		public Mode controlAxes = Mode.Both;
		protected string lastText;
		protected Vector2 lastSize;
		protected bool forceRefresh;

		/// <summary>
		/// An axis missing from controlAxes is pinned to the rect's current inner size: with
		/// padding.x 10 and a 200-wide rect, MinX and MaxX are both 190, so the clamp gives 190 and
		/// the width stays 200.
		/// </summary>
		protected virtual float MinX { get { return 0 == (controlAxes & Mode.Horizontal) ? GetComponent<RectTransform>().rect.width-padding.x : minSize.x; } }
		protected virtual float MinY { get { return 0 == (controlAxes & Mode.Vertical) ? GetComponent<RectTransform>().rect.height-padding.y : minSize.y; } }
		protected virtual float MaxX { get { return 0 == (controlAxes & Mode.Horizontal) ? GetComponent<RectTransform>().rect.width-padding.x :    maxSize.x; } }
		protected virtual float MaxY { get { return 0 == (controlAxes & Mode.Vertical) ? GetComponent<RectTransform>().rect.height-padding.y :   maxSize.y; } }
		
		protected virtual void Update() { LateUpdate(); }
		protected virtual void LateUpdate() {
			CheckToUpdateTextSize();
		}

		public void CheckToUpdateTextSize() {
			var rt = GetComponent<RectTransform>();
			if (null != text) {
				if (forceRefresh || text.text != lastText ||
					lastSize != rt.rect.size) {
					UpdateTextSize(rt);
				}
			}
		}

		public void UpdateTextSize(RectTransform rt) {
			lastText = text.text;
			var size = text.GetPreferredValues(MaxX, MaxY);
			size.x = Mathf.Clamp(size.x, MinX, MaxX);
			size.y = Mathf.Clamp(size.y, MinY, MaxY);
			size += padding;
			if (0 != (controlAxes & Mode.Horizontal)) rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
			if (0 != (controlAxes & Mode.Vertical)) rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
			// The size is read back after resizing so the next check doesn't see this resize as an
			// outside change.
			lastSize = rt.rect.size;
			forceRefresh = false;
		}

		public virtual void Refresh() { forceRefresh = true; }
	}
}
