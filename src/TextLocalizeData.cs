/*
 * Serializable entry that looks up one localized UI word by id through LanguageManager and writes
 * it into each of its Text components.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class TextLocalizeData {
    [SerializeField]
    private int localizeTextId = 0;

    [SerializeField]
    private Text[] textArray = null;

    public Text[] TextArray => textArray;

    public void Localize(LanguageManager manager)
    {
        string text = manager.GetWordUI(localizeTextId);
        foreach(Text textCmp in textArray)
        {
            textCmp.text = text;
        }
    }
}
