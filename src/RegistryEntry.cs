/*
 * Stores an application name, icon path and command, and writes or removes a matching key tree
 * under the current user's registry hive.
 */
using System.Diagnostics;
using Microsoft.Win32;

internal sealed class RegistryEntry
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string appName;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string iconPath;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string command;

	public string AppName()
	{
		return this.appName;
	}

	public void AppName(string value)
	{
		this.appName = value;
	}

	public string IconPath()
	{
		return this.iconPath;
	}

	public void IconPath(string value)
	{
		this.iconPath = value;
	}

	public string Command()
	{
		return this.command;
	}

	public void Command(string value)
	{
		this.command = value;
	}

	public void Register(bool register)
	{
		if (register)
		{
			using RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(StringDecoder.cdu(-597570676) + this.AppName());
			// The key's default value is the app name. A further named value is set to an empty
			// string, and two child keys take the icon path and the command as their default
			// values. The using declarations close each key when the block ends.
			registryKey.SetValue(null, this.AppName());
			registryKey.SetValue(StringDecoder.cdu(-597570460), string.Empty);
			using RegistryKey iconKey = registryKey.CreateSubKey(StringDecoder.cdu(-597570441));
			iconKey.SetValue(null, this.IconPath());
			using RegistryKey commandKey = registryKey.CreateSubKey(StringDecoder.cdu(-597570495));
			commandKey.SetValue(null, this.Command());
		}
		else
		{
			// Deletes the whole subtree. Passing false means a missing key is ignored rather than
			// raising an exception.
			Registry.CurrentUser.DeleteSubKeyTree(StringDecoder.cdu(-597570676) + this.AppName(), false);
		}
	}
}
