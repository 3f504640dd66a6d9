/*
 * Drives a scripted candle-lighting scene, started by key K or by calling StepStart, with M and L
 * hiding and showing the player's graphics and shadow. StepStart finds the NPC, changes the
 * player's movespeed stat, places the NPC at startPos, dims the global light and turns every
 * candle off. The NPC's destination-reached event and DOTween delayed calls then chain Step0,
 * Step1 and Step2: the NPC walks to the first candle, lights it and glows with an expanding light,
 * and then the scene brightens and the remaining candles light.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Wish
{
    public class KickStarterTimeline : MonoBehaviour
    {
        public Candle firstCandle;
        public List<Candle> allCandles;
        public Transform startPos;
        NPC lucia;
        Light light;
        void OnEnable()
        {
            
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.K))
            {
                StepStart();
            }

            if (Input.GetKeyDown(KeyCode.M))
            {
                Player.Instance.transform.Find("Graphics").gameObject.SetActive(false);
                Player.Instance.transform.Find("Shadow").gameObject.SetActive(false);
            }
            if (Input.GetKeyDown(KeyCode.L))
            {
                Player.Instance.transform.Find("Graphics").gameObject.SetActive(true);
                Player.Instance.transform.Find("Shadow").gameObject.SetActive(true);
            }
        }

        public void StepStart()
        {
            // Takes whichever NPC FindObjectOfType returns, and every later step uses this
            // reference.
            lucia = FindObjectOfType<NPC>();
            // Sets the movespeed stat to 1.5 divided by the current move speed; e.g. with
            // MoveSpeed 3 the stat becomes 0.5.
            Player.Instance.Stats.Set(StatType.Movespeed, 1.5f / Player.Instance.MoveSpeed);
            light = lucia.GetComponentInChildren<Light>(true);
            lucia.transform.position = startPos.position;
            lucia.SetTarget(lucia.transform.position + new Vector3(0, 2));
            // The NPC walks 2 units up from startPos, and Step0 runs one second after it arrives.
            lucia.OnDestinationReached += () => { DOVirtual.DelayedCall(1f, Step0); };
            Player.Instance.transform.Find("Graphics").gameObject.SetActive(false);
            Player.Instance.transform.Find("Shadow").gameObject.SetActive(false);
            StartCoroutine(DelayStep0Light());
            firstCandle.TurnOff();
            foreach (Candle candle in allCandles)
            {
                candle.TurnOff();
            }
        }
        
        [Button]
        public void Step0()
        {
            lucia.OnDestinationReached -= Step0;
            lucia.SetTarget(firstCandle.transform.position + new Vector3(0, -0.5f));
            lucia.OnDestinationReached += Step1;
        }
        
        [Button]
        public void Step1()
        {
            lucia.OnDestinationReached -= Step1;
            firstCandle.TurnOn();
            SingletonBehaviour<DayCycle>.Instance.SetLightSettings(new LightSettings[]{new LightSettings()
                {globalLightColor = new Color(0.6745098f, 0.8117647f, 1f, 1f), globalLightIntensity = 0.35f, hour = 6}});
            DOVirtual.DelayedCall(1f, () =>
            {
                lucia.facingDirection = Direction.South;
            });
            DOVirtual.DelayedCall(2f, () => { lucia.GetComponent<AnimationHandler>().PushAnimation("Glow"); });
            light = lucia.GetComponentInChildren<Light>(true);
            light.intensity = 0.65f;
            light.range = 0;
            // At 2.25 s the light turns on and its range grows from 1 to 9 over 1.15 s. Its
            // intensity, still 0.65 when this callback runs, fades to 0 over 0.4 s starting 0.95 s
            // later.
            DOVirtual.DelayedCall(2.25f, () =>
            {
                light.gameObject.SetActive(true);
                DOVirtual.Float(1, 9, 1.15f, (float value) => { light.range = value; }).SetEase(Ease.OutQuad);
                DOVirtual.Float(light.intensity, 0, 0.40f, (float value) => { light.intensity = value; }).SetDelay(0.50f + 0.45f);
            });
            // Step2 starts at 3.05 s, before the intensity fade begins at 3.2 s, so the NPC
            // light's color is still available to copy.
            DOVirtual.DelayedCall(3.05f, Step2);
        }

        [Button]
        public void Step2()
        {
            DOVirtual.DelayedCall(0.15f, () => { SingletonBehaviour<DayCycle>.Instance.SetLightSettings(new LightSettings[]{new LightSettings()
                {globalLightColor = new Color(0.6745098f, 0.8117647f, 1f, 1f), globalLightIntensity = 0.65f, hour = 6}}); });
            // Each candle other than the first is lit, and its light starts in the NPC light's
            // color before tweening back to its own color over 0.33 s.
            foreach (Candle candle in allCandles)
            {
                if (candle == firstCandle) continue;
                candle.TurnOn();
                var can = candle.GetComponentInChildren<Light>();
                var currentColor = can.color;
                can.color = light.color;
                can.DOColor(currentColor, 0.33f);
            }
        }

        IEnumerator DelayStep0Light()
        {
            yield return new WaitForFixedUpdate();
            SingletonBehaviour<DayCycle>.Instance.SetLightSettings(new LightSettings[]{new LightSettings{globalLightColor = new Color(0.6745098f, 0.8117647f, 1f, 1f), globalLightIntensity = 0.35f, hour = 6}});
        }
    }
}
