/*
 * Splits a text into pages that each fit the text view's rectangle and shows one page at a time.
 * New text arrives through NotifyTextChanged, which resets to the first page, rebuilds the pages
 * with the view's text generator and shows page one. The arrow keys and the NextPage and
 * PreviousPage methods move the index within bounds. Each change is pushed to the attached page
 * observers as a count followed by an index.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PelroDor.UI;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;

namespace PelroDor.Dialogues.TextReaderDialogue {
    public class TextPagedView : MonoBehaviour, ITextObserver, IPageControlSubject {

        [SerializeField] Text textView;
        [SerializeField] Text pageNumberTextView;

        private string text = "";
        /// <summary>
        /// This starts empty, so PageCount is 0 until the first text arrives.
        /// </summary>
        private string[] pages = new string[0];
        private int pageIndex;

        /// <summary>
        /// Cached in Awake because GeneratePages needs its current rect size to lay out the text.
        /// </summary>
        private RectTransform textViewRectTransform;

        private List<IPageControlObserver> pageControlObservers = new List<IPageControlObserver>();

        public int PageIndex {
            get {
                return pageIndex;
            }
        }

        public int PageCount {
            get {
                return pages.Length;
            }
        }

        private void Awake() {
            textViewRectTransform = textView.GetComponent<RectTransform>();
        }

        private void Start()
        {

        }

        /// <summary>
        /// One page per press of an arrow key, however long it is held.
        /// </summary>
        private void Update() {
            if (Input.GetKeyDown(KeyCode.LeftArrow))
                PreviousPage();
            else if (Input.GetKeyDown(KeyCode.RightArrow))
                NextPage();
        }

        /// <summary>
        /// Stops at the last page; pageIndex stays within pages.
        /// </summary>
        public void NextPage() {
            if (pageIndex + 1 >= pages.Length)
                return;

            pageIndex++;

            UpdateVisiblePage();
            NotifyPageInfoChanged();
        }

        public void PreviousPage() {
            if (pageIndex - 1 < 0)
                return;

            pageIndex--;

            UpdateVisiblePage();
            NotifyPageInfoChanged();
        }

        /// <summary>
        /// Null is stored as an empty string, so GeneratePages can take substrings without a null
        /// check.
        /// </summary>
        public void NotifyTextChanged(string text) {
            if (text != null)
                this.text = text;
            else
                this.text = "";

            UpdateTextView();
        }

        /// <summary>
        /// The index is reset before the pages are rebuilt. This keeps pages[pageIndex] valid when
        /// the new text has fewer pages than the old one.
        /// </summary>
        private void UpdateTextView() {
            pageIndex = 0;
            GeneratePages();
            UpdateVisiblePage();
        }

        /// <summary>
        /// Needs pageIndex to be a valid index; new text starts again at the first page.
        /// </summary>
        private void UpdateVisiblePage() {
            textView.text = pages[pageIndex];
        }

        /// <summary>
        /// Each pass lays out at most 5000 characters in the view's rect and takes the visible
        /// prefix as a page. For example, 12000 characters whose first segment shows 1800 give a
        /// first page of 1800 characters, and the next pass starts on the remaining 10200.
        /// </summary>
        private void GeneratePages() {
            TextGenerator textGenerator = textView.cachedTextGenerator;
            TextGenerationSettings settings = textView.GetGenerationSettings(textViewRectTransform.rect.size);

            string textClone = text;
            List<string> newPages = new List<string>();

            // A do loop runs at least once, so empty text still produces one page.
            do {
                string textSegment = textClone.Substring(0, Math.Min(textClone.Length, 5000));

                textGenerator.Populate(textSegment, settings);

                // If nothing fits the rect, the visible count is 0 and paging stops with an empty
                // page.
                newPages.Add(textClone.Substring(0, textGenerator.characterCountVisible));

                Debug.Log(string.Format("Character count visible: {0}", textGenerator.characterCountVisible));

                textClone = textClone.Remove(0, textGenerator.characterCountVisible);
                
            } while (textClone.Length > 0 && textGenerator.characterCountVisible > 0);

            // Observers are notified here and again in UpdateTextView's callers only through this
            // call, so a text change sends the new count along with index 0.
            pages = newPages.ToArray();

            NotifyPageInfoChanged();
        }

        private static string GenerateGarbageText(int lines) {
            StringBuilder builder = new StringBuilder();

            for(int i = 0; i < lines; i++) {
                builder.AppendLine(i.ToString());
            }

            return builder.ToString();
        }

        /// <summary>
        /// The new observer gets the current count and index right away, so an observer attached
        /// after the text was set still starts in sync.
        /// </summary>
        public void AttachPageControlObserver(IPageControlObserver observer) {
            pageControlObservers.Add(observer);
            observer.NotifyPageCountChanged(PageCount);
            observer.NotifyPageIndexChanged(PageIndex);
        }

        /// <summary>
        /// Each observer receives the count before the index.
        /// </summary>
        private void NotifyPageInfoChanged() {
            foreach(IPageControlObserver observer in pageControlObservers) {
                observer.NotifyPageCountChanged(PageCount);
                observer.NotifyPageIndexChanged(PageIndex);
            }
        }
    }
}
