/*
 * One serializable id and word pair, a single localized string entry.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization.Json;

[Serializable]
public class LanguageData
{
    public int id;
    public string word;
}
