/*
 * Holds word libraries for play: WordInfo loads the library for the current language through
 * CUtils on first read and caches it, while the daily, attached and butterfly libraries are plain
 * holders that never load anything.
 */
using UnityEngine;

/// <summary>
/// 每关的数据
/// </summary>
public class WordData : IData
{
    private WordLib _wordLib;

    public WordData()
    {
    }

    public void Initilize()
    {

    }

    public WordLib WordInfo
    {
        get
        {
            if (_wordLib == null)
            {
                _wordLib = CUtils.GetWordLibWithLanguage();
            }

            return _wordLib;
        }
        set
        {
            _wordLib = value;
        }
    }

    public WordLib DailyWordInfo
    {
        get;
        set;
    }

    public WordLib AttatchWordInfo
    {
        get;
        set;
    }

    public WordLib ButterFlyWordInfo
    {
        get;
        set;
    }
}
