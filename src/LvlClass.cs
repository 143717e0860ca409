/// <summary>
/// One level's progress as the menu reads it from the ini file; the numbers are filled by
/// Int32.TryParse, so an absent key leaves 0.
/// </summary>
public class LvlClass
{
	public string name;
	public int order;
	public int star;
	public int qualified;
	public int unlocked;
	public int isNew;
}
