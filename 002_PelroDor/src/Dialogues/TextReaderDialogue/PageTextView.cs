/*
 * Shows the page position as "current/total" whenever the paged text reports a change in page
 * count or page index.
 */
using System;
using PelroDor.UI;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace PelroDor.Dialogues.TextReaderDialogue {
    public class PageTextView : MonoBehaviour, IPageControlObserver {

        private int pageCount = 1;
        private int pageIndex;
        [SerializeField] Text text;

        /// <summary>
        /// A count of 0 is stored as 1, so empty text shows "1/1" and never "1/0".
        /// </summary>
        public void NotifyPageCountChanged(int pageCount) {
            this.pageCount = pageCount;

            if (this.pageCount == 0)
                this.pageCount = 1;

            UpdateText();
        }

        public void NotifyPageIndexChanged(int pageIndex) {
            this.pageIndex = pageIndex;
            UpdateText();
        }

        /// <summary>
        /// The zero-based index is shown from one. For example, index 0 with 3 pages shows "1/3".
        /// </summary>
        private void UpdateText() {
            text.text = string.Format("{0}/{1}",pageIndex + 1, pageCount);
        }
    }
}
