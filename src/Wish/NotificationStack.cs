/*
 * Keeps an on-screen list of notifications keyed by their text. A repeat of an existing
 * notification has its amount added and its timers restarted. Otherwise a new notification is
 * spawned, begins fading at six seconds and is destroyed at eight.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Wish
{
	public class NotificationStack : SingletonBehaviour<NotificationStack>
	{
        [SerializeField] private Notification notificationPrefab;

        private readonly Dictionary<string, (Notification, Tween, Tween)> notifications = new Dictionary<string, (Notification, Tween, Tween)>();

        public void SendNotification(string text, int id = 0, int amount = 0, bool unique = false, bool error = false)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }

            // Merging a repeat sums the amounts and restarts both timers, which pushes the fade
            // and the removal back.
            if (!unique && notifications.TryGetValue(text, out (Notification, Tween, Tween) token))
            {
                token.Item1.SetupNotification(text, id, amount + token.Item1.Amount);
                token.Item2.Restart();
                token.Item3.Restart();

                return;
            }

            Notification newNotification = Instantiate(notificationPrefab, transform);
            Tween destroyTween = DOVirtual.DelayedCall(8f, () =>
            {
                Destroy(newNotification.gameObject);
                notifications.Remove(text);
            });

            Tween fadeTween = DOVirtual.DelayedCall(6, () => newNotification.Fade(2));
            // A unique notification replaces the entry for the same text, and whichever destroy
            // call fires first removes that key.
            notifications[text] = (newNotification, destroyTween, fadeTween);

            newNotification.SetupNotification(text, id, amount);
            newNotification.transform.SetAsLastSibling();
        }
	}
}
