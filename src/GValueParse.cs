using System.Globalization;

public static class GValueParse
{
	/// <summary>
	/// Text to int; text that is not a number gives 0.
	/// </summary>
	public static int IntParse(string strValue)
	{
		int nValue = 0;
		if(int.TryParse(strValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out nValue))
		{
			return nValue;
		}
		return 0;
	}
}
