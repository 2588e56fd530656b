/*
 * Wraps an arbitrary object together with the runtime Type inherited from TypedValue, passing 7 as
 * the base constructor code.
 */
using System.Runtime.CompilerServices;

internal sealed class ObjectValue : TypedValue
{
	private object value;

	public ObjectValue() : base(7)
	{
	}

	public object Value2()
	{
		return this.value;
	}

	public void Value2(object value)
	{
		this.value = value;
	}

	public override object Value()
	{
		return this.Value2();
	}

	public override void Value(object value)
	{
		this.Value2(value);
	}

	/// <summary>
	/// Takes both the Type and the value from the other instance and returns this, so calls can be
	/// chained.
	/// </summary>
	public override TypedValue CopyFrom(TypedValue clone)
	{
		this.Type(clone.Type());
		this.Value2(clone.Value());
		return this;
	}

	public override TypedValue Clone()
	{
		// Only the reference is copied, so the clone and the original share the same held object.
		ObjectValue copy = new ObjectValue();
		copy.Value2(this.value);
		copy.Type(this.Type());
		return copy;
	}
}
