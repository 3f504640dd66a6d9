using UnityEngine;

namespace Wish
{
    public class BigTree : Entity
    {
        public float fadeSmoothness = 3;
        public float fadeDistance = 3;

        Light _light;
        float _lightIntensity;

        Color color;

        protected override void Awake()
        {
            base.Awake();
            _light = GetComponentInChildren<Light>();
            if(_light)
            {
                _lightIntensity = _light.intensity;
            }
            // The starting colour is cached so the fade always lerps from it, not from the last
            // faded value.
            color = Renderer.material.GetColor("_Color");
        }

        protected virtual void Update()
        {
            if (!Player.Instance) return;

            // fade rises as the player moves above the tree, and Lerp clamps it to 0..1. With the
            // defaults, fading starts 9 units above and completes at 12.
            float fade = (Player.Instance.transform.position.y - transform.position.y) / fadeSmoothness - fadeDistance;
            Color c = Color.Lerp(color, new Color(color.r, color.g, color.b, 0.0101f), fade);
            Renderer.material.color = c;
            Renderer.material.SetColor("_Color", c);
            if (_light)
            {
                _light.intensity = Mathf.Lerp(_lightIntensity, 0, fade);
            }
        }
    }
}
