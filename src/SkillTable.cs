using Data;

/// <summary>
/// The skill master tables: skills by id, and skill levels by skill id and level. Master data
/// fills both parsers when it loads.
/// </summary>
public class SkillTable
{
	private CSVPerser<int, SkillData> skillDatas = new CSVPerser<int, SkillData>();
	private CSVPerser<string, SkillLvData> skillLvDatas = new CSVPerser<string, SkillLvData>();

	public SkillTable()
	{
	}

	/// <summary>スキル (keyed by id)</summary>
	public CSVPerser<int, SkillData> SkillDatas
	{
		get { return skillDatas; }
	}

	/// <summary>スキルレベル (keyed by skill_id and level)</summary>
	public CSVPerser<string, SkillLvData> SkillLvDatas
	{
		get { return skillLvDatas; }
	}

	/// <summary>
	/// The skill with that id, or null.
	/// </summary>
	public SkillData GetSkillData(int id)
	{
		SkillData data;
		if (skillDatas.ParsedDatas.TryGetValue(id, out data))
		{
			return data;
		}
		return null;
	}

	/// <summary>
	/// The values of a skill at a level, or null.
	/// </summary>
	public SkillLvData GetSkillLvData(int id, int level)
	{
		SkillLvData data;
		if (skillLvDatas.ParsedDatas.TryGetValue(SystemUtils.MakePrimaryKey<string>(id.ToString(), level.ToString()), out data))
		{
			return data;
		}
		return null;
	}
}
