/*
 * Holds a single Host reference, set by the constructor or the setter and returned unchanged by
 * Host().
 */
using System.Diagnostics;

public class ContextHolder
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Host host;

	public ContextHolder()
	{
	}

	public ContextHolder(Host host)
	{
		this.Host(host);
	}

	public Host Host()
	{
		return this.host;
	}

	public void Host(Host value)
	{
		this.host = value;
	}
}
