// Stand-in for MSPToolkit's Windows-1251 encoding: it hands on to .NET's own code page 1251.
using System.Text;

namespace MSPToolkit.Encodings
{
    /// <summary>
    /// Only the counting and conversion members go to code page 1251.
    /// </summary>
    public class Windows1251Encoding : Encoding
    {
        static readonly Encoding codePage = CodePagesEncodingProvider.Instance.GetEncoding(1251);

        public override int GetByteCount(char[] chars, int index, int count)
        {
            return codePage.GetByteCount(chars, index, count);
        }

        public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
        {
            return codePage.GetBytes(chars, charIndex, charCount, bytes, byteIndex);
        }

        public override int GetCharCount(byte[] bytes, int index, int count)
        {
            return codePage.GetCharCount(bytes, index, count);
        }

        public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
        {
            return codePage.GetChars(bytes, byteIndex, byteCount, chars, charIndex);
        }

        public override int GetMaxByteCount(int charCount)
        {
            return codePage.GetMaxByteCount(charCount);
        }

        public override int GetMaxCharCount(int byteCount)
        {
            return codePage.GetMaxCharCount(byteCount);
        }
    }
}
