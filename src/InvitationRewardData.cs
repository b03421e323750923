/// <summary>
/// Holds one invitation reward entry: sequence number, invitation quantity, reward type, quantity,
/// four reward values, invitation type, image id and effective window. Each date string can only be
/// written from outside and is read through a long property that converts it on every call. Unlike
/// most rows here, the created and updated times stay long instead of being cast to int.
/// </summary>
public class InvitationRewardData
{
	public int id
	{
		get;
		set;
	}

	public int reward_sequence_no
	{
		get;
		set;
	}

	public int invitation_quantity
	{
		get;
		set;
	}

	public int reward_type
	{
		get;
		set;
	}

	public int quantity
	{
		get;
		set;
	}

	public int reward_value_1
	{
		get;
		set;
	}

	public int reward_value_2
	{
		get;
		set;
	}

	public int reward_value_3
	{
		get;
		set;
	}

	public int reward_value_4
	{
		get;
		set;
	}

	public int invitation_type
	{
		get;
		set;
	}

	public string image_id
	{
		get;
		set;
	}

	public string effective_period_from
	{
		private get;
		set;
	}

	public long EffectivePeriodFrom
	{
		get
		{
			return Network.Utils.MysqlDateTime2UnixTime(this.effective_period_from);
		}
	}

	public string effective_period_to
	{
		private get;
		set;
	}

	public long EffectivePeriodTo
	{
		get
		{
			return Network.Utils.MysqlDateTime2UnixTime(this.effective_period_to);
		}
	}

	public string created_at
	{
		private get;
		set;
	}

	public long CreatedAt
	{
		get
		{
			return Network.Utils.MysqlDateTime2UnixTime(this.created_at);
		}
	}

	public string updated_at
	{
		private get;
		set;
	}

	public long UpdatedAt
	{
		get
		{
			return Network.Utils.MysqlDateTime2UnixTime(this.updated_at);
		}
	}
}
