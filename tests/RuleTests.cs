/*
 * Checks NumberValue's display, arithmetic, fractional ratios and independence from the current
 * culture, along with the fixed-point storage of constants and the weighted lottery. Only the
 * lottery test runs inside a Sandbox.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the game rests on: numbers, constants, lottery, save data.</summary>
public class RuleTests
{
	[Fact]
	public void NumberValue_shows_digits_and_suffixes()
	{
		Assert.Equal("999", new NumberValue(999, 0).GetValue());
		// A negative second argument multiplies by a power of ten and a positive one divides: (5,
		// -2) gives 500 and (1234, 2) gives 12. From 1000 upward, three significant figures are
		// shown with a suffix, such as K, M, T and then aa at 10^15.
		Assert.Equal("500", new NumberValue(5, -2).GetValue());
		Assert.Equal("12", new NumberValue(1234, 2).GetValue());
		Assert.Equal("1.23K", new NumberValue(1234, 0).GetValue());
		Assert.Equal("12.34M", new NumberValue(12345678, 0).GetValue());
		Assert.Equal("1.00T", new NumberValue(1, -12).GetValue());
		Assert.Equal("1.00aa", new NumberValue(1, -15).GetValue());
		Assert.Equal("0", new NumberValue(0f).GetValue());
	}

	[Fact]
	public void NumberValue_arithmetic()
	{
		NumberValue sum = new NumberValue(999, 0);
		sum.Plus(new NumberValue(1.5f));
		Assert.Equal("1.00K", sum.GetValue());

		NumberValue gold = new NumberValue(5f);
		gold.Minus(new NumberValue(7f));
		// Taking away more than the value holds gives 0, not a negative number.
		Assert.Equal("0", gold.GetValue());

		NumberValue big = new NumberValue(999999999999999999, 0);
		big.Multiplied(new NumberValue(999999999999999999, 0));
		// The product of two 18-digit values has 36 digits.
		Assert.Equal(36, big.GetLength());
		Assert.StartsWith("999.", big.GetValue());

		NumberValue quotient = new NumberValue(10f);
		quotient.Divided(new NumberValue(4f));
		// 10 ÷ 4 keeps its fraction: it is not below 2.5, yet it is below 2.51.
		Assert.False(quotient.CompareIsLess(new NumberValue(2.5f)));
		Assert.True(quotient.CompareIsLess(new NumberValue(2.51f)));

		Assert.True(new NumberValue(999f).CompareIsLess(new NumberValue(1000f)));
		Assert.False(new NumberValue(1.5f).CompareIsLess(new NumberValue(1.25f)));
		Assert.False(new NumberValue(7f).CompareIsLess(new NumberValue(7f)));
	}

	[Fact]
	public void NumberValue_keeps_fractions_in_ratios_and_comparisons()
	{
		Assert.Equal(10f, new NumberValue(5f).CalcDiv(new NumberValue(0.5f)));
		Assert.True(new NumberValue(5f).CompareIsLess(new NumberValue(5.5f)));
		Assert.False(new NumberValue(5.5f).CompareIsLess(new NumberValue(5f)));
		Assert.True(new NumberValue(0f).CompareIsLess(new NumberValue(0.5f)));
		Assert.False(new NumberValue(0.5f).CompareIsLess(new NumberValue(0f)));

		NumberValue tiny = new NumberValue(1f);
		tiny.Divided(new NumberValue(1, -30));
		// 1 ÷ 10^30 reads as 0 as an integer.
		Assert.Equal(0, tiny.GetInt());

		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo comma = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		System.Globalization.CultureInfo.CurrentCulture = comma;
		try
		{
			NumberValue half = new NumberValue(2.5f);
			// Even when the culture uses a comma for decimals, 2.5 is stored as 25 with one
			// decimal column, whether it comes from a float or a double.
			Assert.Equal((25UL, 1), (half._decimal, half._columnCount));
			half = new NumberValue(2.5);
			Assert.Equal((25UL, 1), (half._decimal, half._columnCount));
		}
		finally
		{
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void Constants_keep_the_magnification_digits()
	{
		ConstGameDataObject data = ScriptableObject.CreateInstance<ConstGameDataObject>();
		data.setData("OA2", "25");
		data.setData("PK", "1.1");
		data.setData("SD2", "0.123456");
		// getData returns the value × 10000 as an integer, dropping further digits: 0.123456
		// becomes 1234.
		Assert.Equal(250000, data.getData("OA2"));
		Assert.Equal(11000, data.getData("PK"));
		Assert.Equal(1234, data.getData("SD2"));
	}

	[Fact]
	public void Lottery_draws_by_weight() => Sandbox.Run(() =>
	{
		UnityEngine.Random.InitState(7);
		// With a fixed seed, the only nonzero weight always wins, and an all-zero list gives -1.
		Assert.All(Enumerable.Range(0, 50), i => Assert.Equal(1, Lottery.Lot(new List<int> { 0, 5, 0 })));
		Assert.Equal(-1, Lottery.Lot(new List<int> { 0, 0 }));
		int first = Enumerable.Range(0, 4000).Count(i => Lottery.Lot(new List<int> { 1, 3 }) == 0);
		// With weights 1:3, index 0 should come up about 1000 times in 4000 draws, and 850 to 1150
		// is accepted.
		Assert.InRange(first, 850, 1150);
	});
}
