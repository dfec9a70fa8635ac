/*
 * Acts as a log panel that keeps every added line but puts into the Text only as many lines as fit
 * in Area. The vertical scrollbar chooses which lines are shown. AddText appends a line, redraws
 * and moves both scrollbars to 0. The number of visible lines is Area's height divided by
 * FontHeight.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ScrollableTextPanel : MonoBehaviour
{
    public RectTransform Objects;
    public RectTransform Area;
    public Scrollbar VerticalScrollbar;
    public Scrollbar HorizontalScrollbar;
    public Text Content;
    public float FontHeight;

    readonly List<string> _textList = new List<string>();

    void Awake()
    {
        // FontHeight is read from the Text's starting content before Clear empties it.
        FontHeight = Content.preferredHeight;
        Clear();
    }

    public void ResetScrollbar()
    {
        VerticalScrollbar.value = 1.0f;
        HorizontalScrollbar.value = 1.0f;
        UpdateText();
    }

    public void Clear()
    {
        Content.text = String.Empty;
        _textList.Clear();

        Canvas.ForceUpdateCanvases();
    }

    public void AddText(string text)
    {
        _textList.Add(text);
        UpdateText();
        VerticalScrollbar.value = 0.0f;
        HorizontalScrollbar.value = 0.0f;
    }

    public void UpdateText()
    {
        if (_textList.Count == 0)
        {
            CalcScrollSize();
            Canvas.ForceUpdateCanvases();
            return;
        }
            
        try 
        {
            var visibleLines = CalcScrollSize();
            var endLine = (int)Mathf.Round(_textList.Count * (1 - VerticalScrollbar.value));

            var builder = new StringBuilder();
            for (int i = 0, length = Math.Min(visibleLines, _textList.Count); i < length; ++i)
            {
                var index = Math.Max(endLine - visibleLines, 0) + i;
                builder.Append(_textList[index]);
                builder.Append("\n");
            }

            this.Content.text = builder.ToString();
        }
        catch (Exception)
        {
        }
    }

    int CalcScrollSize()
    {
        float visibleLines = Area.GetHeight() / FontHeight;

        // The thumb size is the visible share: 10 fitting lines out of 100 gives 0.1.
        VerticalScrollbar.size = visibleLines / _textList.Count;
        
        return (int)visibleLines;
    }
}
