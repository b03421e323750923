/// <summary>
/// Battle values of a character: health, attack, defence, speed (100 = normal) and element. The
/// Default values keep what the character started with, so percentage bonuses are taken from
/// them and do not compound.
/// </summary>
public class CharacterParameter
{
	protected float attack;
	protected float defence;

	protected CharacterParameter()
	{
	}

	public CharacterParameter(int health, int attack, int defence, int speed, NKBDefine.ElementType element)
	{
		set(health, attack, defence, speed, element);
	}

	protected void set(int health, int attack, int defence, int speed, NKBDefine.ElementType element)
	{
		this.HealthMax = health;
		this.Health = health;
		this.attack = attack;
		this.defence = defence;
		this.DefaultAttack = attack;
		this.DefaultDefence = defence;
		this.Speed = speed;
		this.Element = element;
		this.IsLoad = true;
	}

	/// <summary>体力</summary>
	public float Health { get; set; }

	/// <summary>最大体力</summary>
	public float HealthMax { get; set; }

	/// <summary>攻撃力</summary>
	public virtual float Attack
	{
		get { return attack; }
		set { attack = value; }
	}

	/// <summary>防御力</summary>
	public virtual float Defence
	{
		get { return defence; }
		set { defence = value; }
	}

	/// <summary>最初の攻撃力</summary>
	public float DefaultAttack { get; protected set; }

	/// <summary>最初の防御力</summary>
	public float DefaultDefence { get; protected set; }

	/// <summary>速さ (100 = normal animation speed)</summary>
	public virtual float Speed { get; set; }

	/// <summary>属性</summary>
	public NKBDefine.ElementType Element { get; protected set; }

	/// <summary>False when the master data for the character was missing.</summary>
	public bool IsLoad { get; protected set; }
}
