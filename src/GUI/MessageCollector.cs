/*
 * Shows localized, colored text messages as children of this object, with at most MAX_MESSAGES
 * active at once. AddMessage creates a message at once when there is room; otherwise it starts a
 * coroutine that retries every second. RemoveMessage frees a slot. The messages list is the shared
 * state and is read and changed only under lockObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.FX;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.GUI
{
    class MessageCollector : MonoBehaviour
    {
        // Limite de mensagens ativas
        private const byte MAX_MESSAGES = 4;

        public static MessageCollector Instance { get; private set; }

        // Objeto de UI contendo uma mensagem
        public UIMessage messagePrefab;

        // Cor padrão das mensagens
        public Color defaultColor;

        // Lista de mensagens ativas
        private List<GameObject> messages = new List<GameObject>(MAX_MESSAGES);

        //Locker padrão
        private object lockObject = new object();
        public AudioClip OnShowMessageSound;

        void Awake()
        {
            if (Instance == null)
            {
                MessageCollector.Instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Adiciona uma mensagem usando a cor padrão
        /// </summary>
        /// <param name="messageId">Id da mensagem</param>
        public void AddMessage(string messageId)
        {
            AddMessage(messageId, this.defaultColor);
        }

        /// <summary>
        /// Adiciona uma mensagem usando cor personalizada (se tiver espaço)
        /// </summary>
        /// <param name="messageId">Id da mensagem</param>
        /// <param name="color">cor da mensagem</param>
        public void AddMessage(string messageId, Color color)
        {
            lock (lockObject)
            {
                if(this.messages.Count < MAX_MESSAGES)
                {
                    InternalAddMessage(messageId, color);
					// The sound plays only for immediate adds; messages added later by
					// WaitForFreeSpace are silent.
					SoundManager.Instance.PlayAudio (this.OnShowMessageSound);
                }
                else
                {
                    StartCoroutine(WaitForFreeSpace(messageId, color));
                }
            }
        }

        /// <summary>
        /// Each overflowing message gets its own coroutine. When a slot frees, whichever waiting
        /// coroutine wakes first takes it, not necessarily the oldest request. Example: with 4
        /// active messages a fifth waits, and after one is removed it appears on its next
        /// one-second check.
        /// </summary>
        private IEnumerator WaitForFreeSpace(string messageId, Color color)
        {
            bool added = false;
            while(!added)
            {
                yield return new WaitForSeconds(1);
                lock (lockObject)
                {
                    if (this.messages.Count < MAX_MESSAGES)
                    {
                        InternalAddMessage(messageId, color);
                        added = true;
                    }
                } 
            }
        }

        private void InternalAddMessage(string messageId, Color color)
        {
            GameObject message = Instantiate<GameObject>(this.messagePrefab.gameObject);
            message.GetComponent<UnityEngine.UI.Text>().text = LangProvider.GetText(messageId);
            message.GetComponent<UnityEngine.UI.Text>().color = color;
            // worldPositionStays is false, so the message keeps its prefab's local layout under
            // this transform.
            message.transform.SetParent(this.transform, false);
            message.SetActive(true);
            message.GetComponent<UIMessage>().Show();
            this.messages.Add(message);
        }

        public void RemoveMessage(GameObject uiMessage)
        {
            lock (lockObject)
            {
                this.messages.Remove(uiMessage);
            } 
        }
    }
}
