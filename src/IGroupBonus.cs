/// <summary>
/// An object that joins a group of nearby objects for the chain bonus: the group slot it joined,
/// its 1-based place in the group, and the bonus it adds when collected.
/// </summary>
public interface IGroupBonus
{
	int GroupId { get; set; }
	int GroupNo { get; set; }
	int GroupBonus { get; set; }
}
