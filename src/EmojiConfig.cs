/*
 * A ScriptableObject that maps emoji codes to icon indices. The serialized table list is loaded
 * into a dictionary on enable, edited there through the indexer, and written back by Flush on
 * disable.
 */
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public partial class EmojiConfig : ScriptableObject
{
    [System.Serializable]
    public class EmojiInfo
    {
        public int Code;
        public int Index;
    }

    public Material material;
    public List<EmojiInfo> table;
    public int iconsPerLine = 16;

    private readonly Dictionary<int, int> _table = new Dictionary<int, int>();

    void OnEnable()
    {
        // If a code appears twice in the list, the later entry wins.
        foreach (var emoji in table)
            _table[emoji.Code] = emoji.Index;
    }

    /// <summary>
    /// Returns whatever rect TryGetRect writes and ignores its success flag.
    /// </summary>
    public Rect GetItemUVRectByCode(int code)
    {
        Rect uvRect;
        TryGetRect(code, out uvRect);
        return uvRect;
    }

    public int this[int code]
    {
        get
        {
            // A result of -1 means the code has no entry.
            var result = -1;
            if (_table == null || !_table.TryGetValue(code, out result)) return -1;

            return result;
        }
        set
        {
            if (_table == null) return;

            // Assigning -1 deletes the entry, which matches what the getter reports for unknown
            // codes.
            if (value == -1)
            {
                _table.Remove(code);
                return;
            }

            _table[code] = value;
        }
    }

    public void Flush()
    {
        // The list is rebuilt from the dictionary, so any removals also reach the serialized data.
        table.Clear();

        foreach (var kvp in _table)
            table.Add(new EmojiInfo { Code = kvp.Key, Index = kvp.Value });
    }

    void OnDisable()
    {
        Flush();
        // Clearing the dictionary lets the next OnEnable rebuild it from the flushed list alone.
        _table.Clear();
    }
}
