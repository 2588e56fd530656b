/*
 * Converts between a long and its digit string in a positional system whose digits are the
 * characters of the alphabet field, so the radix equals the alphabet's length. Either constructor
 * computes the other form at once, so Value() and Text() always describe the same number. The
 * implicit operators let a RadixNumber stand in for either a long or a string and be created from
 * either.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;

internal sealed class RadixNumber
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private long value;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string text;
	/// <summary>
	/// The character order sets each digit's value: the character at index i stands for digit i.
	/// </summary>
	private readonly string alphabet = StringDecoder.cdu(-597585512);

	public RadixNumber(long number)
	{
		this.Value(number);
		StringBuilder stringBuilder = new StringBuilder();
		int index;
		// A do-while is used so that zero still yields one digit, the alphabet's first character.
		do
		{
			index = (int)(number % this.alphabet.Length);
			stringBuilder.Append(this.alphabet[index]);
			number /= this.alphabet.Length;
		}
		while (number != 0L);
		// Digits are produced least significant first, so the text is reversed. With a
		// ten-character alphabet, 123 gives 3, 2, 1, which becomes 1, 2, 3.
		this.Text(new string(stringBuilder.ToString().Reverse().ToArray()));
	}

	public RadixNumber(string number)
	{
		this.Text(number);
		int position = 0;
		while (position < this.Text().Length)
		{
			char value = this.Text()[this.Text().Length - 1 - position];
			int digit = this.alphabet.IndexOf(value);
			// The string is read right to left, and each digit is weighted by the radix raised to
			// its position. An empty string leaves Value at zero.
			this.Value(this.Value() + digit * (long)Math.Pow(this.alphabet.Length, position));
			position++;
		}
	}

	public long Value()
	{
		return this.value;
	}

	private void Value(long value)
	{
		this.value = value;
	}

	public string Text()
	{
		return this.text;
	}

	private void Text(string value)
	{
		this.text = value;
	}

	public override string ToString()
	{
		return this.Text();
	}

	public static implicit operator long(RadixNumber obj)
	{
		return obj.Value();
	}

	public static implicit operator string(RadixNumber obj)
	{
		return obj.Text();
	}

	public static implicit operator RadixNumber(long number)
	{
		return new RadixNumber(number);
	}

	public static implicit operator RadixNumber(string number)
	{
		return new RadixNumber(number);
	}
}
