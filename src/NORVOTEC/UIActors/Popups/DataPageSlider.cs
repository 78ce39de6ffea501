/*
 * Holds a paged popup's OK, next and previous buttons, its pages and a current page number. Each
 * page pairs a title text with a title_id and holds a list of content texts, each with its
 * content_id.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace NORVOTEC.UIActors.Popups
{
	[Serializable]
	public class DataPageSlider : IData
	{
		public Transform            template;

		[Space]
		public  Button     btnOk;
		[Space]
		public  Button     btnNext;
		[Space]
		public  Button     btnPrev;

		[Space]
		public List<Page>  pages;

		public int         currentPage;

		public void Setup(Actor actor)
		{
		}

		/// <summary>
		/// Clears every listener from each assigned button; unassigned or destroyed buttons test
		/// false and are skipped.
		/// </summary>
		public void Dispose()
		{
			if (btnOk)
			{ 	btnOk.onClick.RemoveAllListeners();
			}

			if (btnNext)
			{   btnNext.onClick.RemoveAllListeners();
			}

			if (btnPrev)
			{   btnPrev.onClick.RemoveAllListeners();
			}
		}
	}

	[Serializable]
	public class Page
	{
		public Transform            template;
		[Space]
		public TextMeshProUGUI      title;
		public string               title_id;
		public List<PageContent>    contents;
	}

	[Serializable]
	public class PageContent
	{
		public string           content_id;
		public TextMeshProUGUI  content;
	}
}
