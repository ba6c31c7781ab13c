/*
 * Merges runs of separate Korean jamo in a symbol list into precomposed Hangul syllables, and
 * splits syllables in a string back into jamo. Parse walks the visible symbols. At each one,
 * SearchCombination, SearchMedial and SearchFinal count how many following visible symbols form an
 * initial, a medial of one to three letters and a final of up to two. Combine then writes the
 * syllable into the initial's symbol and hides the rest. Where no syllable starts, CombinePair
 * merges double consonants or compound vowels. Both directions share the jamo lists that
 * PrepareLists builds once.
 */
using System.Collections.Generic;

public static class UIStringHangul
{
    /// <summary>
    /// Filled by PrepareLists; a jamo's index in a list is its term in the Unicode formula 0xAC00 +
    /// 588 * initial + 28 * medial + final.
    /// </summary>
    private static List<int> _modernInitialList;
    private static List<int> _modernMedialList;
    private static List<int> _modernFinalList;

    /// <summary>
    /// Offsets from 0x3131 to leave out: 30 code points up to 0x314e, minus these 11, leave 19
    /// initials.
    /// </summary>
    private static readonly List<int> _modernInitialExclude = new List<int> {
        0x2,
        0x4,
        0x5,
        0x9,
        0xa,
        0xb,
        0xc,
        0xd,
        0xe,
        0xf,
        0x13,
    };

    /// <summary>
    /// Offsets from 0x3130 to leave out: 31 code points minus 3 give 28 entries. Index 0 (0x3130)
    /// stands for "no final", matching final 0 in Combine and tb 0 in Decompose.
    /// </summary>
    private static readonly List<int> _modernFinalExclude = new List<int>
    {
        0x8,
        0x13,
        0x19,
    };

    /// <summary>
    /// Consonant pairs that merge into one letter. CombinePair, SearchFinal and Combine use them
    /// forward; Decompose uses them in reverse to split a final into two letters.
    /// </summary>
    private static readonly Dictionary<string, char> _doubleJamo = new Dictionary<string, char>
    {
        { "ㄱㄱ", 'ㄲ' },
        { "ㄷㄷ", 'ㄸ' },
        { "ㅂㅂ", 'ㅃ' },
        { "ㅅㅅ", 'ㅆ' },
        { "ㅈㅈ", 'ㅉ' },
        { "ㄱㅅ", 'ㄳ' },
        { "ㄴㅈ", 'ㄵ' },
        { "ㄴㅎ", 'ㄶ' },
        { "ㄹㄱ", 'ㄺ' },
        { "ㄹㅁ", 'ㄻ' },
        { "ㄹㅂ", 'ㄼ' },
        { "ㄹㅅ", 'ㄽ' },
        { "ㄹㅌ", 'ㄾ' },
        { "ㄹㅍ", 'ㄿ' },
        { "ㄹㅎ", 'ㅀ' },
        { "ㅂㅅ", 'ㅄ' }
    };
    /// <summary>
    /// Vowel pairs that merge into one medial. SearchMedial can chain two lookups, feeding a merged
    /// vowel back in as the first letter of the key.
    /// </summary>
    private static readonly Dictionary<string, char> _medialCombinationJamo = new Dictionary<string, char>
    {
        { "ㅗㅏ", 'ᅪ' },
        { "ㅜㅓ", 'ㅝ' },
        { "ㅗㅐ", 'ᅫ' },
        { "ㅜㅔ", 'ㅞ' },
        { "ㅏㅣ", 'ㅐ' },
        { "ㅓㅣ", 'ㅔ' },
        { "ᅪㅣ", 'ᅫ' },
        { "ㅗㅣ", 'ᅬ' },
        { "ㅝㅣ", 'ㅞ' },
        { "ㅜㅣ", 'ㅟ' },
        { "ㅡㅣ", 'ㅢ' }
    };

    public static void Parse(BetterList<UISymbolInfo> symbols)
    {
        // The quick scan lets text without Hangul pass through without building the jamo lists.
        var containsHangul = false;
        for (var i = 0; i < symbols.size; i++)
        {
            var symbol = symbols[i];
            if (!IsHangul(symbol.Character))
            {
                continue;
            }

            containsHangul = true;
            break;
        }

        if (!containsHangul)
        {
            return;
        }

        PrepareLists();

        // Hidden symbols were already absorbed by an earlier merge. After a pair merge, i steps
        // back so the merged letter is tried again, e.g. a merged consonant followed by a vowel.
        for (var i = 0; i < symbols.size; i++)
        {
            var symbol = symbols[i];
            if (symbol.IsHidden)
            {
                continue;
            }
            var sc = SearchCombination(symbols, i);
            if (sc.Initial)
            {
                Combine(symbols, i, sc);
            }
            else
            {
                i = CombinePair(symbols, i);
            }
        }
    }
    /// <summary>
    /// Initial is set only when an initial is followed by at least one medial. Medial (0 to 3) and
    /// Final (0 to 2) are counts of visible symbols.
    /// </summary>
    private struct SymbolCombination
    {
        public bool Initial;
        public int Medial;
        public int Final;
    }
    private static void PrepareLists()
    {
        if (_modernInitialList != null)
        {
            return;
        }

        _modernInitialList = PrepareList(0x3131, 0x314e, _modernInitialExclude);
        _modernMedialList = PrepareList(0x314f, 0x3163, null);
        _modernFinalList = PrepareList(0x3130, 0x314e, _modernFinalExclude);
    }
    /// <summary>
    /// Returns first..last in ascending order, skipping code points whose offset from first is in
    /// exclude; a null exclude keeps them all.
    /// </summary>
    private static List<int> PrepareList(int first, int last, List<int> exclude)
    {
        var list = new List<int>(last - first + 1);
        for (var i = first; i <= last; i++)
        {
            var j = i - first;
            if (exclude != null && exclude.Contains(j))
            {
                continue;
            }
            list.Add(i);
        }
        return list;
    }
    
    private static bool IsHangul(int c)
    {
        return IsHangulSyllable(c) || IsHangulModernJamo(c);
    }
    private static bool IsHangulSyllable(int c)
    {
        return c >= 0xac00 && c <= 0xd7a3;
    }
    private static bool IsHangulModernJamo(int c)
    {
        return c >= 0x3131 && c <= 0x3163;
    }
    /// <summary>
    /// Accepts both the conjoining jamo block and the compatibility letters in the list, as
    /// IsMedial and IsFinal also do. PrepareLists must have run first.
    /// </summary>
    private static bool IsInitial(int c)
    {
        return c >= 0x1100 && c <= 0x1112 || _modernInitialList.Contains(c);
    }
    private static bool IsMedial(int c)
    {
        return c >= 0x1161 && c <= 0x1175 || _modernMedialList.Contains(c);
    }
    private static bool IsFinal(int c)
    {
        return c >= 0x11a7 && c <= 0x11c2 || _modernFinalList.Contains(c);
    }
    /// <summary>
    /// Compatibility letters map to their list index and conjoining letters to their offset in the
    /// block; finals are offset from 0x11a8 plus 1, so 0 still means no final. Example: indices 2,
    /// 4, 4 give 0xAC00 + 4 + 28 * 4 + 588 * 2 = 0xAC00 + 1292.
    /// </summary>
    private static int Combine(int initial, int medial, int final = 0)
    {
        initial = IsHangulModernJamo(initial) ?
            _modernInitialList.IndexOf(initial) : initial - 0x1100;
        medial = IsHangulModernJamo(medial) ?
            _modernMedialList.IndexOf(medial) : medial - 0x1161;

        if (final != 0)
        {
            final = IsHangulModernJamo(final) ?
                _modernFinalList.IndexOf(final) : final - 0x11a8 + 1;
        }

        return 0xac00 + final + 28 * medial + 588 * initial;
    }
    /// <summary>
    /// Consonant pairs are checked before vowel pairs; 0 means the two letters do not merge.
    /// </summary>
    private static int CombinePair(int c1, int c2)
    {
        var str = string.Empty;
        str += (char) c1;
        str += (char) c2;

        if (_doubleJamo.ContainsKey(str)) return _doubleJamo[str];
        if (_medialCombinationJamo.ContainsKey(str)) return _medialCombinationJamo[str];

        return 0;
    }
    /// <summary>
    /// Every search skips merged symbols this way; -1 means no visible symbol remains.
    /// </summary>
    private static int GetNextSymbol(BetterList<UISymbolInfo> symbols, int x)
    {
        for (; x < symbols.size; x++)
        {
            if (!symbols[x].IsHidden)
            {
                return x;
            }
        }
        return -1;
    }
    private static bool SearchPair(BetterList<UISymbolInfo> symbols, int x)
    {
        x = GetNextSymbol(symbols, x);
        if (x == -1)
        {
            return false;
        }
        var c1 = symbols[x];

        x = GetNextSymbol(symbols, x + 1);
        if (x == -1)
        {
            return false;
        }
        var c2 = symbols[x];

        return IsPair(c1, c2);
    }
    private static bool IsPair(UISymbolInfo sym1, UISymbolInfo sym2)
    {
        var str = string.Empty;
        str += (char) sym1.Character;
        str += (char) sym2.Character;

        return _doubleJamo.ContainsKey(str);
    }
    private static bool IsMedialPair(UISymbolInfo sym1, UISymbolInfo sym2)
    {
        return GetMedialPair(sym1, sym2) != -1;
    }
    private static int GetMedialPair(UISymbolInfo sym1, UISymbolInfo sym2)
    {
        return GetMedialPair(sym1.Character, sym2.Character);
    }
    /// <summary>
    /// Unlike CombinePair, this returns -1, not 0, when there is no match.
    /// </summary>
    private static int GetMedialPair(int sym1, int sym2)
    {
        var str = string.Empty;
        str += (char) sym1;
        str += (char) sym2;

        if (_medialCombinationJamo.ContainsKey(str))
        {
            return _medialCombinationJamo[str];
        }
        return -1;
    }
    private static SymbolCombination SearchCombination(BetterList<UISymbolInfo> symbols, int x_)
    {
        var sc = new SymbolCombination();

        // Search initial
        var x = GetNextSymbol(symbols, x_);
        if (x == -1)
        {
            return sc;
        }
        var c = symbols[x];
        if (!IsInitial(c.Character))
        {
            return sc;
        }

        // Search medial
        sc.Medial = SearchMedial(symbols, x + 1);
        if (sc.Medial == 0)
        {
            return sc;
        }

        // Initial Medial Combination (Pattern A2)
        sc.Initial = true;

        // Runs Medial + 1 steps: the first Medial steps reach the last medial, and one more
        // reaches the first candidate final. For example, Medial 2 takes three steps.
        var tempx = x;
        for (var i = sc.Medial; i >= 0; i--)
        {
            tempx = GetNextSymbol(symbols, tempx + 1);
        }
        if (tempx == -1)
        {
            return sc;
        }
        // Search final
        sc.Final = SearchFinal(symbols, tempx);

        return sc;
    }
    /// <summary>
    /// Returns 0 if the next visible symbol is not a vowel. Returns 1 for a lone vowel, 2 if the
    /// following vowel merges with it, and 3 if that merged vowel merges again.
    /// </summary>
    private static int SearchMedial(BetterList<UISymbolInfo> symbols, int x)
    {
        var tempx = GetNextSymbol(symbols, x);
        if (tempx == -1)
        {
            return 0;
        }
        var c1 = symbols[tempx];
        if (!IsMedial(c1.Character))
        {
            return 0;
        }
        // 중성 다음 낱자가 없으면
        tempx = GetNextSymbol(symbols, tempx + 1);
        if (tempx == -1)
        {
            return 1;
        }
        var c2 = symbols[tempx];
        if (!IsMedial(c2.Character))
        {
            return 1;
        }
        // 중성 다음 낱자가 중성 모음과 조합될 수 없으면
        var s = GetMedialPair(c1.Character, c2.Character);
        if (s == -1)
        {
            return 1;
        }

        // 중성 다음 낱자가 없으면
        tempx = GetNextSymbol(symbols, tempx + 1);
        if (tempx == -1)
        {
            return 2;
        }
        var c3 = symbols[tempx];
        if (!IsMedial(c3.Character))
        {
            return 2;
        }
        // 중성 다음 낱자가 중성 모음과 조합될 수 없으면
        s = GetMedialPair(s, c3.Character);
        if (s == -1)
        {
            return 2;
        }
        return 3;
    }
    /// <summary>
    /// Counts the final's letters from the next visible symbol at x. A consonant that is an initial
    /// followed by a vowel is left out, because it begins the next syllable. Two consonants count
    /// as 2 only when SearchPair finds them in _doubleJamo and the merged letter passes IsFinal.
    /// </summary>
    private static int SearchFinal(BetterList<UISymbolInfo> symbols, int x)
    {
        var tempx = GetNextSymbol(symbols, x);
        if (tempx == -1)
        {
            return 0;
        }
        var c1 = symbols[tempx];
        if (!IsFinal(c1.Character))
        {
            return 0;
        }

        // 종성 다음 낱자가 없으면
        tempx = GetNextSymbol(symbols, tempx + 1);
        if (tempx == -1)
        {
            return 1;
        }
        var c2 = symbols[tempx];

        // 종성 다음 낱자가 초성 + 중성 조합이면
        if (IsInitial(c1.Character) && IsMedial(c2.Character))
        {
            return 0;
        }

        // 종성 다음 낱자가 종성이 아니면
        if (!IsFinal(c2.Character))
        {
            return 1;
        }
        // 종성 다음 낱자가 종성이고 조합할 수 없으면
        if (!SearchPair(symbols, x) || !IsFinal(CombinePair(c1.Character, c2.Character)))
        {
            return 1;
        }

        // 종성 다음 낱자가 쌍받침이면서 초성 + 중성으로 이루어졌으면
        tempx = GetNextSymbol(symbols, tempx + 1);
        if (tempx == -1)
        {
            return 2;
        }
        var c3 = symbols[tempx];

        // 쌍받침 다음이 초성 + 중성 조합이면
        if (IsInitial(c2.Character) && IsMedial(c3.Character))
        {
            return 1;
        }

        return 2;
    }
    /// <summary>
    /// Re-walks the same visible symbols that SearchCombination counted, so the list must not
    /// change between the two calls. UISymbolInfo is a struct, so each edited local copy has to be
    /// written back into the list.
    /// </summary>
    private static void Combine(BetterList<UISymbolInfo> symbols, int x, SymbolCombination sc)
    {
        // Initial (*n)
        var ii = GetNextSymbol(symbols, x);
        var int1 = symbols[ii];

        // Medial
        var im = GetNextSymbol(symbols, ii + 1);
        var med1 = symbols[im];
        var tempx = im;

        med1.IsHidden = true;
        med1.CanSelect = false;
        symbols[im] = med1;

        // 중성에서 낱자가 커서에 선택될 수 없음
        var medial = med1.Character;

        // Medial (*2)
        if (sc.Medial > 1)
        {
            var im2 = GetNextSymbol(symbols, im + 1);
            var med2 = symbols[im2];
            med2.IsHidden = true;
            med2.CanSelect = false;
            symbols[im2] = med2;

            tempx = im2;
            medial = CombinePair(medial, med2.Character);
            // Medial (*3)
            if (sc.Medial > 2)
            {
                var im3 = GetNextSymbol(symbols, im2 + 1);
                var med3 = symbols[im3];
                med3.IsHidden = true;
                med3.CanSelect = false;
                symbols[im3] = med3;

                tempx = im3;
                medial = CombinePair(medial, med3.Character);
            }
        }
        // Final
        var @final = 0;
        if (sc.Final > 0)
        {
            var if1 = GetNextSymbol(symbols, tempx + 1);
            var fin1 = symbols[if1];
            fin1.IsHidden = true;
            fin1.CanSelect = false;
            symbols[if1] = fin1;

            @final = fin1.Character;

            // Final (*2)
            if (sc.Final > 1)
            {
                var if2 = GetNextSymbol(symbols, if1 + 1);
                var fin2 = symbols[if2];
                fin2.IsHidden = true;
                fin2.CanSelect = false;
                symbols[if2] = fin2;

                @final = CombinePair(@final, fin2.Character);
            }
        }
        // Keeps only the first original code point, so a symbol already merged by CombinePair
        // still keeps its letter from before any merge.
        if (int1.OriginalCharacter == 0)
        {
            int1.OriginalCharacter = int1.Character;
        }
        int1.Character = Combine(int1.Character, medial, @final);
        symbols[ii] = int1;
    }
    /// <summary>
    /// The first symbol takes the merged letter, and the second is hidden and can no longer wrap or
    /// be selected. Returns x - 1 after a merge so Parse revisits x; otherwise returns x.
    /// </summary>
    private static int CombinePair(BetterList<UISymbolInfo> symbols, int x)
    {
        var s1 = GetNextSymbol(symbols, x);
        if (s1 == -1)
        {
            return x;
        }
        var sym1 = symbols[s1];

        var s2 = GetNextSymbol(symbols, s1 + 1);
        if (s2 == -1)
        {
            return x;
        }
        var sym2 = symbols[s2];

        var ret = CombinePair(sym1.Character, sym2.Character);
        if (ret == 0)
        {
            return x;
        }

        if (sym1.OriginalCharacter == 0)
        {
            sym1.OriginalCharacter = sym1.Character;
        }
        sym1.Character = ret;
        sym2.IsHidden = true;
        sym2.CanWrap = false;
        sym2.CanSelect = false;
        symbols[s1] = sym1;
        symbols[s2] = sym2;

        return x - 1;
    }

    /// <summary>
    /// These five double consonants are also values in _doubleJamo. Decompose checks here first so
    /// it writes them whole rather than splitting them into two letters.
    /// </summary>
    private static bool IsHangulDouble(int c)
    {
        switch (c)
        {
            // ㅃ
            case 0x3143:
            // ㅆ
            case 0x3146:
            // ㄲ
            case 0x3132:
            // ㄸ
            case 0x3138:
            // ㅉ
            case 0x3149:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Non-syllable characters are copied unchanged; each syllable becomes an initial, a medial and
    /// an optional final in compatibility jamo.
    /// </summary>
    public static string Decompose(string str)
    {
        PrepareLists();

        var sb = new System.Text.StringBuilder(str.Length);
        for (var i = 0; i < str.Length; i++)
        {
            int c = str[i];
            if (!IsHangulSyllable(c))
            {
                sb.Append((char) c);
                continue;
            }

            // This inverts Combine. For offset 1292: lb = 1292 / 588 = 2, cb = (1292 / 28) % 21 =
            // 46 % 21 = 4, and tb = 1292 % 28 = 4.
            var lb = (c - 0xac00) / 588;
            var cb = ((c - 0xac00) / 28) % (21);
            var tb = (c - 0xac00) % 28;

            sb.Append((char) _modernInitialList[lb]);
            sb.Append((char) _modernMedialList[cb]);

            // A tb of 0 means no final. A nonzero final that appears as a _doubleJamo value is
            // written as its two-letter key.
            if (tb > 0)
            {
                tb = _modernFinalList[tb];

                if (IsHangulDouble(tb))
                {
                    sb.Append((char) tb);
                }
                else
                {
                    var p = false;
                    foreach (var item in _doubleJamo)
                    {
                        if (item.Value != tb)
                        {
                            continue;
                        }
                        sb.Append(item.Key);
                        p = true;
                        break;
                    }
                    if (!p)
                    {
                        sb.Append((char) tb);
                    }
                }
            }
        }
        return sb.ToString();
    }
}
