/*
 * A placeable record player whose on flag and record ID are stored in its meta bytes. Interacting
 * toggles it, using the held record if there is one, then saves the meta and broadcasts it through
 * GameManager. Meta that is loaded or received is decoded and applied without player feedback.
 * Starting playback on one record player turns off the others and hands the clip to AudioManager.
 */
using System.Collections.Generic;
using UnityEngine;
using ZeroFormatter;

namespace Wish
{
    public class RecordPlayer : Decoration, IInteractable
    {
        [SerializeField] private AudioClip  music;
        private                  RecordPlayerData data;
        private                  Animator         animator;

        protected override void Awake()
        {
            base.Awake();

            // Relies on graphics carrying the Animator that TurnOn drives.
            animator = graphics.GetComponent<Animator>();
        }

        public void Interact(int interactType)
        {
            // A held item that is not a record yields nothing, so the saved record ID is used
            // instead.
            RecordData item = ItemDatabase.GetItemData<RecordData>(Player.Instance.Item);
            TurnOn(!data.on, item ? item.id : data.recordID, true);

            // Meta is rebuilt from data before sending, so the broadcast carries the new state.
            SaveMeta();
            SendNewMeta(meta);
        }

        public void EndInteract(int interactType)
        {
            
        }

        public void Target()
        {
            
        }

        public void UnTarget()
        {
            
        }

        public override InteractionInfo InteractionPoint
        {
            get
            {
                return new InteractionInfo
                {
                    transform        = transform,
                    interactionPoint = transform.position + new Vector3(size.x / 6f, -0.005f, -0.005f) + new Vector3(0f, Mathf.Cos(45 * Mathf.Deg2Rad), -Mathf.Sin(45f * Mathf.Deg2Rad)),
                    interactionText  = new List<string>
                    {
                        data.on ? "Stop" : "Play"
                    }
                };
            }
        }
        
        public override void SetMeta(DecorationPositionData decorationData)
        {
            base.SetMeta(decorationData);
            // Unreadable or empty meta means the player is off with no record.
            if (!DeserializeMeta(decorationData.meta, out data))
            {
                data.on       = false;
                data.recordID = 0;
            }

            // Applied with fromPlayer false, so a missing record gives no sound or message.
            TurnOn(data.on, data.recordID, false);
        }

        public override void SaveMeta()
        {
            meta = ZeroFormatterSerializer.Serialize(data);
        }
        
        public override void SendNewMeta(byte[] newMeta)
        {
            // Receivers identify this player by its grid position and scene ID.
            GameManager.onDecorationMetaUpdated?.Invoke(Position, sceneID, newMeta);
        }
        
        public override void ReceiveNewMeta(byte[] newMeta)
        {
            if (!DeserializeMeta(newMeta, out data))
            {
                data.on       = false;
                data.recordID = 0;
            }
            // Re-serialized so that meta matches the decoded data, including the defaults used on
            // failure.
            SaveMeta();
            TurnOn(data.on, data.recordID, false);
        }
        
        protected override void OnDisable()
        {
	        base.OnDisable();

            // Skipped when quitting, changing scene or running without a GameManager; the record
            // ID is kept because 0 falls back to it.
            if (!GameManager.ApplicationQuitting && !GameManager.SceneTransitioning && GameManager.Instance && data.on)
            {
                TurnOn(false, 0, false);
            }
        }

        private void TurnOn(bool on, int record = 0, bool fromPlayer = false)
        {
            // Zero means keep the saved record.
            if (record == 0) { record = data.recordID; }
            
            RecordData recordData = ItemDatabase.GetItemData<RecordData>(record);
            if (recordData)
            {
                music = recordData.recordMusic;
                data.recordID = record;
            }
            else
            {
                // Without a valid record the player cannot turn on, and only an attempt made by
                // the player is told why.
                on = false;
                if (fromPlayer)
                {
                    AudioManager.Instance.PlayAudio(Prefabs.Instance.errorSound, 0.25f);
                    NotificationStack.Instance.SendNotification("Requires a record to play!");
                }
            }
            
            animator.SetInteger("Animation", on ? 1 : 0);

            data.on       = on;
            // Starting playback turns off every other record player first. This one is already on
            // by then, so they leave the music playing; PlayRecord then starts the new record. Those
            // calls pass off, so they do not loop further.
            if (on && music)
            {
                foreach (KeyValuePair<Vector3Int, Decoration> objectToken in GameManager.Instance.objects)
                {
                    if (objectToken.Value is RecordPlayer decor)
                    {
                        if (decor != this)
                        {
                            decor.TurnOn(false);
                        }
                    }
                }
                AudioManager.Instance.PlayRecord(music);
            }
            else
            {
                // Music is only stopped when no other record player is still on.
                bool otherOn = false;
                foreach (KeyValuePair<Vector3Int, Decoration> objectToken in GameManager.Instance.objects)
                {
                    if (objectToken.Value is RecordPlayer other && other != this && other.data.on)
                    {
                        otherOn = true;
                    }
                }
                if (!otherOn)
                {
                    AudioManager.Instance.StopRecord();
                }
            }
        }
    }
}
