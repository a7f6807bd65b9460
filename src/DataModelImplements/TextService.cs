/*
 * Checks user-entered text for NG words, a minimum length and a per-type maximum length.
 * GetPublicTextStatus runs the shared NG-word and minimum-length checks and returns the trimmed
 * text as FinalText. GetTextingStatus then masks NG words with asterisks or applies the type's
 * length limit, and GetNamingStatus rejects names containing forbidden substrings. Lengths are
 * counted in text elements through StringInfo, so a base character with combining marks counts as
 * one.
 */
using DataModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace DataModelImplements
{
    public class TextService : ITextService
    {
        /// <summary>
        /// Text that trims to nothing has length 0 and is reported SHORT.
        /// </summary>
        private const int PUBLIC_TEXT_LENGTH_MIN = 1;
        /// <summary>
        /// Types missing from this table make GetMaxTextLength and GetTextingStatus throw
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<TextType, int> TEXTING_LENGTH_MAX = new Dictionary<TextType, int> 
        {
            //0のときは無制限になるので、制限をかけたい場合は0以外でセットする
            { TextType.DEFAULT,                 0 },
            { TextType.ALLIANCE_BBS,            140 },
            { TextType.ALLIANCE_RECRUIT_COMMENT, 120 }
        };
        /// <summary>
        /// Names may not contain a newline.
        /// </summary>
        private ReadOnlyCollection<string> NAMING_NGWORD_LIST = Array.AsReadOnly(new string[] 
        {
            "\n"
        });


        public TextService()
        {
        }
        public int GetTextLength(string text)
        {
            // Trimmed first, so leading and trailing whitespace never counts toward a length.
            text = text.Trim();
            var info = new StringInfo(text);
            return info.LengthInTextElements;
        }

        public int GetMaxTextLength(TextType textType)
        {
            return TEXTING_LENGTH_MAX[textType];
        }

        /// <summary>
        /// テキストの状態を検査する。
        /// NGワードは*で表示するため、結果テキストはSouceTextと異なる
        /// </summary>
        public ITextStatusResult GetTextingStatus(string text, TextType type = TextType.DEFAULT)
        {
            var result = GetPublicTextStatus(text);
            // NG-word text is masked and returned at once, without any length check.
            if (result.Status == TextStatus.NGWORD)
            {
                result.FinalText = ConvertNGWordAtAsterisk(result.FinalText);
                return result;
            }
            if (result.Status != TextStatus.AVAILABLE)
            {
                return result;
            }

            // Example: ALLIANCE_BBS allows 140, so 141 text elements give LONG; DEFAULT, with 0,
            // skips the check.
            var typeMax = TEXTING_LENGTH_MAX[type];
            if (typeMax > 0)
            {
                //現在のタイプに最大値が指定されていたら、その値で最大長さをチェック
                var length = GetTextLength(result.FinalText);
                if (length > typeMax)
                {
                    result.Status = TextStatus.LONG;
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// テキストの状態を検査する。
        /// NGワードは*で表示するため、結果テキストはSouceTextと異なる
        /// </summary>
        public ITextStatusResult GetNamingStatus(string name)
        {
            //同盟、王国名チェック
            var result = GetPublicTextStatus(name);
            if (result.Status != TextStatus.AVAILABLE)
            {
                return result;
            }

            foreach (var ngStr in NAMING_NGWORD_LIST)
            {
                // Checked against the untrimmed name, so a trailing newline that Trim removed for
                // the length check still makes the name NGWORD.
                if (name.Contains(ngStr))
                {
                    result.Status = TextStatus.NGWORD;
                    return result;
                }
            }
            return result;
        }

        private TextStatusResult GetPublicTextStatus(string text)
        {
            string source = text;
            string replaced_text = text.Trim();

            //ngワードチェック
            if (G.ngWordMRepos.Contains(text))
            {
                return new TextStatusResult(
                    status: TextStatus.NGWORD,
                    sourceText: source,
                    finalText: replaced_text,
                    includedNgWord: GetNGWord(replaced_text));
            }
            var textLength = GetTextLength(text);
            if (textLength < PUBLIC_TEXT_LENGTH_MIN)
            {
                return new TextStatusResult(
                    status: TextStatus.SHORT,
                    sourceText: source,
                    finalText: replaced_text,
                    includedNgWord: string.Empty);
            }
            return new TextStatusResult(
                status: TextStatus.AVAILABLE,
                sourceText: source,
                finalText: replaced_text,
                includedNgWord: string.Empty);
        }



        private string ConvertNGWordAtAsterisk(string text)
        {
            var ngWordMasters = G.ngWordMRepos.NgWordMasters;
            const StringComparison comp = StringComparison.CurrentCultureIgnoreCase;
            for (int i = 0; i < ngWordMasters.Length; i++)
            {
                // The search ignores case using the current culture. The matched text keeps its
                // own casing and is replaced everywhere it appears, and i-- repeats the same word
                // until no match remains. Example: for the word "bad", "Bad bad" becomes "*** bad"
                // and then "*** ***".
                var index = text.IndexOf(ngWordMasters[i].word, comp);
                if (index < 0) continue;

                var target = text.Substring(index, ngWordMasters[i].word.Length);
                text = text.Replace(target, SetAsterisk(ngWordMasters[i].word));
                i--;
            }
            return text;
        }

        private string SetAsterisk(string ngword)
        {
            // Gives one asterisk per UTF-16 character of the NG word.
            var result = string.Empty;
            for (int i = 0; i < ngword.Length; i++)
            {
                result += "*";
            }
            return result;
        }

        private string GetNGWord(string text)
        {
            var ngWordMasters = G.ngWordMRepos.NgWordMasters;
            const StringComparison comp = StringComparison.CurrentCultureIgnoreCase;
            for (int i = 0; i < ngWordMasters.Length; i++)
            {
                // Returns the first master word found, in master order, with the casing it has in
                // the text, or an empty string if none is found.
                var index = text.IndexOf(ngWordMasters[i].word, comp);
                if (index < 0) continue;

                return text.Substring(index, ngWordMasters[i].word.Length);
            }
            return string.Empty;
        }

        /// <summary>
        /// Properties are settable so that GetTextingStatus and GetNamingStatus can change Status
        /// or FinalText after the shared checks.
        /// </summary>
        private class TextStatusResult : ITextStatusResult
        {
            public TextStatusResult(TextStatus status, string sourceText, string finalText, string includedNgWord)
            {
                Status = status;
                SourceText = sourceText;
                FinalText = finalText;
                IncludedNgWord = includedNgWord;
            }
            public TextStatus Status { get; set; }
            public string SourceText { get; set; }
            public string FinalText { get; set; }
            public string IncludedNgWord { get; set; }
        }
    }
}
