/*
 * Pairs a keyword with a value as a mutable struct implementing IInfo.
 */
using UnityEngine;
public struct ShortInfo<KeyWord, ValueWord> : IInfo
{
    public KeyWord keyWord;//单词
    public ValueWord value;//值
    public ShortInfo(KeyWord keyWord, ValueWord value)
    {
        this.keyWord = keyWord;
        this.value = value;
    }
}
