/// <summary>
/// Where an accessory is set: not set, or one of the three equipment boxes.
/// </summary>
public enum EquipPlace
{
	None = 0,
	Box1 = 1,
	Box2 = 2,
	Box3 = 3,
}
