/*
 * Checks the token listing that CodeFormatterFactory builds. Each test sets SourceCode, calls
 * Parse, and compares ParseMessages line by line after splitting it on CRLF. A token line holds
 * the word, a kind and a number, separated by three tabs. An unknown character gives an error line
 * with its line number, and a closing line counts the errors. The messages end in CRLF, so each
 * expected array ends in an empty string.
 */
using System;
using Xunit;

namespace CodeFormatter.Tests
{
    public class CodeFormatterFactoryTests
    {
        private static string[] Parse(string source)
        {
            CodeFormatterFactory cff = new CodeFormatterFactory();
            cff.SourceCode = source;
            cff.Parse();
            // A one-character delimiter's line ends in a tab that the others lack.
            return Array.ConvertAll(cff.ParseMessages.Split(new[] { "\r\n" }, StringSplitOptions.None),
                                    line => line.TrimEnd('\t'));
        }

        /// <summary>
        /// Uses the parser's three-tab separators, so expected lines match once Parse has stripped
        /// the trailing tab.
        /// </summary>
        private static string Token(string word, int kind, int number)
        {
            return String.Format("{0}\t\t\t{1}\t\t\t{2}", word, kind, number);
        }

        [Fact]
        public void ListsEveryTokenOfAShortProgram()
        {
            Assert.Equal(new[]
            {
                Token("a", 2, 1), Token("=", 4, 27), Token("1", 3, 1), Token(";", 4, 33),
                Token("b", 2, 2), "错误关键字: @ ，所在行: 2", Token("2", 3, 2), Token(";", 4, 33),
                Token("c", 2, 3), Token("=", 4, 27), Token("013", 3, 3), Token(";", 4, 33),
                Token("INT", 1, 17), Token("d", 2, 4), "错误关键字: $ ，所在行: 4",
                "\n共有 2 个错误.\n", ""
            }, Parse("a = 1;\nb @ 2;\n/* x **/ c = 013;\nINT d$"));
        }

        [Fact]
        public void WordsAreKeywordsIgnoringCaseElseNumberedIdentifiers()
        {
            Assert.Equal(new[]
            {
                Token("while", 1, 32), Token("foo", 2, 1), Token("WHILE", 1, 32), Token("foo", 2, 1),
                Token("bar", 2, 2), "\n共有 0 个错误.\n", ""
            }, Parse("while foo WHILE foo bar"));
            // A forty-character word or constant is kept whole, and as the first of its kind it
            // gets number 1.
            string word = new string('w', 40), digits = new string('9', 40);
            Assert.Equal(new[] { Token(word, 2, 1), Token(digits, 3, 1), "\n共有 0 个错误.\n", "" },
                         Parse(word + " " + digits));
        }

        [Fact]
        public void ConstantsShareANumberByTheirBinaryValue()
        {
            // 010 takes the same number 1 as 10, while 7, a new value, gets 2.
            Assert.Equal(new[] { Token("10", 3, 1), Token("010", 3, 1), Token("7", 3, 2), "\n共有 0 个错误.\n", "" },
                         Parse("10 010 7"));
        }

        [Fact]
        public void DelimitersTryTwoCharactersBeforeOne()
        {
            Assert.Equal(new[]
            {
                Token("a", 2, 1), Token("/=", 4, 31), Token("2", 3, 1), Token(",", 4, 32), Token("b", 2, 2),
                Token(";", 4, 33), "\n共有 0 个错误.\n", ""
            }, Parse("a /= 2, b;"));
            // '<=' and '++' match as pairs, while a lone '/' or '<' falls back to a one-character
            // delimiter with its own number.
            Assert.Equal(new[]
            {
                Token("a", 2, 1), Token("<=", 4, 20), Token("b", 2, 2), Token("/", 4, 13), Token("i", 2, 3),
                Token("++", 4, 8), Token(";", 4, 33), Token("c", 2, 4), Token("<", 4, 19), Token("d", 2, 5),
                "\n共有 0 个错误.\n", ""
            }, Parse("a<=b/i++;\nc<d"));
        }

        [Fact]
        public void CommentsAreSkippedAndStringsListOnlyTheirQuotes()
        {
            Assert.Equal(new[]
            {
                Token("x", 2, 1), Token("\"", 4, 37), Token("\"", 4, 37), Token("y", 2, 2), "\n共有 0 个错误.\n", ""
            }, Parse("/* **/x \"s /* t\" /*a*/y"));
            // An unclosed comment swallows the rest of the input and raises no error.
            Assert.Equal(new[] { Token("x", 2, 1), "\n共有 0 个错误.\n", "" }, Parse("x /* never closed"));
        }

        [Fact]
        public void ErrorsGiveTheirLineAndAreAllCounted()
        {
            Assert.Equal(new[]
            {
                "错误关键字: @ ，所在行: 1", Token("x", 2, 1), "错误关键字: $ ，所在行: 3", Token("y", 2, 2),
                "错误关键字: @ ，所在行: 4", "\n共有 3 个错误.\n", ""
            }, Parse("@\n\nx $ y\n@"));
            // The CR of a CRLF ending is not reported, and the line count still reaches 2.
            Assert.Equal(new[] { Token("x", 2, 1), "错误关键字: @ ，所在行: 2", "\n共有 1 个错误.\n", "" },
                         Parse("x\r\n@"));
            Assert.Equal(new[] { "\n共有 0 个错误.\n", "" }, Parse(""));
        }
    }
}
