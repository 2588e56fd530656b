/// <summary>
/// Mutable state for one query: its text, enabled and visible flags, the array of choices, the
/// selected index and the page index. Both indexes start at -1 until a setter changes them, and no
/// setter checks them against the choices array. Kind() overrides CounterBase and always reports 2.
/// </summary>
internal sealed class QueryState : CounterBase
{
	private string text;
	private bool isEnabled;
	private bool isVisible;
	private Choice[] choices;
	private int selectedIndex = -1;
	private int pageIndex = -1;

	public string Text()
	{
		return this.text;
	}

	public void Text(string value)
	{
		this.text = value;
	}

	public bool IsEnabled()
	{
		return this.isEnabled;
	}

	public void IsEnabled(bool value)
	{
		this.isEnabled = value;
	}

	public bool IsVisible()
	{
		return this.isVisible;
	}

	public void IsVisible(bool value)
	{
		this.isVisible = value;
	}

	public Choice[] Choices()
	{
		return this.choices;
	}

	public void Choices(Choice[] value)
	{
		this.choices = value;
	}

	public int SelectedIndex()
	{
		return this.selectedIndex;
	}

	public void SelectedIndex(int value)
	{
		this.selectedIndex = value;
	}

	public int PageIndex()
	{
		return this.pageIndex;
	}

	public void PageIndex(int value)
	{
		this.pageIndex = value;
	}

	public override byte Kind()
	{
		return 2;
	}
}
