/*
 * Shared numbers for the √2 vertical stretch and the 1/24 pixel width. SQRT_TWO_DIVIDED_24 holds
 * 24/√2, and ONE_OVER_SQRT_TWO_DIVIDED_24 holds its reciprocal, √2/24.
 */
using UnityEngine;

namespace Wish {
    public static class Constants {
        public const float SQRT_TWO = 1.4142135f;
        public const float SQRT_TWO_TIMES_24 = 33.941124f;
        public const float SQRT_TWO_DIVIDED_24 = 16.970562f;
        public const float ONE_OVER_SQRT_TWO_DIVIDED_24 = 0.058925565f;
        public const float ONE_OVER_SQRT_TWO = 0.70710677f;
        public const float ONE_OVER_24 = 0.041666668f;

        public static readonly Vector3 SCALE = new Vector3(1f, SQRT_TWO, 1f);

        public const float PIXEL_WIDTH = 1 / 24f;
        public const float TWO_PIXEL_WIDTH = 2 / 24f;
    }
}
