using System;
using System.Globalization;

/// <summary>
/// Keeps prices as hexadecimal strings beside their int values, so a purchase can check
/// that the value in memory was not changed (StoreController.CheckGenuinePurchase).
/// </summary>
public class EncryptionSystem
{
	private static EncryptionSystem _instance;
	public static EncryptionSystem instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new EncryptionSystem();
			}
			return _instance;
		}
	}

	/// <summary> Converts an int to its hexadecimal string, upper case and without prefix (e.g. 1500 -> "5DC") </summary>
	public string ConvertIntToHexDirty(int value)
	{
		return value.ToString("X", CultureInfo.InvariantCulture);
	}

	/// <summary> Converts a string made by ConvertIntToHexDirty back to its int; an empty or invalid string gives 0 </summary>
	public int ConvertHexToIntDirty(string hexValue)
	{
		if (string.IsNullOrEmpty(hexValue))
		{
			return 0;
		}

		hexValue = hexValue.Trim();
		if (hexValue.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
		{
			hexValue = hexValue.Substring(2);
		}

		uint result;
		if (uint.TryParse(hexValue, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out result))
		{
			return unchecked((int)result);
		}
		return 0;
	}
}
