/*
 * Shows one page of a slider at a time and fills that page's text fields with localized strings.
 * Setup registers the data globally and wires whichever of the OK, Next and Prev buttons are
 * assigned. Next and Prev hide the current page template, move the index with wrap-around, store
 * the new index and call UpdateView, which localizes and activates the new page. OK sends a
 * StateChange signal named PopupHowToPlayOFF.
 */
using DG.Tweening;
using NORVOTEC.Data.Popup;
using NORVOTEC.Signals;
using NORVOTEC.UIActors.Popups;
using TMPro;
using UnityEngine;

namespace NORVOTEC.UIActors.Slider
{
    public class UIActorsPageSlider : Actor
    {
        public DataPageSlider dataPageSlider;

        protected override void Setup()
        {
            Add(this.dataPageSlider, StorageType.Global);

            // Each button is optional; an unassigned one simply gets no listener.
            if (dataPageSlider.btnOk) dataPageSlider.btnOk.onClick.AddListener(OnOk);
            if (dataPageSlider.btnNext) dataPageSlider.btnNext.onClick.AddListener(OnNext);
            if (dataPageSlider.btnPrev) dataPageSlider.btnPrev.onClick.AddListener(OnPrev);
        }

        void OnOk()
        {
            ProcessingSignals.Send(new SignalUIChange()
            {
                tag = Tag.StateChange,
                Name = "PopupHowToPlayOFF",
            });
        }

        void OnNext()
        {
            int currPage = dataPageSlider.currentPage;
          
            int pages = dataPageSlider.pages.Count;
            // The old page is hidden before the index changes, so only one template stays active.
            dataPageSlider.pages[currPage].template.gameObject.SetActive(false);

            // Moving past the last page wraps to the first: with 3 pages, index 2 goes to 0.
            if (currPage < pages - 1)
            {
                currPage++;
            }
            else
            {
                currPage = 0;
            }

            dataPageSlider.currentPage = currPage;

            UpdateView();
        }

        void OnPrev()
        {
            int currPage = dataPageSlider.currentPage;
            int pages = dataPageSlider.pages.Count;

            dataPageSlider.pages[currPage].template.gameObject.SetActive(false);

            // Moving back from the first page wraps to the last: with 3 pages, index 0 goes to 2.
            if (currPage > 0)
            {
                currPage--;
            }
            else
            {
                currPage = pages - 1;
            }

            dataPageSlider.currentPage = currPage;
            
            UpdateView();

            dataPageSlider.pages[currPage].template.gameObject.SetActive(true);
        }


        void UpdateView()
        {
            var pages = dataPageSlider.pages;
            var currentPage = dataPageSlider.currentPage;
            var content = pages[currentPage].contents;
            int count = content.Count;
            
            for (int i = 0; i < count; i++)
            {
                // Text is looked up again by content id on every view update, so a language change
                // appears the next time the page is shown or turned.
                content[i].content.text = ProcessingLocalization.Default.GetLocalStringByName(content[i].content_id);
            }
            
            pages[currentPage].template.gameObject.SetActive(true);
        }
        
        public void Show()
        {
            UpdateView();
        }

        /// <summary>
        /// Both arguments are ignored; the call only re-runs UpdateView with the current
        /// localization.
        /// </summary>
        public void UpdateLocalization(string locTitle, string locContent)
        {
            UpdateView();
        }
    }
}
