/*
 * Turns marked-up text into a list of UISymbolInfo records, one per code point left after tags are
 * removed. Each record carries the colour, alpha, style flags, link and coordinate state in force
 * at that point, and such a list can be turned back into markup. Tag parsing runs only when the
 * matching flags are on. Encoding enables colour, style, alpha, link and optional sub/sup tags,
 * and EncodingVikings enables monospace, coordinate and spacing tags. Changing any input marks the
 * text dirty, and reading Symbols, ImeString, PrintedString or ToString reparses it first. Parsing
 * uses a single static state helper and IME buffer shared by all instances.
 */
using System;
using System.Text;

using UnityEngine;

public class UIString {
    /// <summary>
    /// Holds the formatting state while parsing runs: current colour, alpha, style flags, URL and
    /// coordinate point. There is one stack per kind, so each opening tag saves the value it
    /// replaces and the matching closing tag restores it. FillCurrentState stamps the current
    /// values onto each new symbol.
    /// </summary>
    private class UIStringStateHelper {
        private UISymbolOptions currentOptions;
        private BetterList<Color32> ColorStack = new BetterList<Color32>();
        private BetterList<byte> AlphaStack = new BetterList<byte>();
        private BetterList<bool> BoldStack = new BetterList<bool>();
        private BetterList<bool> ItalicStack = new BetterList<bool>();
        private BetterList<bool> UnderlineStack = new BetterList<bool>();
        private BetterList<bool> StrikeStack = new BetterList<bool>();
        private BetterList<bool> SubStack = new BetterList<bool>();
        private BetterList<bool> SupStack = new BetterList<bool>();
        private BetterList<bool> MonospacedStack = new BetterList<bool>();
        private BetterList<string> UrlStack = new BetterList<string>();
        private BetterList<Point> CoordsStack = new BetterList<Point>();
        private string currentUrl;
        private Point currentPoint;
        /// <summary>
        /// True while no explicit colour tag is in force. It becomes false on any PushColor and
        /// true again once the outermost colour is popped.
        /// </summary>
        private bool tintColor = true;
        private Color32 currentColor = Color.white;
        /// <summary>
        /// -1 means no alpha tag is in force; otherwise it holds a byte value from 0 to 255.
        /// </summary>
        private int currentAlpha = -1;
                /// <summary>
                /// Returns every stack and current value to its default, so a parse starts with
                /// white, tinted, no alpha, no URL, no point and no options.
                /// </summary>
                public void Clear() {
            ColorStack.Clear();
            BoldStack.Clear();
            ItalicStack.Clear();
            UnderlineStack.Clear();
            StrikeStack.Clear();
            SubStack.Clear();
            SupStack.Clear();
            UrlStack.Clear();
            CoordsStack.Clear();
            MonospacedStack.Clear();
            AlphaStack.Clear();
            currentOptions = 0;
            currentColor = Color.white;
            currentUrl = null;
            currentPoint = null;
            this.tintColor = true;
            this.currentAlpha = -1;
        }
        
        /// <summary>
        /// The previous colour goes on the stack before being replaced, so PopColor can restore it.
        /// Pushing Color.clear for an [a] tag also counts as an explicit colour.
        /// </summary>
        public void PushColor(Color32 color) {
            ColorStack.Add(this.currentColor);
            this.currentColor = color;
            tintColor = false;
        }
        
        /// <summary>
        /// Tint comes back on only when the stack holds at most one entry before the pop, that is,
        /// when the colour being closed is the outermost one. Example: from the cleared state, push
        /// red (stack [white]) and then pop; size is 1, so tintColor is true and currentColor is
        /// white again. A pop on an empty stack falls back to defaultColor.
        /// </summary>
        public void PopColor() {
            tintColor = (ColorStack.size <= 1);
            currentColor = (ColorStack.size > 0) ? ColorStack.Pop() : UIString.defaultColor;
        }
        
        /// <summary>
        /// The saved value is cast to byte, so the -1 meaning "no alpha" is stored as 255; PopAlpha
        /// undoes that.
        /// </summary>
        public void PushAlpha(byte alpha) {
            AlphaStack.Add((byte)this.currentAlpha);
            this.currentAlpha = alpha;
        }

        /// <summary>
        /// Because -1 was saved as 255, popping the outermost alpha would otherwise leave 255, so
        /// the empty flag forces it back to -1. Example: push 0x80 from the cleared state, giving
        /// stack [255]; the pop sees size 1, pops 255 and then resets to -1. A pop with nothing
        /// pushed also gives -1.
        /// </summary>
        public void PopAlpha() {
            bool empty = (AlphaStack.size <= 1);
            currentAlpha = (AlphaStack.size > 0) ? AlphaStack.Pop() : -1;
            if (empty) currentAlpha = -1;
        }
        
        /// <summary>
        /// The URL and point stacks save the previous value the same way. The tag parsers pop them
        /// right after parsing the tag body, so they stay balanced.
        /// </summary>
        public void PushUrl(string url) {
            UrlStack.Add(this.currentUrl);
            this.currentUrl = url;
        }
        
        public void PopUrl() {
            currentUrl = UrlStack.Pop();
        }
        
        public void PushPoint(Point point) {
            CoordsStack.Add(this.currentPoint);
            this.currentPoint = point;
        }
        
        public void PopPoint() {
            currentPoint = CoordsStack.Pop();
        }
        
        /// <summary>
        /// Each style flag has its own stack of earlier on/off states, so repeated tags restore
        /// correctly. For example, [b][b][/b] leaves bold on because the pop restores the true
        /// saved by the second push. Tags for different flags need not close in nesting order.
        /// </summary>
        public void PushBold(bool val) {
            BoldStack.Add(HasOption(ref currentOptions, UISymbolOptions.Bold));
            UpdateOptions(ref currentOptions, UISymbolOptions.Bold, val);
        }
        
        public void PopBold() {
            UpdateOptions(ref currentOptions, UISymbolOptions.Bold, BoldStack.Pop());
        }
        
        public void PushItalic(bool val) {
            ItalicStack.Add(HasOption(ref currentOptions, UISymbolOptions.Italic));
            UpdateOptions(ref currentOptions, UISymbolOptions.Italic, val);
        }
        
        public void PopItalic() {
            UpdateOptions(ref currentOptions, UISymbolOptions.Italic, ItalicStack.Pop());
        }
        
        public void PushUnderline(bool val) {
            UnderlineStack.Add(HasOption(ref currentOptions, UISymbolOptions.Underline));
            UpdateOptions(ref currentOptions, UISymbolOptions.Underline, val);
        }
        
        public void PopUnderline() {
            UpdateOptions(ref currentOptions, UISymbolOptions.Underline, UnderlineStack.Pop());
        }
        
        public void PushStrike(bool val) {
            StrikeStack.Add(HasOption(ref currentOptions, UISymbolOptions.Strike));
            UpdateOptions(ref currentOptions, UISymbolOptions.Strike, val);
        }
        
        public void PopStrike() {
            UpdateOptions(ref currentOptions, UISymbolOptions.Strike, StrikeStack.Pop());
        }

        public void PushSub(bool val)
        {
            SubStack.Add(HasOption(ref currentOptions, UISymbolOptions.Sub));
            UpdateOptions(ref currentOptions, UISymbolOptions.Sub, val);
        }

        public void PopSub()
        {
            UpdateOptions(ref currentOptions, UISymbolOptions.Sub, SubStack.Pop());
        }

        public void PushSup(bool val)
        {
            SupStack.Add(HasOption(ref currentOptions, UISymbolOptions.Sup));
            UpdateOptions(ref currentOptions, UISymbolOptions.Sup, val);
        }

        public void PopSup()
        {
            UpdateOptions(ref currentOptions, UISymbolOptions.Sup, SupStack.Pop());
        }

        public void PushMonospaced(bool val)
        {
            MonospacedStack.Add(HasOption(ref currentOptions, UISymbolOptions.Monospaced));
            UpdateOptions(ref currentOptions, UISymbolOptions.Monospaced, val);
        }

        public void PopMonospaced()
        {
            UpdateOptions(ref currentOptions, UISymbolOptions.Monospaced, MonospacedStack.Pop());
        }

        /// <summary>
        /// Sets or clears the one flag bit given by option and leaves the other bits of options
        /// untouched.
        /// </summary>
        private void UpdateOptions(ref UISymbolOptions options, UISymbolOptions option, bool value) {
            if (value)
                SetOption(ref options, option);
            else
                CleanOption(ref options, option);
        }
        
        private static void SetOption(ref UISymbolOptions options, UISymbolOptions option) {
            options |= option;
        }
        
        private static void CleanOption(ref UISymbolOptions options, UISymbolOptions option) {
            options &= ~option;
        }
        
        private static bool HasOption(ref UISymbolOptions options, UISymbolOptions option) {
            return ((options & option) != 0);
        }
        
        /// <summary>
        /// Copies the current state into a symbol. It is called for each text symbol and for each
        /// [sp] space symbol before that symbol's own fields are set.
        /// </summary>
        public void FillCurrentState(ref UISymbolInfo symbolInfo) {
            symbolInfo.Color = currentColor;
            symbolInfo.Alpha = currentAlpha;
            symbolInfo.Coord = currentPoint;
            symbolInfo.Url = currentUrl;
            symbolInfo.Options = currentOptions;
            symbolInfo.TintColor = tintColor;
        }
    }
    /// <summary>
    /// Assigning an equal string does nothing. Otherwise the new text is parsed at once, or, while
    /// _week is set, only marked dirty so the next read of the parsed results reparses it. The
    /// other setters below follow the same rule.
    /// </summary>
    public string Text {
        get {
            return _text;
        }
        set {
            if (this._text == value) return;
            this._text = value;
            if (_week) _dirty = true;
            else Parse();
        }
    }

    public bool Encoding {
        get {
            return this._encoding;
        }
        set {
            if (this._encoding == value) return;
            this._encoding = value;
            if (_week) _dirty = true;
            else Parse();
        }
    }

    /// <summary>
    /// The emoji table affects only PrintedString, but changing it still leads to a full reparse.
    /// </summary>
    public EmojiConfig Emoji {
        get {
            return this._emoji;
        }
        set {
            if (this._emoji == value) return;
            this._emoji = value;
            if (_week) {
                _dirty = true;
            } else Parse();
        }
    }
    public bool EncodingVikings {
        get {
            return this._encodingVikings;
        }
        set {
            if (this._encodingVikings == value) return;
            this._encodingVikings = value;
            if (_week) _dirty = true;
            else Parse();
        }
    }
    public bool UseSubEncoding {
        get {
            return this._useSubEncoding;
        }
        set {
            if (this._useSubEncoding == value) return;
            this._useSubEncoding = value;
            if (_week) _dirty = true;
            else Parse();
        }
    }
    /// <summary>
    /// Emoji is not set here, so PrintedString keeps every non-hidden symbol until Emoji is
    /// assigned.
    /// </summary>
    public UIString(string text, bool encoding = false, bool encodingVikings = false, bool useSubEncoding = false) {
        _text = text;
        _encoding = encoding;
        _encodingVikings = encodingVikings;
        _useSubEncoding = useSubEncoding;
        if (_week) _dirty = true;
        else Parse();
    }
    /// <summary>
    /// Converts with all encoding flags off, so square brackets in the text stay literal
    /// characters.
    /// </summary>
    public static explicit operator UIString(string text) {
        return new UIString(text);
    }

    /// <summary>
    /// Starts empty; parsing the empty string still yields the single terminating entry.
    /// </summary>
    public UIString() {
        _text = string.Empty;
        if (_week) _dirty = true;
        else Parse();
    }
    
    /// <summary>
    /// Besides one entry per character, the list ends with a terminating entry whose Character is 0
    /// and whose OriginTextPosition is the text length.
    /// </summary>
    public BetterList<UISymbolInfo> Symbols {
        get {
            if (_dirty)
                Parse();
            return symbols;
        }
    }

    /// <summary>
    /// Text in which each recognised tag, and each whole [url] or [mp] element, is replaced by one
    /// space.
    /// </summary>
    public string ImeString {
        get {
            if (_dirty)
                Parse();
            return this._imeString;
        }
    }
    /// <summary>
    /// Characters of the non-hidden symbols, without those that the Emoji table maps to anything
    /// other than -1.
    /// </summary>
    public string PrintedString {
        get {
            if (_dirty)
                Parse();
            return _printedString;
        }
    }

    private static Color32 defaultColor = Color.white;
    /// <summary>
    /// Set to true and not changed in this class, so setters and constructors defer parsing to the
    /// first read.
    /// </summary>
    private bool _week = true;
    private string _text;
    private bool _encoding;
    private bool _encodingVikings;
    private bool _useSubEncoding;
    private BetterList<UISymbolInfo> symbols = new BetterList<UISymbolInfo>();
    private bool _dirty;
    private EmojiConfig _emoji;
    private string _imeString;
    private string _printedString;
    private static object parserLock = new object();

    public const char AlphaSymbol = '@';
    public const string AlphaSymbolAlt = "alp";

    public override string ToString() {
        if (_dirty)
            Parse();
        return SymbolsToString(symbols);
    }

    /// <summary>
    /// Walks the symbols while tracking the options, colour, alpha, URL and coordinates last
    /// written, and emits a tag only when a symbol's value differs. At the end it closes whatever
    /// is still open. Example: two bold symbols 'h' and 'i' followed by the terminator give
    /// "[b]hi[/b]".
    /// </summary>
    public static string SymbolsToString(BetterList<UISymbolInfo> symbols) {
        System.Text.StringBuilder StringBuilder = new System.Text.StringBuilder(symbols.size * 2);

        Color32 currentColor = defaultColor;
        bool tintColor = true;
        int alpha = -1;
        string unfinishedUrl = null;
        Point currentCoords = null;
        UISymbolOptions options = UISymbolOptions.None;

        for (int i = 0; i < symbols.size; i++) {
            var symbolInfo = symbols[i];
            // Skips entries marked AutoWrap and the terminating entry Parse appends, whose
            // Character is 0.
            if (symbolInfo.AutoWrap || symbolInfo.Character == 0) continue;
            // Formatting changes are written only at selectable symbols. The non-editable symbols
            // of a [url] or [mp] body are selectable only at index 0 of the body, so their
            // formatting is taken from that symbol.
            if (symbolInfo.CanSelect) {
                StringBuilder.Append(DumpOptionsChange(ref options, symbolInfo.Options));
                // A colour change closes the previous explicit colour with [-] before opening the
                // new one. Going back to tinted writes only the close.
                if (!NGUIMath.IsEqual(currentColor, symbolInfo.Color) || tintColor != symbolInfo.TintColor)
                {
                    if (!tintColor)
                    {
                        StringBuilder.Append("[-]");
                    }
                    currentColor = symbolInfo.Color;
                    tintColor = symbolInfo.TintColor;
                    if (!tintColor && currentColor.a == 0)
                    {
                        // The transparent colour is written as [a]; [-] closes it on reparse.
                        StringBuilder.Append("[a]");
                    }
                    else if (!tintColor)
                    {
                        // Written as RRGGBB hex. Colour alpha is not written.
                        StringBuilder.Append("[").Append(currentColor.r. ToString("X2")).Append(currentColor.g.ToString("X2")).Append(currentColor.b.ToString("X2")).Append("]");
                    }
                }
                // Alpha -1 is written as [/@]; any other value is written as [@XX] with two hex
                // digits, for example 128 as [@80].
                if (alpha != symbolInfo.Alpha) {
                    alpha = symbolInfo.Alpha;
                    if (symbolInfo.Alpha < 0)
                        StringBuilder.Append("[/").Append(AlphaSymbol).Append("]");
                    else
                        StringBuilder.Append("[").Append(AlphaSymbol).Append(alpha.ToString("X2")).Append("]");
                }
            }
            // URLs are compared as strings; at each change the old link is closed and the new one
            // opened.
            if (unfinishedUrl != symbolInfo.Url) {
                if (!String.IsNullOrEmpty(unfinishedUrl))
                    StringBuilder.Append("[/url]");
                unfinishedUrl = symbolInfo.Url;
                if (!String.IsNullOrEmpty(unfinishedUrl))
                    StringBuilder.Append("[url=").Append(unfinishedUrl).Append("]");
            }
            // [mp] is written with all three components even when the source gave fewer. The
            // symbols inside it are the generated "X:…, Y:…" text, which the parser discards and
            // regenerates on the next parse.
            if (currentCoords != symbolInfo.Coord) {
                if (currentCoords != null)
                    StringBuilder.Append("[/mp]");
                currentCoords = symbolInfo.Coord;
                if (currentCoords != null)
                    StringBuilder.Append("[mp=").Append(currentCoords.X).Append(":").Append(currentCoords.Y).Append(":").Append(currentCoords.Z).Append("]");
            }
            // [sp] entries are written back as their tag with the stored value. OriginalCharacter,
            // when non-zero, takes precedence over Character.
            if (symbolInfo.AdvancedSpace)
            {
                StringBuilder.Append("[sp=").Append(symbolInfo.Space).Append("]");
            }
            else if (symbolInfo.IsSpace)
                StringBuilder.Append(' ');
            else
                StringBuilder.Append(char.ConvertFromUtf32(symbolInfo.OriginalCharacter != 0 ? symbolInfo.OriginalCharacter : symbolInfo.Character));
        }
        // Any open coordinate, link, colour and option tags are closed in that order after the
        // last symbol.
        if (currentCoords != null)
            StringBuilder.Append("[/mp]");
        if (unfinishedUrl != null)
            StringBuilder.Append("[/url]");
        if (!tintColor) 
            StringBuilder.Append("[-]");
        StringBuilder.Append(DumpOptionsChange(ref options, UISymbolOptions.None));
        return StringBuilder.ToString();
    }

    /// <summary>
    /// Rebuilds all derived data from _text. It clears the shared buffers, parses into symbols and
    /// derives ImeString and PrintedString from the results. The terminating entry is appended
    /// last, so neither string includes it.
    /// </summary>
    public void Parse() {
        _dirty = false;
        imeSB.Length = 0;
        var textLength = _text.Length;
        symbols.Clear();
        symbols.Prepare(textLength);
        // The reset is required because the helper is static and still holds whatever the previous
        // parse of any instance left, including unclosed tags.
        stateHelper.Clear();
        Parse(_text, stateHelper, imeSB, symbols);
        _imeString = imeSB.ToString();
        System.Text.StringBuilder StringBuilder = new System.Text.StringBuilder(_text.Length);

        if (_emoji == null)
	    {
            for (int i = 0; i < symbols.size; i++)
            {
                var symbolInfo = symbols[i];
                if (symbolInfo.IsHidden) continue;
                StringBuilder.Append(char.ConvertFromUtf32(symbolInfo.Character));
            }
	    }
        else
        {
            for (int i = 0; i < symbols.size; i++) {
                var symbolInfo = symbols[i];
                if (symbolInfo.IsHidden) continue;
                int character = symbolInfo.Character;
                // Characters that the Emoji table maps to -1 are kept as text; all others are left
                // out of the printed string.
                if (_emoji[character] == -1) 
                    StringBuilder.Append(char.ConvertFromUtf32(character));
            }
        }

        _printedString = StringBuilder.ToString();

        // The terminating entry takes the last symbol's formatting, or defaults for empty text,
        // and marks position _text.Length as selectable, so the end of the text has an entry of
        // its own. Example: for "ab" the list becomes 'a', 'b' and a terminator with
        // OriginTextPosition 2.
        var lastSymbol = symbols.size > 0 ? symbols[symbols.size - 1] : new UISymbolInfo();
        lastSymbol.Character = 0;
        lastSymbol.CanSelect = true;
        lastSymbol.IsHidden = false;
        lastSymbol.OriginalCharacter = 0;
        lastSymbol.OriginTextPosition = _text.Length;
        symbols.Add(lastSymbol);
    }
    /// <summary>
    /// Turns text into symbols one code point at a time and hands each '[' to the tag parsers when
    /// allowSubParsing is set. Tag bodies are parsed by recursive calls with customOffset set to
    /// the tag's start and with editable, outToIme and allowSubParsing all false. A body's
    /// characters therefore point back at its tag, stay out of the IME string and cannot hold
    /// further tags.
    /// </summary>
    private void Parse(string text, UIStringStateHelper stateHelper, System.Text.StringBuilder imeSB, BetterList<UISymbolInfo> symbols,
        int customOffset = -1, bool editable = true, bool outToIme = true, bool allowSubParsing = true) {
        int textLength = text.Length;
        bool prevExtended = false;
        int prevCharacter = 0;
        for (int i = 0; i < textLength; i++) {
            var lastChar = prevCharacter;
            prevCharacter = text[i];
            if (prevCharacter >= 0xfe00 && prevCharacter <= 0xfe0f) { // selectors omitting
                continue;
            }
            bool extendedSymbol = prevCharacter >= 0xD800 && prevCharacter <= 0xdbff;
            // Combines a high surrogate with the next char into one code point. A high surrogate
            // without a following low surrogate is dropped.
            if (extendedSymbol && (i + 1 >= textLength || !char.IsLowSurrogate(text[i + 1]))) {
                // prevCharacter goes back to the character before, so the dropped surrogate does
                // not count as the previous character in the next wrap decision.
                prevCharacter = lastChar;
                continue;
            }
            if (extendedSymbol) 
                prevCharacter = char.ConvertToUtf32((char)prevCharacter, text[i + 1]);
            var lastExtended = prevExtended;
            // Code points above 0x2fff, except those from 0xac00 to 0xd7af, count as extended.
            // Wrapping is allowed before any extended symbol and at a change between extended and
            // non-extended text.
            prevExtended = (prevCharacter > 0x2fff) && (prevCharacter < 0xac00 || prevCharacter > 0xd7af);
            var isFinalPunctuation = lastExtended && ((prevCharacter >= 0x3000 && prevCharacter < 0x3040) || (prevCharacter >= 0xff00 && prevCharacter < 0xFFF0)); // .,!?:; does not written at begining of line
            // Normal tags are tried before the alternate set. If neither matches, the '[' falls
            // through and becomes an ordinary symbol.
            if (prevCharacter == '[' && allowSubParsing) {
                if (_encoding && ParseSymbolNormal(text, ref i, stateHelper, imeSB, symbols)) {
                    prevCharacter = lastChar;
                    // The tag parser leaves i just past the tag, and the decrement offsets the
                    // loop's increment. Example: in "[b]x", i goes from 0 to 3 to 2, then the loop
                    // moves it to 3, which is 'x'. Restoring prevCharacter lets the character
                    // after the tag see the one before the tag when deciding on wrapping.
                    --i;
                    continue;
                }
                if ((_encodingVikings && ParseSymbolVikings(text, ref i, stateHelper, imeSB, symbols))) {
                    prevCharacter = lastChar;
                    --i;
                    continue;
                }
            }
            var symbolInfo = new UISymbolInfo();
            stateHelper.FillCurrentState(ref symbolInfo);
            symbolInfo.Character = prevCharacter;
            // Wrapping before this symbol is allowed after a newline or space, at extended symbols
            // and at an extended/non-extended boundary, except for the listed punctuation
            // following extended text. Example: in "a b" only 'b' can wrap, because its previous
            // character is 32.
            symbolInfo.CanWrap = editable && !isFinalPunctuation && (lastChar == 10 || lastChar == 32 || prevExtended ^ lastExtended || prevExtended);
            symbolInfo.CanSelect = editable || i == 0;
            // All symbols of a tag body report the tag's start index instead of their own offset
            // within the body.
            symbolInfo.OriginTextPosition = customOffset > -1 ? customOffset : i;
            symbols.Add(symbolInfo);
            if (outToIme) imeSB.Append(char.ConvertFromUtf32(prevCharacter));
            // Skips the low surrogate already folded into this code point.
            if (extendedSymbol) ++i;
        }
    }
    /// <summary>
    /// Static buffer that receives the colour parsed from an [RRGGBB] tag before it is pushed.
    /// </summary>
    private static Color32 TempColor;
    /// <summary>
    /// Recognises a tag that starts at text[index] by where its ']' falls: 3, 4, 5, 6, 7 or 8
    /// characters on, with [url=…] checked when ']' is not at index + 5. On success it updates
    /// stateHelper, appends one space to imeSB and moves index past the tag. On failure index is
    /// unchanged and the caller treats the '[' as text. Each length check returns false once the
    /// text is too short for the next tag size.
    /// </summary>
    private bool ParseSymbolNormal(string text, ref int index, UIStringStateHelper stateHelper, System.Text.StringBuilder imeSB, BetterList<UISymbolInfo> symbols) {
        var length = text.Length;
        if (index + 3 > length) return false;

        // Three-character tags: [-], [b], [i], [u], [s] and [a]. When ']' is at this position, no
        // longer tag is tried.
        if (text[index + 2] == ']') {
            char ch = text[index + 1];
            switch (ch) {
                case '-': //color clean
                    index += 3;
                    stateHelper.PopColor();
                    imeSB.Append(' ');
                    return true;
                case 'b': //bold on
                    index += 3;
                    stateHelper.PushBold(true);
                    imeSB.Append(' ');
                    return true;
                case 'i': //italic on
                    index += 3;
                    stateHelper.PushItalic(true);
                    imeSB.Append(' ');
                    return true;
                case 'u': //underline on
                    index += 3;
                    stateHelper.PushUnderline(true);
                    imeSB.Append(' ');
                    return true;
                case 's': //strike on
                    index += 3;
                    stateHelper.PushStrike(true);
                    imeSB.Append(' ');
                    return true;
                case 'a': //invisible
                    index += 3;
                    stateHelper.PushColor(Color.clear);
                    imeSB.Append(' ');
                    return true;
            }
            return false;
        } else if (index + 4 > length) {// [/@]
            return false;
        }
        // Four-character closing tags. [/a] and [-] both pop the same colour stack, so either one
        // closes whichever colour is innermost.
        if (text[index + 1] == '/' && text[index + 3] == ']') {
            char ch = text[index + 2];
            switch (ch) {
                case 'b': // bold off
                    index += 4;
                    stateHelper.PopBold();
                    imeSB.Append(' ');
                    return true;

                case 'i': // italic off
                    index += 4;
                    stateHelper.PopItalic();
                    imeSB.Append(' ');
                    return true;

                case 'u': // underline off
                    index += 4;
                    stateHelper.PopUnderline();
                    imeSB.Append(' ');
                    return true;

                case 's': // strike off
                    index += 4;
                    stateHelper.PopStrike();
                    imeSB.Append(' ');
                    return true;

                case 'a': // transparency off
                    index += 4;
                    stateHelper.PopColor();
                    imeSB.Append(' ');
                    return true;

                case AlphaSymbol: // back alpha symbol
                    index += 4;
                    stateHelper.PopAlpha();
                    imeSB.Append(' ');
                    return true;
            }
            return false;
        } else if (index + 5 > length) { //min next tag [sub]
            return false;
        }
        // Five-character tags: [sub] and [sup] only when UseSubEncoding is on, then [@XX] with two
        // hex digits; for example, [@80] pushes alpha 128. Invalid hex rejects the tag.
        if (text[index + 4] == ']') {
            if (_useSubEncoding) {
                if (string.Compare(text, index + 1, "sub", 0, 3) == 0) {
                    index += 5;
                    stateHelper.PushSub(true);
                    imeSB.Append(' ');
                    return true;
                } else if (string.Compare(text, index + 1, "sup", 0, 3) == 0) {
                    index += 5;
                    stateHelper.PushSup(true);
                    imeSB.Append(' ');
                    return true;
                }
            }
            int alpha;
            if (string.Compare(text, index + 1, AlphaSymbol.ToString(), 0, 1) == 0) {
                if (!TryParseHexChar(text, index + 2, out alpha))
                    return false;
                index += 5;
                stateHelper.PushAlpha((byte)alpha);
                imeSB.Append(' ');
                return true;
            }
            return false;
        } else if (index + 6 > length) {
            return false;
        }
        // Six-character closing tags: [/sub], [/sup] and [/alp].
        if (text[index + 5] == ']') {
            if (text[index + 1] == '/') {
                if (string.Compare(text, index + 2, "sub", 0, 3) == 0) {
                    index += 6;
                    stateHelper.PopSub();
                    imeSB.Append(' ');
                    return true;
                } else if (string.Compare(text, index + 2, "sup", 0, 3) == 0) {
                    index += 6;
                    stateHelper.PopSup();
                    imeSB.Append(' ');
                    return true;
                } else if (string.Compare(text, index + 2, AlphaSymbolAlt, 0, 3) == 0) {
                    index += 6;
                    stateHelper.PopAlpha();
                    imeSB.Append(' ');
                    return true;
                }
            }
            return false;
        } else if (string.Compare(text, index + 1, "url=", 0, 4) == 0) {
            var iClose = text.IndexOf(']', index + 4);
            if (iClose == -1) return false;
            var closeTag = text.IndexOf("[/url]", iClose);
            var nextUrlTag = text.IndexOf("[url=", iClose);
            if (closeTag == -1 || (nextUrlTag != -1 && closeTag > nextUrlTag)) return false;

            string url = text.Substring(index + 5, iClose - (index + 5));
            stateHelper.PushUrl(url);
            imeSB.Append(' ');
            string substring = text.Substring(iClose + 1, closeTag - (iClose + 1));
            // PushUrl before this call and PopUrl after it make only the body's symbols carry this
            // URL.
            Parse(substring, stateHelper, imeSB, symbols, index, false, false, false);
            stateHelper.PopUrl();
            // 6 is the length of "[/url]".
            index = closeTag + 6;
            return true;
        } else if (index + 7 > length) {
            return false;
        }
        // Seven-character [alpXX], the spelled-out form of [@XX].
        if (text[index + 6] == ']') {
            int alpha;
            if (string.Compare(text, index + 1, AlphaSymbolAlt, 0, 3) == 0) {
                if (!TryParseHexChar(text, index + 4, out alpha))
                    return false;
                index += 7;
                stateHelper.PushAlpha((byte)alpha);
                imeSB.Append(' ');
                return true;
            }
            return false;
        } else if (index + 8 > length) {
            return false;
        }
        // Eight-character [RRGGBB] colour. For example, [FF8000] pushes r 255, g 128 and b 0, with
        // alpha left at 255.
        if (text[index + 7] == ']') {
            if (!TryParseColor32(text, index + 1, out TempColor))
                return false;
            index += 8;
            imeSB.Append(' ');
            stateHelper.PushColor(TempColor);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Alternate tag set: [pre]…[/pre] for monospace, [mp=X:Y:Z]…[/mp] for a coordinate link and
    /// [sp=N] for a space entry carrying N. It follows the same contract as ParseSymbolNormal: on
    /// success index is past the tag and one space goes to imeSB.
    /// </summary>
    private bool ParseSymbolVikings(string text, ref int index, UIStringStateHelper stateHelper, System.Text.StringBuilder imeSB, BetterList<UISymbolInfo> symbols) {
        var length = text.Length;
        // minimal next tag [pre]
        if (index + 5 > length)
            return false;


        if (text[index + 4] == ']') { // [pre]
            if (string.Compare(text, index + 1, "pre", 0, 3) == 0) {
                index += 5;
                imeSB.Append(' ');
                stateHelper.PushMonospaced(true);
                return true;
            }
            return false;
        } else if (string.Compare(text, index + 1, "mp=", 0, 3) == 0) {
            var iClose = text.IndexOf(']', index + 4);
            if (iClose == -1) return false;
            var closeTag = text.IndexOf("[/mp]", iClose);
            var nextUrlTag = text.IndexOf("[mp=", iClose);
            if (closeTag == -1 || (nextUrlTag != -1 && closeTag > nextUrlTag))
                return false;
            // Reads up to three ':'-separated decimal numbers into components 0 to 2 of the point.
            // An empty part reads as 0, and a third ':' or any other character rejects the tag.
            // Example: "12:5" sets component 0 to 12 and component 1 to 5.
            int offset = 0, buffer = 0;
            var point = new Point();
            for (int i = index + 4; i < iClose; i++) {
                char ch = text[i];
                if (ch >= '0' && ch <= '9') {
                    buffer *= 10;
                    buffer += ch - '0';
                } else if (ch == ':') {
                    point[offset] = buffer;
                    if (++offset > 2) return false;
                    buffer = 0;
                } else {
                    return false;
                }
            }
            point[offset] = buffer;

            stateHelper.PushPoint(point);
            imeSB.Append(' ');
            Parse("X:" + point.X.ToString() + ", Y:" + point.Y.ToString(), stateHelper, imeSB, symbols, index, false, false, false);
            index = closeTag + 5;
            stateHelper.PopPoint();
            return true;
        } else if (string.Compare(text, index + 1, "sp=", 0, 3) == 0) {
            // [sp=N] adds one space symbol marked AdvancedSpace with Space N; an empty N gives 0.
            // The symbol is selectable and wrappable, and its OriginTextPosition is the index just
            // after the tag.
            var iClose = text.IndexOf(']', index + 4);
            if (iClose == -1) return false;
            int offset = 0;
            for (int i = index + 4; i < iClose; i++) {
                char ch = text[i];
                if (ch >= '0' && ch <= '9') {
                    offset *= 10;
                    offset += ch - '0';
                } else return false;
            }
            index = iClose + 1;
            imeSB.Append(' ');
            var symbolInfo = new UISymbolInfo();
            stateHelper.FillCurrentState(ref symbolInfo);
            symbolInfo.Character = ' ';
            symbolInfo.CanWrap = true;
            symbolInfo.CanSelect = true;
            symbolInfo.OriginTextPosition = index;
            symbolInfo.AdvancedSpace = true;
            symbolInfo.Space = offset;
            symbols.Add(symbolInfo);
            return true;
        } else if (index + 6 > length) { //min next tag [/pre]
            return false;
        }

        // [/pre] restores the monospace state saved by the matching [pre].
        if (text[index + 5] == ']') { // [/pre]
            if (string.Compare(text, index + 1, "/pre", 0, 4) == 0) {
                index += 6;
                imeSB.Append(' ');
                stateHelper.PopMonospaced();
                return true;
            }
            return false;
        }
        return false;
    }
    /// <summary>
    /// Reads six hex digits at offset as red, green and blue; alpha keeps the 255 of Color.white.
    /// The caller must ensure all six characters exist. On failure, c may already hold the channels
    /// read so far.
    /// </summary>
    public static bool TryParseColor32(string text, int offset, out Color32 c) {
        c = Color.white;
        int t;
        if (!TryParseHexChar(text, offset, out t)) return false;
        c.r = (byte)t;
        if (!TryParseHexChar(text, offset + 2, out t)) return false;
        c.g = (byte)t;
        if (!TryParseHexChar(text, offset + 4, out t)) return false;
        c.b = (byte)t;
        return true;
    }
    /// <summary>
    /// Reads two hex digits, high digit first: "8A" gives 8 &lt;&lt; 4 | 10 = 138. Callers must
    /// ensure both characters exist.
    /// </summary>
    private static bool TryParseHexChar(string str, int offset, out int result) {
        result = 0;
        int t;
        if (!ValidHexSymbol(str[offset], out t)) return false;
        result = t << 4;
        if (!ValidHexSymbol(str[offset + 1], out t)) return false;
        result |= t;
        return true;
    }
    /// <summary>
    /// Accepts 0 to 9, a to f and A to F, so hex is case-insensitive.
    /// </summary>
    private static bool ValidHexSymbol(char t, out int result) {
        result = 0;
        if (t >= '0' && t <= '9') {
            result = t - '0';
            return true;
        } else if (t >= 'a' && t <= 'f') {
            result = t - 'a' + 10;
            return true;
        } else if (t >= 'A' && t <= 'F') {
            result = t - 'A' + 10;
            return true;
        }
        return false;
    }

    private static UIStringStateHelper stateHelper = new UIStringStateHelper();
    /// <summary>
    /// Sets only the initial capacity; the buffer is cleared at the start of each Parse.
    /// </summary>
    private static StringBuilder imeSB = new StringBuilder(50);
    /// <summary>
    /// Returns the tags that turn prevOptions into currentOptions and then sets prevOptions to
    /// currentOptions. Flags that differ are found by XOR and visited in the order Enum.GetValues
    /// gives; a flag present in currentOptions is opened, otherwise it is closed. Example: prev
    /// Bold and current Bold|Italic give different = Italic, and the method returns "[i]".
    /// </summary>
    private static string DumpOptionsChange(ref UISymbolOptions prevOptions, UISymbolOptions currentOptions) {
        if (prevOptions == currentOptions)
            return string.Empty;
        var different = prevOptions ^ currentOptions;
        string result = string.Empty;
        foreach (UISymbolOptions opt in Enum.GetValues(typeof(UISymbolOptions))) {
            if ((different & opt) == 0)
                continue;
            var isClose = (currentOptions & opt) == 0;
            switch (opt)
            {
                case UISymbolOptions.Bold:
                    result += isClose ? "[/b]" : "[b]";
                    break;
                case UISymbolOptions.Italic:
                    result += isClose ? "[/i]" : "[i]";
                    break;
                case UISymbolOptions.Underline:
                    result += isClose ? "[/u]" : "[u]";
                    break;
                case UISymbolOptions.Strike:
                    result += isClose ? "[/s]" : "[s]";
                    break;
                case UISymbolOptions.Sub:
                    result += isClose ? "[/sub]" : "[sub]";
                    break;
                case UISymbolOptions.Sup:
                    result += isClose ? "[/sup]" : "[sup]";
                    break;
                case UISymbolOptions.Monospaced:
                    result += isClose ? "[/pre]" : "[pre]";
                    break;
            }
        }
        prevOptions = currentOptions;
        return result;
    }
}
