// Stand-in for the Unity engine: Image (keeps its sprite and fill; draws nothing).
namespace UnityEngine.UI
{
	public partial class Image : MaskableGraphic
	{
		private float _fillAmount = 1f;
		public virtual Sprite sprite { get; set; }
		public virtual float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }
		public virtual bool preserveAspect { get; set; }
		/// <summary>Sizes the RectTransform to the sprite's pixel size.</summary>
		public virtual void SetNativeSize()
		{
			if (sprite != null && transform is RectTransform rt) rt.sizeDelta = sprite.rect.size;
		}
	}
}
