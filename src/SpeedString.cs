/*
 * Builds on-screen text in one fixed-capacity StringBuilder and hands out its current text;
 * callers Clear, Append, then SetText or GetString.
 */
using System.Reflection;
using System.Text;
using UnityEngine.UI;

public class SpeedString
{
    private readonly StringBuilder _builder;
    // .NET's StringBuilder has no private _str to share, so the text is read from the builder.
    private string _string => _builder.ToString();
    /// <summary>
    /// Eleven chars fit a minus sign plus the ten digits of the largest uint.
    /// </summary>
    private readonly char[] _intParser = new char[11];

    public SpeedString( int capacity)
    {
        // Setting the maximum capacity equal to the capacity keeps the builder from growing;
        // appending past it throws.
        _builder = new StringBuilder(capacity, capacity);
        _builder.Length = 0;

        for (var i = 0; i < _builder.Capacity; i++)
        {
            _builder.Append('\0');
        }

        _builder.Length = 0;
    }

    public void Clear()
    {
        var length = _string.Length;

        _builder.Length = 0;

        // Overwrites all previous content with '\0' so shorter new text leaves no old characters
        // behind it.
        for (var i = 0; i < length; i++)
        {
            _builder.Append('\0');
        }

        _builder.Length = 0;
    }

    public string GetString()
    {
        return _string;
    }

    public void SetText(ref Text text)
    {
        text.text = string.Empty;// 레이아웃 갱신 무시
        text.text = _string;     // 고속으로 내용 변경
        text.cachedTextGenerator.Invalidate(); // 내용이 갱신 안되면 오류 발생 때문에 명시적으로 갱신해준다.
    }

    public void Append(string value)
    {
        _builder.Append(value);
    }

    public void Append(int value)
    {
        int length = 0;

        if (value >= 0)
        {
            length = ToCharArray((uint) value, _intParser, 0);
        }
        else
        {
            _intParser[0] = '-';
            // For -305, '-' goes to slot 0 and ToCharArray writes '3', '0', '5' into slots 1 to 3,
            // returning 3, so 4 chars are appended.
            length = ToCharArray((uint) -value, _intParser, 1) + 1;
        }

        for (int i = 0; i < length; i++)
        {
            _builder.Append(_intParser[i]);
        }
    }

    private static int ToCharArray(uint value, char[] buffer, int bufferIndex)
    {
        if (0 == value)
        {
            buffer[bufferIndex] = '0';
            return 1;
        }

        int length = 1;

        // Counts the digits first so they can be written right to left, starting from the least
        // significant one.
        for (var i = value / 10; i > 0; i /= 10)
        {
            length++;
        }

        for (int i = length - 1; i >= 0; i--)
        {
            buffer[bufferIndex + i] = (char) ('0' + value % 10);
            value /= 10;
        }

        return length;
    }
}
