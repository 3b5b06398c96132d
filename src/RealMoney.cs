/*
 * Holds a price as a numeric value with its store-formatted text and currency code; ToString
 * returns the formatted text.
 */
using System;

public struct RealMoney : IEquatable<RealMoney>
{
	public double Value;
	public string formattedPrice;
	public string currencyCode;

	public RealMoney(double value, string formattedPrice, string currencyCode)
	{
		this.currencyCode = currencyCode;
		this.formattedPrice = formattedPrice;
		Value = value;
	}
	
	public override string ToString ()
	{
		return formattedPrice;
	}

	public bool Equals(RealMoney other)
	{
		// Equality compares only Value, so 0.99 in two different currencies counts as equal.
		return Value == other.Value;
	}

	public static bool Equals(RealMoney a, RealMoney b)
	{
		return a.Equals(b);
	}

	public static bool Equals(RealMoney? a, RealMoney? b)
	{
		return a.HasValue == b.HasValue && (!a.HasValue || a.Value.Equals(b.Value));
	}
}
