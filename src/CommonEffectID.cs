/// <summary>
/// Ids of the common run game effects; each is the index of its prefab name in
/// EffectDefine.CommonEffects and the id passed to EffectManager.Create. Several places pass the
/// plain numbers (e.g. 12 magnet, 18 item aura, 22 resurrection, 34 attack hit), so the values
/// are fixed.
/// </summary>
public enum CommonEffectID
{
	EnemyHit1 = 0,
	Jump = 1,
	Bound = 2,
	EnemyHit2 = 3,
	GetKoban = 4,
	GetScore = 5,
	BreakObstacle = 6,
	BreakLargeObstacle = 7,
	BreakEffect = 8,
	Heart = 9,
	HeartS = 10,
	KaeenNoJyutsu = 11,
	Magnet = 12,
	Dash = 13,
	Shield = 14,
	Gigant = 15,
	KougekidamaS = 16,
	KougekidamaM = 17,
	ItemAura = 18,
	KougekidamaL = 19,
	KougekidamaSHit = 20,
	Burning = 21,
	Resurrection = 22,
	KougekidamaMHit = 23,
	KougekidamaLHit = 24,
	cannonFire = 25,
	CannonSmoke = 26,
	NyankoSparkle = 27,
	Guts = 28,
	LatentEnergy = 29,
	ChargeS = 30,
	ChargeM = 31,
	ChargeL = 32,
	ShieldBreak = 33,
	AttackHit = 34,
	BossAdventSmoke = 35,
	AngerEffect = 36,
	BossEnd = 37,
	DoubleJump = 38,
	Num = 39,
}
