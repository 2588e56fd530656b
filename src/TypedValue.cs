/*
 * Abstract base pairing a settable runtime Type with a value that subclasses store, read, write,
 * copy from another instance and clone. Subclasses also pass an integer code to the constructor,
 * where it is kept read-only.
 */
using System;

internal abstract class TypedValue
{
	private readonly int opcode;
	private Type type;

	public abstract object Value();

	public abstract void Value(object value);

	public abstract TypedValue CopyFrom(TypedValue original);

	public abstract TypedValue Clone();

	public Type Type()
	{
		return this.type;
	}

	public void Type(Type value)
	{
		this.type = value;
	}

	protected TypedValue(int opcode)
	{
		this.opcode = opcode;
	}
}
