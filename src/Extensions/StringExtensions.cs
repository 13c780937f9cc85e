/*
 * Converts between strings and UTF-8 byte arrays, with one extension method for each direction.
 */
using System.Text;

namespace Oblevel.Messaging.Abstractions.Extensions;

public static class StringExtensions
{
    public static string GetPayloadString(this byte[] byteArray)
    {
        return Encoding.UTF8.GetString(byteArray);
    }

    public static byte[] ToByteArray(this string phrase)
    {
        return Encoding.UTF8.GetBytes(phrase);
    }
}
