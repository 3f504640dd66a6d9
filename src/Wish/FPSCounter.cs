using UnityEngine;
using TMPro;

namespace Wish
{
    /// <summary>
    /// Shows how many frames ran in each period longer than one second, by counting frames until
    /// the summed deltaTime passes fpsShowPeriod.
    /// </summary>
    public class FPSCounter : MonoBehaviour
    {
        public TextMeshProUGUI gameFPS;
        private float fpsCounter;
        private float currentFpsTime;
        private float fpsShowPeriod = 1f;

        private void Awake()
        {
            gameFPS.text = "FPS: 0";
        }

        private void Update()
        {
            currentFpsTime += Time.deltaTime;
            fpsCounter++;
            // At 60 fps the time passes 1 second on about the 61st frame and shows that count; any
            // time above the period is dropped by the reset to 0.
            if (currentFpsTime > fpsShowPeriod)
            {
                gameFPS.text = "FPS: " + fpsCounter;
                currentFpsTime = 0;
                fpsCounter = 0;
            }
        }
    }
}
