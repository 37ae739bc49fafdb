/*
 * Displays a string over several pages. Start links the paged view to the page text view, attaches
 * the paged view as a text observer and hides the dialogue. Show then pushes the text to every
 * observer and activates it. Button presses turn pages or hide the dialogue.
 */
using PelroDor.Dialogues;
using PelroDor.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PelroDor.Dialogues.TextReaderDialogue
{
  public class TextReaderDialogue : UI.ViewController, ITextSubject, ITextReaderDialogue
  {
    [SerializeField] private TextPagedView textPagedView;
    [SerializeField] private PageTextView pageTextView;

    private List<ITextObserver> textObservers = new List<ITextObserver>();
    private string text = "";

    protected override void Start()
    {
      base.Start();
      textPagedView.AttachPageControlObserver(pageTextView);
      Attach(textPagedView);

      gameObject.SetActive(false);
    }

    public void Show(string text)
    {
      SetText(text);
      gameObject.SetActive(true);
    }

    public override void Hide()
    {
      gameObject.SetActive(false);
    }

    protected override void OnButtonPressed(object sender, EventArgs e)
    {
      string buttonName = (sender as ButtonView).name;
      // Buttons are told apart by their GameObject name, and any name not listed below is ignored.
      switch (buttonName)
      {
        case "PreviousPageButton": 
          textPagedView.PreviousPage(); 
          return;
        case "NextPageButton": 
          textPagedView.NextPage(); 
          return;
        case "CloseButton": 
          Hide(); 
          return;
        default: 
          return;
      }
    }

    public void Attach(ITextObserver observer)
    {
      textObservers.Add(observer);
      // A newly attached observer gets the current text at once, which is an empty string before
      // the first Show.
      observer.NotifyTextChanged(this.text);
    }

    private void SetText(string text)
    {
      this.text = text;
      foreach (ITextObserver observer in textObservers)
      {
        observer.NotifyTextChanged(text);
      }
    }
  }
}
