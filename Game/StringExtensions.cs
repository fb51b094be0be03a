/// <summary>
/// String forms of Util's Base64 helpers, decoding as UTF-8.
/// </summary>
public static class StringExtensions
{
	public static bool IsValidBase64String(this string text)
	{
		return Util.IsValidBase64String(text);
	}

	public static string Base64Decode(this string text)
	{
		return Util.Base64Decode(text, System.Text.Encoding.UTF8);
	}
}
