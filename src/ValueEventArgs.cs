/*
 * Event data carrying one long, supplied at construction and fixed afterwards because its setter
 * is private.
 */
using System;
using System.Diagnostics;

public sealed class ValueEventArgs : EventArgs
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private long timestamp;

	public ValueEventArgs(long loaded)
	{
		this.Timestamp(loaded);
	}

	public long Timestamp()
	{
		return this.timestamp;
	}

	private void Timestamp(long value)
	{
		this.timestamp = value;
	}
}
