/*
 * A singleton that fills a book panel with the given text and shows it, or hides it; Awake hides
 * the panel so it starts closed.
 */
using UnityEngine;
using TMPro;

namespace Wish
{
    public class BookHandler : SingletonBehaviour<BookHandler>
    {
        [SerializeField] GameObject bookUI;
        [SerializeField] TextMeshProUGUI bookTextTMP;

        private void Awake()
        {
            CloseBook();
        }

        public void ReadBook(string text)
        {
            bookTextTMP.text = text;
            bookUI.SetActive(true);
        }

        public void CloseBook()
        {
            bookUI.SetActive(false);
        }
    }
}
