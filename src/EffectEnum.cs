/// <summary>
/// Effects the skills create by name; the values are common effect ids (CommonEffectID).
/// </summary>
public enum EffectEnum
{
	ChargeS = (int)CommonEffectID.ChargeS,
	ChargeM = (int)CommonEffectID.ChargeM,
	ChargeL = (int)CommonEffectID.ChargeL,
}
